using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
public class LeaderBoard : MonoBehaviour
{
    static System.Action<bool> authCallback;
    void Start()
    {
        #if UNITY_ANDROID
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        #endif
    }
    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("Login Success");
                OnAddScoreToLeaderBoard();
            }
            else
                Debug.Log("Login failed");
        });
    }
    public void OnShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
    public void OnAddScoreToLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(GameManager.instance.GetBestScore(), GPGSIds.leaderboard_ninja_throw_high_score, (bool success) => {
                if (success)
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GPGSIds.leaderboard_ninja_throw_high_score);
                else
                    Debug.Log("Add Score Fail");
            });
        }
        else
        {
            LogIn();
        }
    }
    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
