/*
 * Builds and saves a list of boss characters for the player to defeat, storing each chosen
 * character index in PlayerPrefs so the same list reloads in later scenes. Awake resets the
 * progress counter on first run. Start picks how many bosses the current level needs and calls
 * LoadBlackList, which either draws a new list or rebuilds the saved one, then fills the UI rows.
 * The progress counter GetBossIndex lives in PlayerPrefs and is shared with GetBossInBlackList.
 * RewardBtn clears all keys so the next load draws a fresh list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackListScript : MonoBehaviour 
{
    /// <summary>
    /// Singleton reference; only the first instance assigns it, and later copies leave it
    /// unchanged.
    /// </summary>
    public static BlackListScript instance;
    public Transform content;
    public GameObject blackListPanel;
    public GameObject itemBlackList;
    public GameObject rewardSpin;
    public Button rewardBtn;
    public Button xBtn;
    public Text title;
    /// <summary>
    /// Number of bosses to draw for a new list, set in Start before LoadBlackList reads it.
    /// </summary>
    private int bossCount;
    /// <summary>
    /// UI rows instantiated from itemBlackList, kept in the same order as boss so that row i shows
    /// boss i.
    /// </summary>
    [SerializeField] List<GameObject> blackList = new List<GameObject>();
    [SerializeField] List<Ninja> boss = new List<Ninja>();

    private void Awake()
    {
        if (instance == null) 
        {
            instance = this;    
        }
        // Progress is zeroed only while no list is saved; once LoadBlackList writes the
        // "BlackListScriptSave" key, progress survives restarts.
        BlackListScriptSave();
    }
    private void Start() 
    {
        // Level 5 gives 3 bosses, levels 6 to 13 give 4, and level 14 or above gives 5.
        if (GameManager.instance.Level < 6)
        {
            bossCount = 3;
        }else if (GameManager.instance.Level < 14) 
        {
            bossCount = 4;
        }else 
        {
            bossCount = 5;
        }
        LoadBlackList();
        // Runs after LoadBlackList, so a freshly drawn list already shows the incremented number.
        title.text = "List No."+GameManager.instance.BLackList.ToString();
    }

    private void BlackListScriptSave()
    {
        if (!PlayerPrefs.HasKey("BlackListScriptSave")) 
        {
            GetBossIndex = 0;
        }
    }

    /// <summary>
    /// Index of the next boss to fight, which equals the count already beaten; stored under
    /// "getBossIndex" so every scene reads the same value.
    /// </summary>
    public int GetBossIndex 
    {
        get 
        {
            return PlayerPrefs.GetInt("getBossIndex");
        }
        set 
        {
            PlayerPrefs.SetInt("getBossIndex", value);
        }
    }
    public int TotalBoss 
    {
        get 
        {
            return boss.Count;
        }
    }
    public int BossKilled 
    {
        get 
        {
            return GetBossIndex;
        }
    }

    private void LoadBlackList()
    {
        // With no saved list, draw bossCount distinct characters, none equal to the player's
        // selected one, and save each index under ElementBlackList0, ElementBlackList1 and so on.
        if (!PlayerPrefs.HasKey("BlackListScriptSave")) 
        {
            int level = GameManager.instance.Level;
            int index = 0;
            while(boss.Count < bossCount) 
            {
                int randomBossIndex;
                if (level < 15) 
                {
                    // Random.Range with ints excludes the upper bound, so levels below 15 draw
                    // indices 0 to 19 and later levels draw 0 to 26.
                    randomBossIndex = Random.Range(0, 20);
                }else 
                {
                    randomBossIndex = Random.Range(0, 27);
                }
                Ninja character = CharacterManganer.instance.GetCharacterForShow(randomBossIndex);

                if (boss.Count == 0) 
                {
                    // The first pick only has to differ from the selected character; a match
                    // restarts the outer loop to draw again.
                    if (character.nameCharacter  == CharacterManganer.instance.SelecCharacter().nameCharacter)
                    {
                        continue;
                    }
                    boss.Add(character);
                    GameObject gameObject = Instantiate(itemBlackList, content, false);
                    blackList.Add(gameObject);
                    string elementKeyName = "ElementBlackList"+ index.ToString();
                    CreateKey(elementKeyName, randomBossIndex);
                    index++;
                }else 
                {
                    foreach (Ninja item in boss)
                    {
                        if (character.nameCharacter == item.nameCharacter || character.nameCharacter == CharacterManganer.instance.SelecCharacter().nameCharacter)
                        {
                            // Redraws until the candidate matches no listed boss and is not the
                            // selected character. randomBossIndex is updated too, so the saved key
                            // points at the final pick, and later passes of the foreach find no
                            // match.
                            while (true)
                            {
                                if (level < 15)
                                {
                                    randomBossIndex = Random.Range(0, 20);
                                }
                                else
                                {
                                    randomBossIndex = Random.Range(0, 27);
                                }
                                character = CharacterManganer.instance.GetCharacterForShow(randomBossIndex);
                                if (!boss.Exists(b => b.nameCharacter == character.nameCharacter) && character.nameCharacter != CharacterManganer.instance.SelecCharacter().nameCharacter)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    boss.Add(character);
                    GameObject gameObject = Instantiate(itemBlackList, content, false);
                    blackList.Add(gameObject);
                    string elementKeyName = "ElementBlackList"+ index.ToString();
                    CreateKey(elementKeyName, randomBossIndex);
                    index++;
                }
            }
            // Marks the list as saved, resets progress and counts one more list before flushing
            // PlayerPrefs to disk.
            PlayerPrefs.SetInt("BlackListScriptSave", 0);
            GetBossIndex = 0;
            GameManager.instance.BLackList++;
            PlayerPrefs.Save();
        }else 
        {
            int randomBossIndex = 0;
            // Rebuilds from the saved keys in index order; checking ElementBlackList0 to 5 covers
            // the at most 5 bosses drawn above.
            for (int i = 0;i< 6;i++) 
            {
                string elementKeyName = "ElementBlackList"+ i.ToString();
                if (PlayerPrefs.HasKey(elementKeyName)) 
                {
                    randomBossIndex = PlayerPrefs.GetInt(elementKeyName);
                    Ninja character = CharacterManganer.instance.GetCharacterForShow(randomBossIndex);
                    boss.Add(character);
                    GameObject gameObject = Instantiate(itemBlackList, content, false);
                    blackList.Add(gameObject);
                }
            }
        }
        int elementIndex = 0;
        foreach (GameObject item in blackList)
        {
            // Each row prefab needs a Text at child 0, an Animator at child 1 and a killed marker
            // at child 2. With GetBossIndex 2, rows 0 and 1 show the marker.
            item.transform.GetChild(0).GetComponent<Text>().text = boss[elementIndex].nameCharacter;
            item.transform.GetChild(1).GetComponent<Animator>().runtimeAnimatorController = boss[elementIndex].animatorController;
            if (elementIndex < GetBossIndex)
            {
                item.transform.GetChild(2).gameObject.SetActive(true);
            }
            elementIndex++;
        }
        // If bosses remain, show an interstitial ad and hide the panel with the reward disabled.
        // If all are beaten, enable the reward, hide the close button and the player, and play the
        // button's Switch animation.
        if (GetBossIndex < boss.Count)
        {
            ShowAdsMaganer.instance.ShowFullAdMob();
            blackListPanel.SetActive(false);
            rewardBtn.enabled = false;
        }else 
        {
            rewardBtn.enabled = true;
            xBtn.gameObject.SetActive(false);
            PlayerScript.instance.gameObject.SetActive(false);
            rewardBtn.GetComponent<Animator>().SetTrigger("Switch");
        }
    }
    private void CreateKey(string key, int value) 
    {
        PlayerPrefs.SetInt(key, value);
    }

    private void DeleteKey() 
    {
        GetBossIndex = 0;
        PlayerPrefs.DeleteKey("BlackListScriptSave");
        // Clears ElementBlackList0 to 29, more than the saved rows, so the next LoadBlackList
        // draws a new list.
        for (int i = 0; i <30; i ++) 
        {
            if (PlayerPrefs.HasKey("ElementBlackList" + i.ToString())) 
            {
                PlayerPrefs.DeleteKey("ElementBlackList" + i.ToString());
            }
        }
    }

    public Ninja GetBossInBlackList()
    {
        // Returns the next boss to fight; valid only while GetBossIndex is below TotalBoss,
        // otherwise the list index is out of range.
        return boss[GetBossIndex];
    }

    public void RewardBtn() 
    {
        // Opens the reward spin, hides this object, and wipes the saved list and progress.
        rewardSpin.SetActive(true);
        this.gameObject.SetActive(false);
        DeleteKey();
    }

    public void DeActive() 
    {
        // Reactivates the player object that LoadBlackList hides when all bosses are beaten.
        blackListPanel.SetActive(false);
        PlayerScript.instance.gameObject.SetActive(true);
    }
}
