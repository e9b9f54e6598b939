/*
 * Builds one page of a weapon shop grid with one spawned item per weapon index from fromIndex-1 to
 * toIndex-2, and keeps each item's click action and lock overlay in line with keys saved in
 * PlayerPrefs. Start spawns the items, takes the shared selection marker and shop button from
 * GamePlayController, puts the marker back on the saved weapon, then sets up the random-unlock
 * button. Every selection goes through SetWeaponForUse, which moves the marker and saves the
 * choice. A coin draw flickers across the panels, then lands on a panel chosen in advance and
 * selects it. Child 2 of each item is the overlay shown while its weapon is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopWeapon : MonoBehaviour
{
    public GameObject itemWeapon;
    public int coinLimit;
    public Button randomBtnRD;
    public Animator animBtnRD;

    [SerializeField] private GameObject panelIndexWeapon;

    /// <summary>
    /// Holds the spawned items in order, so position n is weapon fromIndex-1+n.
    /// </summary>
    [SerializeField] private List<GameObject> panelItems = new List<GameObject>();

    /// <summary>
    /// These are 1-based and toIndex is exclusive: fromIndex 1 and toIndex 10 give 9 panels for
    /// weapons 0 to 8.
    /// </summary>
    [Range(1, 30)] public int fromIndex;
    [Range(1, 30)] public int toIndex;

    private int indexShop;
    /// <summary>
    /// Panel that the next coin draw lands on; it starts at 0 unless GameManagerController changes
    /// it.
    /// </summary>
    private int indexDemo;

    private Button shopBtn;

    void Start()
    {
        // Integer division gives the page number: fromIndex 1 gives 0, 10 gives 1 and 19 gives 2.
        // It is used in the "Weapon:page/panel" keys and for the scroll snap.
        indexShop = fromIndex / 9;

        ShowWeapon();

        // Replaces the serialized reference, so every page moves the same shared marker.
        // ShowWeapon runs before this and does not use the marker.
        panelIndexWeapon = GamePlayController.instance.panelIndexWeapon;

        shopBtn = GamePlayController.instance.shopWeaponBtn;
        // Rechecks the random button on every shop click, because the coin count may have changed
        // since the last check.
        shopBtn.onClick.AddListener(delegate { CheckGuide(); });
        StartCoroutine(PanelIndexWeaponBefore());
        GameManagerController();

        CheckGuide();
    }

    private void GameManagerController()
    {
        // On early levels the first page's first draw aims at panel 1, unless that panel's draw
        // key already exists.
        if (GameManager.instance.Level <= 38)
        {
            if (indexShop == 0)
            {
                indexDemo = 1;
            }
        }
    }

    private void CheckGuide()
    {
        int count = CountWeaponUnlockedInShop();
        // toIndex - fromIndex is the panel count, so the button is hidden only when every weapon
        // on the page is unlocked. Otherwise it is shown, but it stays inert while coins are below
        // coinLimit.
        if(count >= toIndex - fromIndex )
        {
            randomBtnRD.gameObject.SetActive(false);
        }
        else
        {
            randomBtnRD.gameObject.SetActive(true);
            if(GameManager.instance.JpyCoin >= coinLimit)
            {
                randomBtnRD.enabled = true;
                animBtnRD.enabled = true;
            }
            else
            {
                randomBtnRD.enabled = false;
                animBtnRD.enabled = false;
            }
        }
    }

    private int CountWeaponUnlockedInShop()
    {
        int countWeaponUnlock = 0;
        for(int i = fromIndex - 1; i < toIndex -1; i++)
        {
            Shuriken info = WeaponManager.instance.GetDataWeaponByIndex(i);
            string nameShuriken = info.nameShuriken;
            if (PlayerPrefs.HasKey(nameShuriken))
            {
                countWeaponUnlock++;
            }
        }
        return countWeaponUnlock;
    }

    private void ShowWeapon()
    {
        int index = fromIndex;
        int indexPanel = 0;
        while (index < toIndex)
        {
            GameObject parent = Instantiate<GameObject>(itemWeapon, transform, false);
            parent.transform.GetChild(0).GetComponent<Image>().sprite = WeaponManager.instance.GetIconByIndex(index - 1);
            if(WeaponManager.instance.GetEffect(index -1) != null)
            {
                Instantiate<GameObject>(WeaponManager.instance.GetEffect(index - 1), parent.transform.GetChild(0), false);
            }
            // These copies are declared inside the loop so each listener keeps its own weapon and
            // panel. Capturing index or indexPanel would make every listener see their last
            // values.
            int i = index - 1;
            int panelI = indexPanel;
            panelItems.Add(parent);
            Shuriken info = WeaponManager.instance.GetDataWeaponByIndex(index - 1);
            string nameShuriken = info.nameShuriken;
            if (PlayerPrefs.HasKey(nameShuriken))
            {
                parent.GetComponent<Button>().onClick.AddListener(delegate { SetWeaponForUse(i, panelI); });
            }
            else
            {
                // Locked weapons 1 to 17 open mission panel 18 when clicked. Locked weapon 0 and
                // locked weapons from 18 on get no click action.
                if(i > 0 && i < 18)
                {
                    parent.GetComponent<Button>().onClick.AddListener(delegate { LoadDataMission(18); });
                }
                parent.transform.GetChild(2).gameObject.SetActive(true);
            }
            index++;
            indexPanel ++;
        }
    }

    public void UpdateDataShop()
    {

        int i = fromIndex - 1;
        int panelI = 0;
        foreach(GameObject go in panelItems)
        {
            int weaponI = i;
            int infoI = panelI;
            Shuriken info = WeaponManager.instance.GetDataWeaponByIndex(i);
            string nameShuriken = info.nameShuriken;
            // Clears the old listeners first so that repeated refreshes don't stack several
            // actions on one button.
            go.GetComponent<Button>().onClick.RemoveAllListeners();
            if (PlayerPrefs.HasKey(nameShuriken))
            {
                go.GetComponent<Button>().onClick.AddListener(delegate { SetWeaponForUse(weaponI, infoI); });
                go.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                if (i > 0 && i < 18)
                {
                    go.GetComponent<Button>().onClick.AddListener(delegate { LoadDataMission(18); });
                }
                go.transform.GetChild(2).gameObject.SetActive(true);
            }
            i++;
            panelI++;
        }

    }

    private void SetWeaponForUse(int indexWeapon, int indexInfo)
    {
        WeaponManager.instance.SetWeapon(indexWeapon);

        // Both keys are read back by PanelIndexWeaponBefore on the next start to restore the
        // marker.
        PlayerPrefs.SetInt("indexWeapon", indexWeapon);
        PlayerScript.instance.SelectWeapon();
        PanelIndexWeapon(panelItems[indexInfo].transform);
        PlayerPrefs.SetInt("panelIndexWepon", indexInfo);

        // Marks this panel as drawn, so RandomUnlockIndex won't pick it as a target again.
        string weaponShuriken = "Weapon:" + indexShop.ToString() + "/" + indexInfo.ToString();
        if (!PlayerPrefs.HasKey(weaponShuriken))
        {
            PlayerPrefs.SetString(weaponShuriken, weaponShuriken);
        }
        Shuriken info = WeaponManager.instance.GetDataWeaponByIndex(indexWeapon);
        string nameShuriken = info.nameShuriken;
        // The weapon-name key is what ShowWeapon, UpdateDataShop and CountWeaponUnlockedInShop
        // treat as unlocked. Selecting a weapon therefore also unlocks it.
        if (!PlayerPrefs.HasKey(nameShuriken))
        {
            PlayerPrefs.SetInt(nameShuriken, 0);
        }
        PlayerPrefs.Save();
    }

    private void PanelIndexWeapon(Transform parent)
    {
        panelIndexWeapon.transform.SetParent(parent);
        panelIndexWeapon.transform.localPosition = Vector2.zero;
        panelIndexWeapon.transform.localScale = parent.localScale;
    }

    IEnumerator PanelIndexWeaponBefore()
    {
        int indexWeapon = PlayerPrefs.GetInt("indexWeapon");
        // Only the page whose range contains the saved weapon restores the marker. It waits until
        // the end of the frame before reparenting the marker and snapping the scroll to this page.
        if (indexWeapon >= fromIndex - 1 && indexWeapon < toIndex - 1 )
        {
            int indexInfo = PlayerPrefs.GetInt("panelIndexWepon");
            yield return new WaitForEndOfFrame();
            
            PanelIndexWeapon(panelItems[indexInfo].transform);
            GamePlayController.instance.SnapScrolWeapon(indexShop);
        }
    }

    public void LoadDataMission(int indexInfo)
    {
        GamePlayController.instance.DataMissionPanel(indexInfo);
    }

    // RD shop Coin
    public void RandomUnlock()
    {
        StartCoroutine(RandomUnlockIndex(0.01f));
    }

    IEnumerator RandomUnlockIndex(float timeSpace)
    {
        // The coins are charged and the button hidden before any animation runs.
        GamePlayController.instance.SetCoin(-coinLimit);
        randomBtnRD.gameObject.SetActive(false);
        // Picks the landing panel first and rerolls until it finds a panel that has no
        // "Weapon:page/panel" key.
        while (true)
        {
            string key = "Weapon:" + indexShop.ToString() + "/" + indexDemo.ToString();
            if (!PlayerPrefs.HasKey(key))
            {
                break;
            }
            indexDemo = Random.Range(0, panelItems.Count);
        }
        yield return null;
        int index = 0;
        int indexJust = -1;
        int countUnlocked = CountWeaponUnlockedInShop();
        // The flicker has 15 steps. A step that hits an already drawn panel still plays the sound
        // but skips the wait and the highlight.
        for (int i = 0; i < 15; i++)
        {
            while (true)
            {
                index = Random.Range(0, panelItems.Count);
                if (index != indexJust)
                {
                    break;
                }
                else
                {
                    // Repeats are let through once at most one panel of the page is still locked.
                    if (countUnlocked >= toIndex - fromIndex - 1)
                    {
                        break;
                    }
                }
            }
            SoundManager.instance.ClipEff(1);
            string key = "Weapon:" + indexShop.ToString() + "/" + index.ToString();
            if (PlayerPrefs.HasKey(key))
            {
                continue;
            }
            PanelIndexWeapon(panelItems[index].transform);
            panelItems[index].transform.GetChild(2).gameObject.SetActive(false);
            yield return new WaitForSeconds(timeSpace);
            panelItems[index].transform.GetChild(2).gameObject.SetActive(true);
            // Each wait grows by one frame's time, so the flicker slows down. For example, 0.01s
            // becomes about 0.027s at 60 fps.
            timeSpace += Time.deltaTime;
            indexJust = index;
        }

        yield return null;
        // Plays one more click only when the last flicker stopped on a different panel, so the
        // landing is always heard.
        if(index != indexDemo)
        {
            SoundManager.instance.ClipEff(1);
        }
        index = indexDemo;
        PanelIndexWeapon(panelItems[index].transform);
        panelItems[index].transform.GetChild(2).gameObject.SetActive(false);

        Animator animPanelIndex = panelIndexWeapon.GetComponent<Animator>();
        animPanelIndex.SetTrigger("Switch");

        // set weapon
        int indexWeapon = fromIndex - 1 + index;
        // Panel n maps to weapon fromIndex-1+n: fromIndex 10 and panel 3 give weapon 12.
        SetWeaponForUse(indexWeapon, index);
        Button btnPanelItem = panelItems[index].GetComponent<Button>();
        btnPanelItem.onClick.RemoveAllListeners();
        // Replaces the locked-state listener, which may have opened the mission panel, with
        // selection of the won weapon.
        btnPanelItem.onClick.AddListener(delegate { SetWeaponForUse(indexWeapon, index); });

        GameManager.instance.UpdateMission();

        yield return new WaitForSeconds(1f);
        // Every page's button follows the coins that this draw took, not only this page's.
        foreach (ShopWeapon shop in transform.parent.GetComponentsInChildren<ShopWeapon>())
        {
            shop.CheckGuide();
        }

        yield return new WaitForSeconds(1f);
        
        // Returns the marker's animator to Idle after the Switch trigger fired above.
        animPanelIndex.SetTrigger("Idle");
    }
    public void RewardVideoAds(int index)
    {
        // Passes the index straight to GamePlayController, which handles the rewarded video.
        GamePlayController.instance.RewardVideoAds(index);
    }
}
