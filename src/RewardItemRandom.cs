/*
 * Runs a reward spin over four panels laid out in random order: one item panel showing a character
 * or weapon, and three coin panels with different amounts. RandomTransform builds the panels and
 * stores each coin amount in PlayerPrefs under RewardSpin plus the panel position.
 * GameManagerController then picks the winning panel, indexDemo, from the level. RandomReward
 * moves choosePanel across the panels before stopping on indexDemo and granting its reward. ReSpin
 * hides the won panel, picks a different winner and reruns the spin, and only the first spin can
 * offer it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RewardItemRandom : MonoBehaviour
{
    public Transform content;
    public GameObject coinReward;
    public GameObject itemReward;
    public GameObject choosePanel;
    #region Panel Reward Shuriken
    public RuntimeAnimatorController runtimeAnimatorShuriken;
    #endregion
    public Button okBtn;
    public Button reSpinBtn;
    public Animator animReSpin;
    /// <summary>
    /// False until the first spin ends; after that the respin button is kept hidden.
    /// </summary>
    bool isWatchVideo;
    [SerializeField] int indexDemo;
    [SerializeField] int indexCharacter;
    [SerializeField] int indexWeapon;
    /// <summary>
    /// 0 rewards a character, and 1 or 2 reward a weapon.
    /// </summary>
    [SerializeField] int characterOrWeapon;
    [SerializeField] List<GameObject> itemPanels = new List<GameObject>();
    /// <summary>
    /// Position of the item panel within itemPanels, set in RandomTransform.
    /// </summary>
    [SerializeField] int countIndexItem;
    /// <summary>
    /// Winner of the previous spin, which a respin's hops skip.
    /// </summary>
    [SerializeField] int indexBefore;
    Animator animPanelItemActive;
    // Count random number
    [SerializeField] List<int> indexs = new List<int>() { 0, 1, 2, 3 };
    /// <summary>
    /// Coin amounts, each removed once used so that the three coin panels differ.
    /// </summary>
    [SerializeField] List<int> numJPYs = new List<int>() { 25, 50, 75};
    private void Start()
    {
        // Must run before RandomReward, which indexes itemPanels and relies on indexDemo being
        // chosen.
        RandomTransform();
        StartCoroutine(RandomReward(0.08f,false));
    }

    #region Random Demo Item
    /// <summary>
    /// Chooses indexDemo from the level's last digit. When that digit is 0 and the level is from 6
    /// to 49, the item panel wins; at 50 or more any panel may win; otherwise a coin panel is
    /// picked at random. Levels below 8 use (level - 7) % 10, so level 7 gives 0. Example: level 20
    /// gives 0 and the item wins, while level 23 gives 3 and a coin panel wins.
    /// </summary>
    private void GameManagerController()
    {
        int indexScene = GameManager.instance.Level;
        int level;
        if (indexScene < 8)
        {
            level = (indexScene - 7) % 10;
        }
        else
        {
            level = indexScene % 10;
        }
        if (level == 0 )
        {
            if (indexScene < 6)
            {
                // Rerolls until the pick avoids the item panel.
                while (true)
                {
                    indexDemo = Random.Range(0, itemPanels.Count);
                    if(indexDemo != countIndexItem)
                    {
                        break;
                    }
                }
            }else if(indexScene < 50)
            {
                indexDemo = countIndexItem;
            }
            else
            {
                indexDemo = Random.Range(0, itemPanels.Count);
            }
        }
        else
        {
            while(true)
            {
                indexDemo = Random.Range(0, itemPanels.Count);
                if(indexDemo != countIndexItem)
                {
                    break;
                }
            }
        }
    }
    #endregion
    #region Check Ads
    void CheckAds()
    {
        // The respin button appears only when a rewarded video is loaded and the spin landed on a
        // coin panel.
        if (ShowAdsMaganer.instance.isLoadVideoReward)
        {
            if (indexDemo != countIndexItem)
            {
                reSpinBtn.gameObject.SetActive(true);
                animReSpin.SetTrigger("Switch");
            }
            else
            {
                reSpinBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            reSpinBtn.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Random position panel coin and equipment
    void RandomTransform()
    {
        int countIndex = 0;
        for (int i = 0; i < 4; i++)
        {
            // Random gameobject and instantiate
            int random = Random.Range(0, indexs.Count);
            int index = indexs[random];
            indexs.RemoveAt(random);
            // Item panel: remembers its position and picks the prize.
            if (index == 0)
            {
                GameObject reward = Instantiate(itemReward, content, false);
                countIndexItem = countIndex;
                itemPanels.Add(reward);
                // Below level 15 the weapon search starts from index 11; otherwise it starts from
                // the stored indexWeapon.
                if(GameManager.instance.Level < 15)
                {
                    indexWeapon = 11;
                }
                int check = (GameManager.instance.Level - 3) % 20;
                // Above level 17 a character has a one in three chance, since Random.Range
                // excludes its int maximum; otherwise the prize is always a weapon.
                if (GameManager.instance.Level > 17)
                {
                    characterOrWeapon = Random.Range(0, 3);
                }
                else
                {
                    characterOrWeapon = 2;
                }
                switch (characterOrWeapon)
                {
                    case 0:
                        RewardCharacterDemo(reward.transform, 0, 27);
                        // Character previews are scaled to 25 and weapon icons to 100.
                        reward.transform.GetChild(0).localScale = Vector2.one * 25;
                        break;
                    case 1:
                    case 2:
                        if (check < 30)
                        {
                            RewardWeaponDemo(reward.transform, 0, 18);
                        }
                        else
                        {
                            RewardWeaponDemo(reward.transform, 0, 27);
                        }
                        reward.transform.GetChild(0).localScale = Vector2.one * 100;
                        break;
                }
                
            }
            else
            {
                GameObject reward = Instantiate(coinReward, content, false);
                itemPanels.Add(reward);
                int index1 = Random.Range(0, numJPYs.Count);
                reward.GetComponentInChildren<Text>().text = "+ " + numJPYs[index1];
                // The key uses the panel position i, the same index that RandomReward later reads
                // with RewardSpin plus index.
                string str = "RewardSpin" + i;
                PlayerPrefs.SetInt(str, numJPYs[index1]);
                numJPYs.RemoveAt(index1);

            }
            countIndex++;
        }
        GameManagerController();
    }
    #region Reward charactor demo
    /// <summary>
    /// First checks the current indexCharacter. It keeps drawing from fromIndex up to toIndex - 1
    /// until the character's name has no PlayerPrefs key, and it stops after a single draw once
    /// CountCharacter exceeds 26.
    /// </summary>
    void RewardCharacterDemo(Transform parent, int fromIndex, int toIndex)
    {
        while (true)
        {
            Ninja ninjaDemo = CharacterManganer.instance.GetCharacterForShow(indexCharacter);
            if (!PlayerPrefs.HasKey(ninjaDemo.nameCharacter))
            {
                break;
            }
            indexCharacter = Random.Range(fromIndex, toIndex);
            if (CharacterManganer.instance.CountCharacter > 26)
            {
                break;
            }
        }
        Ninja ninjaRwDemo = CharacterManganer.instance.GetCharacterForShow(indexCharacter);
        Animator anim = parent.GetChild(0).GetComponent<Animator>();
        anim.runtimeAnimatorController = ninjaRwDemo.animatorController;
    }
    #endregion
    #region Reward charactor
    void RewardCharacter()
    {
        // Characters are grouped nine per shop page: index 20 gives page 2, slot 2 and the key
        // Character:2/2.
        int indexShop = indexCharacter / 9;
        int index = indexCharacter % 9;
        animPanelItemActive.gameObject.transform.GetChild(1).GetComponent<Animator>().SetTrigger("Ninpu");
        CharacterManganer.instance.SetIndexCharacterForUse(indexCharacter);
        PlayerPrefs.SetInt("indexCharacter", indexCharacter);
        PlayerScript.instance.SelectCharacter();
        PlayerPrefs.SetInt("panelIndexCharacter", index);

        string characterKey = "Character:" + indexShop + "/" + index;
        if (!PlayerPrefs.HasKey(characterKey))
        {
            PlayerPrefs.SetString(characterKey, characterKey);
        }
        string nameCharacter = CharacterManganer.instance.GetCharacterForShow(indexCharacter).nameCharacter;
        if (!PlayerPrefs.HasKey(nameCharacter))
        {
            // A name key with value 0 is created only if absent, which also stops
            // RewardCharacterDemo from offering this character again.
            PlayerPrefs.SetInt(nameCharacter, 0);
        }
        PlayerPrefs.Save();
    }
    #endregion
    #region Reward weapon demo
    /// <summary>
    /// The same search as RewardCharacterDemo, but tested against the Weapon:page/slot key; index
    /// 11 checks Weapon:1/2.
    /// </summary>
    void RewardWeaponDemo(Transform parent, int fromIndex, int toIndex)
    {
        while (true)
        {
            int indexShop = indexWeapon / 9;
            int index = indexWeapon % 9;
            string weaponKey = "Weapon:" + indexShop + "/" + index;
            if (!PlayerPrefs.HasKey(weaponKey))
            {
                break;
            }
            indexWeapon = Random.Range(fromIndex,toIndex);
            if(WeaponManager.instance.CountWeapon > 26)
            {
                break;
            }
        }
        Sprite iconWeapon = WeaponManager.instance.GetIconByIndex(indexWeapon);
        parent.GetChild(0).GetComponent<SpriteRenderer>().sprite = iconWeapon;
    }
    #endregion
    #region Reward weapon
    void RewardWeapon()
    {
        int indexShop = indexWeapon / 9;
        int index = indexWeapon % 9;
        // The weapon's effect prefab, if it has one, is added under the active panel's second
        // child before that child's animator switches to the shuriken controller.
        GameObject effect = WeaponManager.instance.GetEffect(indexWeapon);
        if(effect != null)
        {
            Instantiate(effect, animPanelItemActive.gameObject.transform.GetChild(1), false);
        }
        animPanelItemActive.gameObject.transform.GetChild(1).GetComponent<Animator>().runtimeAnimatorController = runtimeAnimatorShuriken;
        WeaponManager.instance.SetWeapon(indexWeapon);
        PlayerPrefs.SetInt("indexWeapon", indexWeapon);
        // Rebuilds the player's icon so that the new weapon is used from the next throw.
        PlayerScript.instance.SelectWeapon();
        PlayerPrefs.SetInt("panelIndexWepon", index);

        string weaponKey = "Weapon:" + indexShop + "/" + index;
        if(!PlayerPrefs.HasKey(weaponKey))
        {
            PlayerPrefs.SetString(weaponKey, weaponKey);
        }
        string nameWeapon = WeaponManager.instance.GetDataWeaponByIndex(indexWeapon).nameShuriken;
        if (!PlayerPrefs.HasKey(nameWeapon))
        {
            PlayerPrefs.SetInt(nameWeapon, 0);
        }
        PlayerPrefs.Save();
    }
    #endregion
    #endregion
    #region Show Panel Reward
    /// <summary>
    /// Moves the highlight into the panel at its centre and puts it first in sibling order, so it
    /// is drawn behind the panel's other children.
    /// </summary>
    void ChoosePanel(Transform parent)
    {
        choosePanel.transform.SetParent(parent);
        choosePanel.transform.localPosition = Vector2.zero;
        choosePanel.transform.SetAsFirstSibling();
    }
    #endregion
    #region Random Reward
    /// <summary>
    /// Waits 2 s, hops the highlight 13 times with a growing delay, then lands on indexDemo and
    /// grants its prize.
    /// </summary>
    IEnumerator RandomReward(float timeStart, bool isReSpin)
    {
        okBtn.gameObject.SetActive(false);
        reSpinBtn.gameObject.SetActive(false);
        int index = 0;
        int indexJust = -1;
        yield return new WaitForSeconds(2);
        choosePanel.SetActive(true);
        for (int i = 0; i < 13; i++)
        {
            // A hop never repeats the previous panel; on a respin it also avoids the hidden
            // previous winner.
            while (true)
            {
                index = Random.Range(0, itemPanels.Count);
                if (index != indexJust)
                {
                    break;
                }
            }

            if (isReSpin == true)
            {
                while (true)
                {
                    index = Random.Range(0, itemPanels.Count);
                    if (index != indexBefore && index != indexJust)
                    {
                        break;
                    }
                }
            }
            ChoosePanel(itemPanels[index].transform);
            SoundManager.instance.ClipEff(1);
            yield return new WaitForSeconds(timeStart);
            // The delay grows by one frame each hop: 0.08 s, then about 0.097 s at 60 fps, and so
            // on.
            timeStart += Time.deltaTime;
            indexJust = index;
        }
        yield return null;
        // An extra tick sounds only when the landing moves the highlight.
        if(index != indexDemo)
        {
            SoundManager.instance.ClipEff(1);
        }
        index = indexDemo;
        ChoosePanel(itemPanels[index].transform);
        animPanelItemActive = itemPanels[index].GetComponent<Animator>();
        animPanelItemActive.SetTrigger("Switch");
        yield return null;
        // The item panel grants the character or weapon, and a weapon also opens the info panel
        // after 0.5 s.
        if (index == countIndexItem)
        {
            
            if (characterOrWeapon == 0)
            {
                RewardCharacter();
            }
            else
            {
                RewardWeapon();
                yield return new WaitForSeconds(0.5f);
                GamePlayController.instance.infoDataWeaponPanel.Active();
            }
        }
        else
        {
            // Coin panels pay the amount saved under their position in RandomTransform.
            string str = "RewardSpin" + index;
            int numRw = PlayerPrefs.GetInt(str);
            GamePlayController.instance.SetCoin(numRw);
        }
        okBtn.gameObject.SetActive(true);
        // Only the first spin may offer a respin.
        if (isWatchVideo == false)
        {
            CheckAds();
            isWatchVideo = true;
        }else
        {
            reSpinBtn.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Re Spin
    /// <summary>
    /// Hides the won panel and draws a new winner different from it. itemPanels still holds the
    /// hidden panel, so RandomReward's isReSpin check keeps the hops off it.
    /// </summary>
    public void ReSpin()
    {
        itemPanels[indexDemo].SetActive(false);
        indexBefore = indexDemo;
        while (true)
        {
            indexDemo = Random.Range(0, itemPanels.Count);
            if (indexDemo != indexBefore)
            {
                break;
            }
        }
        StartCoroutine(RandomReward(0.08f,true));
    }
    #endregion
}
