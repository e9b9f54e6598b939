/*
 * Keeps one interstitial ad and one rewarded ad loaded through the Google Mobile Ads API. Each is
 * shown only when it reports loaded, and a fresh one is requested whenever an ad is closed. When a
 * reward is earned, RewardPlayer reads indexReward at that moment to pick the GamePlayController
 * method to call.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Loads and shows the AdMob interstitial and rewarded video. Each ad is asked for again after it
/// is shown, and the reward goes by indexReward: 0 coins, 1 revival, 2 black list re-spin.
/// </summary>
public class ShowAdsMaganer : MonoBehaviour
{
    public static ShowAdsMaganer instance;
    public bool isLoadVideoReward;
    public int indexReward;
    [SerializeField] private string idFullAdMob = "YOUR_INTERSTITIAL_ID";
    [SerializeField] private string idAdmobReward = "YOUR_REWARDED_ID";
    private InterstitialAd interstitial;
    private RewardedAd rewardedAd;

    void Awake()
    {
        // The first instance stays registered, and later ones leave it in place.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        RequestFullAdMob();
        RequestAdmobReward();
    }

    void RequestFullAdMob()
    {
        interstitial = new InterstitialAd(idFullAdMob);
        // Closing an interstitial builds and loads a new one, because each ad object is shown
        // once.
        interstitial.OnAdClosed += (sender, args) => RequestFullAdMob();
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void RequestAdmobReward()
    {
        // The flag is cleared on every request and set again by OnAdLoaded, so it reflects only
        // the current ad.
        isLoadVideoReward = false;
        rewardedAd = new RewardedAd(idAdmobReward);
        rewardedAd.OnAdLoaded += (sender, args) => isLoadVideoReward = true;
        rewardedAd.OnUserEarnedReward += (sender, reward) => RewardPlayer();
        rewardedAd.OnAdClosed += (sender, args) => RequestAdmobReward();
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowFullAdMob()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowAdmobReward()
    {
        if (rewardedAd != null && rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }

    void RewardPlayer()
    {
        // Values other than 0, 1 and 2 grant nothing.
        switch (indexReward)
        {
            case 0:
                GamePlayController.instance.RewardCoinAfterWatchAds();
                break;
            case 1:
                GamePlayController.instance.PlayerRevival();
                break;
            case 2:
                GamePlayController.instance.ReSpinRewardBlackList();
                break;
        }
    }
}
