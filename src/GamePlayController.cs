/*
 * Runs one level of the throwing game and the menus around it. Start builds a random column of
 * platforms, reads the enemy count and saved progress, and fills the panels. Each ReadyTeleport
 * moves the platform window up by one step and spawns either a regular enemy or, once the level
 * slider is full, the boss. The boss's HP is shown by sliderHpBoss and lowered by the collision
 * callbacks. Score and headshot streak live in local fields while playing and are written to
 * PlayerPrefs only on a win, so the reloaded scene carries them on. EndGame, the ads panel and
 * GameOver handle a loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour
{
    public static GamePlayController instance;

    /// <summary>
    /// Platform prefabs; the array length also sets how many platform positions LoadMap creates and
    /// tranformsGround keeps.
    /// </summary>
    public GameObject[] groundPrefabs;
    public GameObject player;
    public GameObject enemy, enemyActive;
    public GameObject boss, bossActive;
    public Rigidbody2D coin;
    public Transform groundDemo, groundStart;
    /// <summary>
    /// isBigShuriken stops ReadyTeleport from resuming the player's flow by itself.
    /// </summary>
    public bool isStartGame, readyTeleport, isBigShuriken;

    [Header("UI Objects Controller")]
    public GameObject listViewWeapon;
    public GameObject listViewCharacter;
    public GameObject mainPanel, gamePlayPanel, gameOverPanel, dataPanel,blacklistPanel;
    public GameObject panelIndexWeapon, panelIndexCharacter;
    public InfoPanelScript infoDataWeaponPanel;
    public RuntimeAnimatorController guideAnim;
    public Button shotBtn;
    /// <summary>
    /// Popup templates for boss damage: [0] shows body damage and [1] shows head damage, filled in
    /// by CallBoss from the current weapon.
    /// </summary>
    public TextMesh[] pointHp;
    /// <summary>
    /// Score popup templates: [0] for a normal hit and [1] for a headshot. Their text is set once
    /// in Start from the level, not from the score actually added.
    /// </summary>
    public Text[] scoreTextMesh;

    [Header("Main Panel")]
    public Text bestScoreTxt;
    public Slider sliderWeapon;
    public Slider sliderCharacter;
    public Slider sliderBlackList;
    public Button shopWeaponBtn;
    public Button shopCharacterBtn;
    public Animator animBtnShopWeapon;
    public Animator animBtnShopCharacter;

    [Header("Data Panel")]
    public Slider sliderLevel;
    public Text levelTxt;
    public Text jpyTxt;

    [Header("GamePlay Panel")]
    public Text nameBoss;
    public Text scoreTxt;
    public Text headShotTxt;
    public Slider sliderHpBoss;

    [Header("GameOver Panel")]
    public Text bestScoreTxt2;
    public Text levelTxt2;

    [Header("DataMisson Panel")]
    public GameObject dataMissionPanel;
    public Text titleMission;

    [Header("AdsGameOverPanel")]
    public GameObject adsGameOverPanel;
    public Animator[] element;
    public Button continueBtn,noBtn;
    public Slider sliderAdsPanel;

    [Header("Notify Panel")]
    public GameObject notifyPanel;
    public Animator animNotify;

    [Header("SnapScrolling")]
    public SnapScrolling snapScrollingWeapon;
    public SnapScrolling snapScrollingCharacter;

    [Header("RewardCoinPanel")]
    public GameObject rewardCoinPanel;

    [Header("RewardItemRandom")]
    public RewardItemRandom rewardItemRandom;

    [Header("Setting Panel")]
    public GameObject settingPanel;
    public Image musicBtn;
    public Sprite[] musicIcon;
    public Image soundBtn;
    public Sprite[] soundIcon;

    [Header("FB Share Panel")]
    public GameObject fbSharePanel;

    /// <summary>
    /// Number of regular enemies before the boss; it becomes sliderLevel.maxValue in GamePlayPanel.
    /// </summary>
    [SerializeField] private int enemyCount;
    /// <summary>
    /// Spawned platform objects, oldest first. ReadyTeleport caps it at 11, so its indexes can
    /// differ from tranformsGround and are matched by position.
    /// </summary>
    [SerializeField] private List<GameObject> groundActive = new List<GameObject>();
    /// <summary>
    /// Platform positions currently in play, lowest first. ReadyTeleport keeps its length fixed by
    /// removing one and adding one each step.
    /// </summary>
    [SerializeField] private List<Vector3> tranformsGround = new List<Vector3>();

    BossScript bossScript;
    Shuriken shuriken;
    /// <summary>
    /// Running values for this scene; the PlayerPrefs-backed properties below are only their saved
    /// copies.
    /// </summary>
    int score, countHeadShot;
    /// <summary>
    /// Saved score carried across scene reloads; a missing key reads as 0.
    /// </summary>
    public int Score
    {
        get { return PlayerPrefs.GetInt("Score"); }
        set { PlayerPrefs.SetInt("Score", value); }
    }
    public int CountHeadShot
    {
        get { return PlayerPrefs.GetInt("CountHeadShot"); }
        set { PlayerPrefs.SetInt("CountHeadShot", value); }
    }
    /// <summary>
    /// isHeadShot gates HeadShot so it counts once between CheckHeadShot calls. isSuggestWatchAds
    /// makes EndGame offer the ad continue only once per scene.
    /// </summary>
    bool isHeadShot,isSuggestWatchAds;

    private void Awake()
    {
        // The first instance becomes the shared one. A later instance does not replace it and is
        // not destroyed here.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        // Platforms must exist before anything reads tranformsGround or groundActive.
        LoadMap();
        enemyCount = GameManager.instance.GetEnemyCount();
        // Continues the score and streak saved by PlayerWin before the scene reload, or 0 after
        // StarGame or GameOver cleared them.
        score = Score;
        countHeadShot = CountHeadShot;
        // Level 3 gives "+3" for a normal hit and "+6" for a headshot.
        scoreTextMesh[0].text = "+" + GameManager.instance.Level;
        scoreTextMesh[1].text = "+" + GameManager.instance.Level * 2;
        GameManager.instance.SuggestShareFB(fbSharePanel);
        // GamePlayPanel sets sliderLevel.maxValue, which CallBoss later compares against to decide
        // between an enemy and the boss.
        GamePlayPanel();
        MainPanel();
        DataPanel();
        CheckGuide();
        CheckSound();
        // Starts the self-repeating watchdog that restarts the player flow if no enemy or boss
        // exists.
        StartCoroutine(CheckErrorTeleport());
    }
    void LoadMap()
    {
        // location flips sign each pass, so platforms alternate right and left starting on the
        // right. locationY climbs by 0.8 to 2 units per platform.
        int location = -1;
        float locationY = -4.25f;
        foreach (GameObject unused in groundPrefabs)
        {
            location = -location;
            // Example: the first pass gives x in 1.5..2.3 at y -4.25, and the second gives x in
            // -2.3..-1.5 at y -4.25 plus 0.8..2.
            tranformsGround.Add(new Vector3(Random.Range(1.5f, 2.3f) * location, locationY));
            locationY += Random.Range(0.8f, 2f);
        }
        foreach (Vector3 posGround in tranformsGround)
        {
            // Prefabs are picked at random with repeats, so one prefab can appear several times.
            int randIndex = Random.Range(0, groundPrefabs.Length);
            GameObject newGround = Instantiate(groundPrefabs[randIndex], posGround, Quaternion.identity);
            groundActive.Add(newGround);
        }
        // Only platforms 2 and 3 are given the "Ground" layer here; the others keep their prefab
        // layer. At least four prefabs are needed for these indexes.
        groundActive[2].layer = LayerMask.NameToLayer("Ground");
        groundActive[3].layer = LayerMask.NameToLayer("Ground");
    }
    public void ReadyTeleport()
    {
        // Advances the level by one step. The lowest position is dropped and a new platform is
        // placed above the highest one, on the opposite side.
        readyTeleport = true;
        tranformsGround.RemoveAt(0);
        Vector3 lastElement = tranformsGround[tranformsGround.Count - 1];
        // value is minus the sign of the last x. For example, last x 1.8 gives -1, so the new
        // platform lands at x -2..-1.5, 1 to 2 units higher.
        int value = (int)(-lastElement.x / Mathf.Abs(lastElement.x));
        Vector3 newGroundPos = new Vector3(Random.Range(1.5f, 2f) * value, lastElement.y + Random.Range(1f, 2f));
        tranformsGround.Add(newGroundPos);
        int randIndex = Random.Range(0, groundPrefabs.Length);
        GameObject newGround = Instantiate(groundPrefabs[randIndex], newGroundPos, Quaternion.identity);
        groundActive.Add(newGround);
        // Keeps at most 11 platform objects alive by destroying the oldest one.
        if (groundActive.Count > 11)
        {
            Destroy(groundActive[0]);
            groundActive.RemoveAt(0);
        }
        // Finds the object standing at position 3 by comparing positions, because groundActive is
        // offset from tranformsGround once old objects are kept or trimmed. That platform becomes
        // "Ground".
        int index = 3;
        while (true)
        {
            if (groundActive[index].transform.position == tranformsGround[3])
            {
                groundActive[index].layer = LayerMask.NameToLayer("Ground");
                print(index);
                break;
            }
            index++;
        }
        // The next enemy stands 0.8 units above platform 3, the same platform just given the
        // "Ground" layer.
        Vector3 posEnemy = tranformsGround[3];
        posEnemy.y += 0.8f; 
        StartCoroutine(CallBoss(posEnemy));
        if (isBigShuriken == false)
        {
            StartCoroutine(PlayerScript.instance.ContinuePlay());
        }
        print("ReadyTeleport");
    }
    public Vector3 FindGround(int index)
    {      
        return tranformsGround[index];
    }
    public Transform GetGroundActive(int index)
    {
        Transform ground = groundActive[index].transform;
        return ground;
    }
    /// <summary>
    /// Waits one frame so the level slider reflects the latest kill before choosing between
    /// spawning the boss and a regular enemy.
    /// </summary>
    IEnumerator CallBoss(Vector3 posEnemy)
    {
        yield return new WaitForEndOfFrame();
        // The boss appears once the level slider reaches its max, which is the enemy count set in
        // GamePlayPanel.
        if (sliderLevel.value >= sliderLevel.maxValue)
        {
            if (bossActive == null)
            {
                sliderLevel.gameObject.SetActive(false);
                nameBoss.gameObject.SetActive(true);
                nameBoss.text = BlackListScript.instance.GetBossInBlackList().nameCharacter;
                bossActive = Instantiate(boss, posEnemy, Quaternion.identity);
                bossScript = bossActive.GetComponent<BossScript>();
                // Boss HP starts at sliderHpBoss.maxValue, which GamePlayPanel took from
                // GameManager.HpBoss.
                bossScript.Hp = (int)sliderHpBoss.maxValue;
                // The current weapon's damage is cached here. ColBodyBoss and ColHeadBoss use it,
                // so they rely on this branch having run first.
                shuriken = WeaponManager.instance.GetDataWeapon();
                pointHp[0].text = "-" + shuriken.damage;
                pointHp[1].text = "-" + (shuriken.damage * 2);
                // The HP bar and the boss are switched on only after a one-second pause.
                yield return new WaitForSeconds(1f);
                sliderHpBoss.gameObject.SetActive(true);
                bossActive.SetActive(true);
                // Boss and enemy are flipped by opposite tests: the boss gets scale one on the
                // right side, a regular enemy on the left side.
                if (posEnemy.x > 0)
                {
                    bossActive.transform.localScale = Vector3.one;
                }             
            }
            else
            {
                // An existing boss is moved to the new platform instead of spawning a second one.
                StartCoroutine(bossScript.Teleport(posEnemy));
            }
        }
        else
        {
            enemyActive = Instantiate(enemy, posEnemy, Quaternion.identity);
            if (posEnemy.x < 0)
            {
                enemyActive.transform.localScale = Vector3.one;
            }
        }
    }
    /// <summary>
    /// Every 2 seconds during play, if neither an enemy nor a boss exists, it restarts the player's
    /// flow so the game does not stall. It then schedules itself again.
    /// </summary>
    IEnumerator CheckErrorTeleport()
    {
        yield return new WaitForSeconds(2f);
        if (isStartGame)
        {
            if (bossActive == null && enemyActive == null)
            {
                StartCoroutine(PlayerScript.instance.ContinuePlay());
            }
        }
        StartCoroutine(CheckErrorTeleport());
    }
    /// <summary>
    /// Disables shooting and the main menu, then shows the weapon list after the demo move in
    /// PlayerDemo.
    /// </summary>
    public void ListViewWeapon()
    {
        shotBtn.enabled = false;
        mainPanel.SetActive(false);
        StartCoroutine(PlayerDemo(listViewWeapon));
    }
    public void ListViewCharacter()
    {
        shotBtn.enabled = false;
        mainPanel.SetActive(false);
        StartCoroutine(PlayerDemo(listViewCharacter));
    }
    /// <summary>
    /// Shows the boss list and hides the player while it is open.
    /// </summary>
    public void BlackListView()
    {
        blacklistPanel.SetActive(true);
        player.SetActive(false);
    }
    /// <summary>
    /// Clears the saved score and streak so an unfinished run is not carried into a later scene.
    /// The local score field keeps the value read in Start.
    /// </summary>
    public void StarGame()
    {
        isStartGame = true;
        listViewCharacter.SetActive(false);
        listViewWeapon.SetActive(false);
        mainPanel.SetActive(false);
        gamePlayPanel.SetActive(true);
        blacklistPanel.SetActive(false);
        groundDemo.gameObject.SetActive(false);
        Score = 0;
        CountHeadShot = 0;
    }
    public void ReturnMainMenu()
    {
        shotBtn.enabled = true;
        mainPanel.SetActive(true);
        listViewCharacter.SetActive(false);
        listViewWeapon.SetActive(false);
        groundDemo.gameObject.SetActive(false);
        sliderLevel.gameObject.SetActive(true);
        // Puts the player back 0.5 right and 1 up from the start platform, mirroring PlayerDemo.
        Vector3 posPlayer = groundStart.transform.position;
        posPlayer.x += 0.5f;
        posPlayer.y += 1f;
        player.transform.position = posPlayer;
        CheckGuide();
    }
    /// <summary>
    /// Moves the player onto the demo platform after 0.5 s, then shows the requested list 0.5 s
    /// later, about one second in all.
    /// </summary>
    IEnumerator PlayerDemo(GameObject obj)
    {
        sliderLevel.gameObject.SetActive(false);
        groundDemo.gameObject.SetActive(true);
        StartCoroutine(PlayerScript.instance.PlayerDemo());
        yield return new WaitForSeconds(0.5f);
        Vector3 posPlayer = groundDemo.transform.position;
        posPlayer.x += 0.5f;
        posPlayer.y += 1f;
        player.transform.position = posPlayer;
        yield return new WaitForSeconds(0.5f);
        obj.SetActive(true);
    }
    /// <summary>
    /// Called once per enemy killed; when value reaches maxValue, the next CallBoss spawns the
    /// boss.
    /// </summary>
    public void SliderLevel()
    {
        sliderLevel.value++;
    }
    /// <summary>
    /// Body hits deal the weapon's damage once; head hits in ColHeadBoss deal it twice. Hits are
    /// ignored once the boss HP is 0 or below.
    /// </summary>
    public void ColBodyBoss(Vector3 posCol)
    {
        if (bossActive != null && bossScript.Hp > 0)
        {
            int value = bossScript.Hp - shuriken.damage;
            bossScript.Hp = value;
            StartCoroutine(Slider(value));
            // The popup is raised 0.5 units so it shows above the body contact point.
            posCol.y += 0.5f;
            Instantiate(pointHp[0], posCol, Quaternion.identity);
        }
    }
    public void ColHeadBoss(Vector3 posCol)
    {
        if (bossActive != null && bossScript.Hp > 0)
        {
            int value = bossScript.Hp - (shuriken.damage * 2);
            bossScript.Hp = value;
            StartCoroutine(Slider(value));
            Instantiate(pointHp[1], posCol, Quaternion.identity);
        }
        // Runs even when the boss branch did not, so a headshot on a regular enemy still drops a
        // coin.
        ColHeadEnemy(posCol);
    }
    public void ColHeadEnemy(Vector3 posCol)
    {
        if (enemyActive != null)
        {
            Rigidbody2D coinRigi = Instantiate(coin, posCol, Quaternion.identity);
            // The horizontal push is 300 times the negated x, sending the coin toward the centre.
            // For example, a hit at x 2 gives a force of -600 with 100 upward.
            coinRigi.AddForce(new Vector2(300 * -posCol.x, 100));
        }
    }
    /// <summary>
    /// Drains the HP bar at 20 units per second until it reaches the boss's current HP or zero. For
    /// example, 100 to 80 takes about one second. The value argument is not read.
    /// </summary>
    IEnumerator Slider(float value)
    {
        while (sliderHpBoss.value > bossScript.Hp)
        {
            yield return null;
            sliderHpBoss.value -= Time.deltaTime * 20f;
            if (sliderHpBoss.value == 0)
                break;
        }

    }
    public void SetScore(int addScore, bool head)
    {
        // The best score is updated on every hit that beats it, not only at the end of a run.
        score += addScore;
        scoreTxt.text = score.ToString();
        if (score > GameManager.instance.GetBestScore())
        {
            scoreTxt.color = Color.yellow;
            GameManager.instance.SetBestScore(score);
        }
        Text point;
        if (head)
        {
            // The popup is parented under the score text without keeping world position, then
            // moved 2 units down locally.
            point = Instantiate(scoreTextMesh[1], scoreTxt.transform, false);
        }
        else
        {
            point = Instantiate(scoreTextMesh[0], scoreTxt.transform, false);
        }
        Vector3 posPoint = point.transform.localPosition;
        posPoint.y -= 2f;
        point.transform.localPosition = posPoint;
    }
    /// <summary>
    /// Negative counts spend coins; only positive counts are added to the CountJPY earned total.
    /// </summary>
    public void SetCoin(int count)
    {
        GameManager.instance.JpyCoin += count;
        if(count > 0)
        {
            GameManager.instance.CountJPY += count;
        }
        jpyTxt.text = GameManager.instance.JpyCoin.ToString();
    }

    void MainPanel()
    {
        bestScoreTxt.text = "BEST:" + GameManager.instance.GetBestScore();
        sliderWeapon.maxValue = WeaponManager.instance.TotalWeapon;
        sliderWeapon.value = WeaponManager.instance.CountWeapon;
        sliderCharacter.maxValue = CharacterManganer.instance.TotalCharacter;
        sliderCharacter.value = CharacterManganer.instance.CountCharacter;
        sliderBlackList.maxValue = BlackListScript.instance.TotalBoss;
        sliderBlackList.value = BlackListScript.instance.BossKilled;
    }
    /// <summary>
    /// Animates the weapon shop button from 250 coins and the character shop button from 500 coins,
    /// and stops each animator below its threshold.
    /// </summary>
    void CheckGuide()
    {
        int jpy = GameManager.instance.JpyCoin;
        if (jpy >= 250)
        {
            animBtnShopWeapon.enabled = true;
            animBtnShopWeapon.SetTrigger("Switch");
        }
        else
        {
            animBtnShopWeapon.enabled = false;
        }
        if (jpy >= 500)
        {
            animBtnShopCharacter.enabled = true;
            animBtnShopCharacter.SetTrigger("Switch");
        }
        else
        {
            animBtnShopCharacter.enabled = false;
        }
    }
    void DataPanel()
    {
        levelTxt.text = "LEVEL:" + GameManager.instance.Level;
        jpyTxt.text = GameManager.instance.JpyCoin.ToString();
    }
    /// <summary>
    /// Sets the level slider max to the enemy count and fills the boss HP bar. isHeadShot starts
    /// true so the first CheckHeadShot only clears it and does not reset the streak.
    /// </summary>
    void GamePlayPanel()
    {
        sliderLevel.maxValue = enemyCount;
        sliderHpBoss.maxValue = GameManager.instance.HpBoss;
        sliderHpBoss.value = sliderHpBoss.maxValue;
        scoreTxt.text = score.ToString();
        isHeadShot = true;
    }
    public void DataMissionPanel(int index)
    {
        titleMission.text = GameManager.instance.GetMissionByIndex(index).title;
        dataMissionPanel.SetActive(true);
    }
    /// <summary>
    /// Shows the new-character notice with that character's animator for 3 seconds, playing effect
    /// clip 3.
    /// </summary>
    public IEnumerator NotifyPanel(int indexCharacter)
    {
        notifyPanel.SetActive(true);
        SoundManager.instance.ClipEff(3);
        Ninja newCharacter = CharacterManganer.instance.GetCharacterForShow(indexCharacter);
        animNotify.runtimeAnimatorController = newCharacter.animatorController;
        yield return new WaitForSeconds(3f);
        notifyPanel.SetActive(false);
    }
    /// <summary>
    /// selectPanID is set before SelecPan so the scroller's stored selection matches the pan it
    /// moves to.
    /// </summary>
    public void SnapScrolCharacter(int indexShop)
    {
        snapScrollingCharacter.selectPanID = indexShop;
        snapScrollingCharacter.SelecPan(indexShop);
    }
    public void SnapScrolWeapon(int indexShop)
    {
        snapScrollingWeapon.selectPanID = indexShop;
        snapScrollingWeapon.SelecPan(indexShop);
    }
    public void RewardCoinAfterWatchAds()
    {
        rewardCoinPanel.SetActive(true);
        SetCoin(30);
    }
    /// <summary>
    /// Reopens play after a continue. The level slider is shown again only while the boss has not
    /// been reached, and a living enemy is put back to its idle animation state.
    /// </summary>
    public void PlayerRevival()
    {
        gameOverPanel.SetActive(false);
        if (sliderLevel.value < sliderLevel.maxValue)
        {
            sliderLevel.gameObject.SetActive(true);
        }
        gamePlayPanel.SetActive(true);
        adsGameOverPanel.SetActive(false);
        if (enemyActive != null)
        {
            enemyActive.GetComponent<Animator>().Play("JusPeinIdle");
        }
        StartCoroutine(PlayerScript.instance.PlayerRevival());
    }
    public void ReSpinRewardBlackList()
    {
        rewardItemRandom.ReSpin();
    }
    /// <summary>
    /// Stores which reward to grant before requesting the rewarded video, so the ad manager knows
    /// the reward when the video finishes.
    /// </summary>
    public void RewardVideoAds(int indexReward)
    {
        ShowAdsMaganer.instance.indexReward = indexReward;
        ShowAdsMaganer.instance.ShowAdmobReward();
    }
    public void OnShowLeaderBoard()
    {
        GameManager.instance.leaderBoard.OnAddScoreToLeaderBoard();
    }
    /// <summary>
    /// Toggles the saved music flag between 0 (on) and 1 (muted), shows the matching icon, then has
    /// SoundManager apply it.
    /// </summary>
    public void SetMusic()
    {
        if (SoundManager.instance.MuteBG == 0)
        {
            SoundManager.instance.MuteBG = 1;
            musicBtn.sprite = musicIcon[1];
        }
        else
        {
            SoundManager.instance.MuteBG = 0;
            musicBtn.sprite = musicIcon[0];
        }
        SoundManager.instance.CheckSound();
    }
    public void SetSound()
    {
        if (SoundManager.instance.MuteSound == 0)
        {
            SoundManager.instance.MuteSound = 1;
            soundBtn.sprite = soundIcon[1];
        }
        else
        {
            SoundManager.instance.MuteSound = 0;
            soundBtn.sprite = soundIcon[0];
        }
        SoundManager.instance.CheckSound();
    }
    /// <summary>
    /// Uses the saved 0/1 flags directly as icon indexes, so each icon array needs two entries.
    /// </summary>
    void CheckSound()
    {
        musicBtn.sprite = musicIcon[SoundManager.instance.MuteBG];
        soundBtn.sprite = soundIcon[SoundManager.instance.MuteSound];
    }
    
    /// <summary>
    /// Generic show and hide helpers that take the target object as a parameter.
    /// </summary>
    public void SetActiveGameObj(GameObject obj)
    {
        obj.SetActive(true);
    }
    public void DeActiveGameObj(GameObject obj)
    {
        obj.SetActive(false);
    }
    /// <summary>
    /// Continue offer: element[4] is triggered, the countdown slider starts, then element[0..3]
    /// animators are stopped one per second. The No button appears after the second tick, about 2 s
    /// in.
    /// </summary>
    public IEnumerator AdsGameOverPanel()
    {
        adsGameOverPanel.SetActive(true);
        element[4].SetTrigger("Switch");
        StartCoroutine(SliderAdsPanel());
        int index = 0;
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 4; i++)
        {
            element[index].speed = 0;
            SoundManager.instance.ClipEff(1);
            if (index == 1)
            {
                noBtn.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
            index++;
        }
        // If the panel is still open after the countdown, the player took neither choice, so a
        // full-screen ad runs and then GameOver.
        if (adsGameOverPanel.activeSelf)
        {
            adsGameOverPanel.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            ShowAdsMaganer.instance.ShowFullAdMob();
            yield return new WaitForSeconds(0.5f);
            GameOver();
        }
    }
    /// <summary>
    /// Lowers the countdown slider by one unit per second of frame time until it reads exactly 0.
    /// </summary>
    IEnumerator SliderAdsPanel()
    {
        while (true)
        {
            sliderAdsPanel.value -= Time.deltaTime;
            if (sliderAdsPanel.value == 0)
            {
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// The first loss in a scene offers a continue, but only when a rewarded video is loaded. Any
    /// later loss, or a loss with no video, goes straight to GameOver.
    /// </summary>
    public void EndGame()
    {
        if (isSuggestWatchAds == false)
        {
            isSuggestWatchAds = true;
            if (ShowAdsMaganer.instance.isLoadVideoReward)
            {
                StartCoroutine(AdsGameOverPanel());
            }
            else
            {
                GameOver();
            }
        }
        else
        {
            GameOver();
        }
    }
    public void GameOver()
    {
        gameOverPanel.SetActive(true);
        sliderLevel.gameObject.SetActive(false);
        gamePlayPanel.SetActive(false);
        bestScoreTxt2.text = GameManager.instance.GetBestScore().ToString();
        levelTxt2.text = "LEVEL:" + GameManager.instance.Level;
        // Clears the saved score and streak so the next run starts from zero.
        Score = 0;
        CountHeadShot = 0;
        GameManager.instance.UpdateMission();
    }
    /// <summary>
    /// Counts at most one headshot until CheckHeadShot clears the flag. A count of 1 shows
    /// "HEADSHOT", and 3 shows "HEADSHOT x3".
    /// </summary>
    public void HeadShot()
    {
        if (isHeadShot == false)
        {
            isHeadShot = true;
            countHeadShot++;
            GameManager.instance.CountHeadShot++;
            SoundManager.instance.ClipEff(0);
            if (countHeadShot == 1)
            {
                headShotTxt.text = "HEADSHOT";
            }
            else
            {
                headShotTxt.text = "HEADSHOT x" + countHeadShot;
            }      
            headShotTxt.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Consumes the headshot flag: if a headshot was counted since the last call, the flag is
    /// cleared so the next one can count; otherwise the streak resets to 0.
    /// </summary>
    public void CheckHeadShot()
    {
        if (isHeadShot)
        {
            isHeadShot = false;
        }
        else
        {
            countHeadShot = 0;
        }
    }
    public void ReStartBtn()
    {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Needs a live bossActive, because its position is read for the coin burst.
    /// </summary>
    public IEnumerator PlayerWin()
    {
        shotBtn.enabled = false;
        CheckHeadShot();
        GameManager.instance.UpdateMission();
        Vector3 posBoss = bossActive.transform.position;
        for (int i = 0; i < 5; i++)
        {
            // Five coins fly from the boss with a random sideways push of 200 to 350 times the
            // negated boss x, plus 100 to 200 upward.
            Vector2 forceRandom = new Vector2(Random.Range(200, 350) * -posBoss.x, Random.Range(100, 200));
            Rigidbody2D coinRigi = Instantiate(coin, bossActive.transform.position, Quaternion.identity);
            coinRigi.AddForce(forceRandom);
        }
        // Saves the running score and streak so Start in the reloaded scene continues from them.
        Score = score;
        CountHeadShot = countHeadShot;
        groundActive[7].gameObject.layer = LayerMask.NameToLayer("Ground");
        groundActive[5].gameObject.layer = LayerMask.NameToLayer("Ground");
        groundActive[6].gameObject.layer = LayerMask.NameToLayer("Ground");
        // Raises the level and clears the enemy progress before the scene reloads 5 seconds later.
        GameManager.instance.Level++;
        GameManager.instance.DeleteKeyEnemy();
        StartCoroutine(PlayerScript.instance.PlayerWin());
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene(0);
    }
    public void ReLoadScene()
    {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Opens the game's store page in the platform's browser or store app.
    /// </summary>
    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.MelneZa.NinjaThrow");
    }
}
