/*
 * Persistent game data, character missions and the character shop are built on PlayerPrefs, which
 * every counter reads and writes directly. GameManager keeps one long-lived instance that seeds
 * default keys on first run, rolls enemy counts and boss HP per level, and turns mission progress
 * into unlocks by storing a key named after each character. ShopCharacter lays out one page of
 * characters, selects them, shows progress for locked ones and runs a paid random unlock.
 * InfoPanelScript shows the selected weapon's icon, effect and stats. A character counts as owned
 * once a key equal to its name exists, and a shop slot counts as seen once its
 * "Character:page/slot" key exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent counters and mission state, reached through the static instance. Each property reads
/// PlayerPrefs on every access, so a missing key reads as 0.
/// </summary>
public class GameManager : MonoBehaviour
{
	const string LEVEL = "Level", BEST_SCORE = "Best Score", ENEMY_COUNT = "Enemy Count", HP_BOSS = "HP Boss"
		, JPY_COIN = "JPY Coin", COUNT_WEAPON = "Count Weapon", COUNT_BULLET = "Count Bullet", COUNT_HEADSHOT = "Count HeadShot"
		, COUNT_JPY = "Count JPY", BL = "Black List";

	public int Level
	{
		get { return PlayerPrefs.GetInt (LEVEL); }
		set { PlayerPrefs.SetInt (LEVEL, value); }
	}

	public int EnemyCount
	{
		get{ return PlayerPrefs.GetInt (ENEMY_COUNT); }
		set{ PlayerPrefs.SetInt (ENEMY_COUNT, value); }
	}
	public int HpBoss
	{
		get{ return PlayerPrefs.GetInt (HP_BOSS); }
		set{ PlayerPrefs.SetInt (HP_BOSS, value); }
	}
	public int JpyCoin
	{
		get{ return PlayerPrefs.GetInt (JPY_COIN); }
		set{ PlayerPrefs.SetInt (JPY_COIN, value); }
	}
	public int CountBullet
	{
		get{ return PlayerPrefs.GetInt (COUNT_BULLET); }
		set{ PlayerPrefs.SetInt (COUNT_BULLET, value); }
	}
	public int CountHeadShot
	{
		get{ return PlayerPrefs.GetInt (COUNT_HEADSHOT); }
		set{ PlayerPrefs.SetInt (COUNT_HEADSHOT, value); }
	}
	public int CountJPY
	{
		get{ return PlayerPrefs.GetInt (COUNT_JPY); }
		set{ PlayerPrefs.SetInt (COUNT_JPY, value); }
	}
	public int BLackList
	{
		get{ return PlayerPrefs.GetInt (BL); }
		set{ PlayerPrefs.SetInt (BL, value); }
	}
	
	/// <summary>
	/// Set to the first GameManager that wakes. Later copies destroy their own object.
	/// </summary>
	public static GameManager instance;
	
	public LeaderBoard leaderBoard;

	[SerializeField]
	private WeaponManager
		weaponManager;
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		weaponManager = GetComponent<WeaponManager>();
		GameManagerSave();
	}
	
	void Start()
	{
		LoadMission();
	}

	//--------------------------------------------Data_GameManager----------------------------

	void GameManagerSave()
	{
		if(!PlayerPrefs.HasKey("GameManagerSave"))
		{
			PlayerPrefs.SetInt(LEVEL, 1);
			PlayerPrefs.SetInt(JPY_COIN, 0);
			PlayerPrefs.SetInt(COUNT_BULLET, 0);
			PlayerPrefs.SetInt(COUNT_HEADSHOT, 0);
			PlayerPrefs.SetInt(COUNT_JPY, 0);
			PlayerPrefs.SetInt("Score", 0);
			PlayerPrefs.SetInt("CountHeadShot", 0);
			PlayerPrefs.SetInt(BL, 0);
			PlayerPrefs.SetInt("GameManagerSave", 0);
		}
	}
	
	//--------------------------------------------Character_Mission----------------------------

	private List<Mission>
		missions = new List<Mission>();
	
	/// <summary>
	/// Entries are positional: entry i belongs to the character at GetCharacterForShow(i), and
	/// UpdateMission and ShopCharacter look it up by that index. The counters are copied as ints
	/// when the list is built, so the list has to be rebuilt to show later progress.
	/// </summary>
	void LoadMission()
	{
		// Value 0 against a target of 0 passes the ">=" test in UpdateMission, so slots 0 and 2
		// always count as complete.
		missions.Add (new Mission(string.Empty, 0, 0));
		missions.Add (new Mission("UNLOCK 3 SHURIKEN", weaponManager.CountWeapon, 3));
		missions.Add (new Mission(string.Empty, 0, 0));
		missions.Add (new Mission("THROW 100 HEADSHOT", CountHeadShot, 100));
		missions.Add (new Mission("REACH LEVEL 25", Level, 25));
		missions.Add (new Mission("THROW 500 HEADSHOT", CountHeadShot, 500));
		missions.Add (new Mission("REACH LEVEL 50", Level, 50));
		missions.Add (new Mission("REACH LEVEL 100", Level, 100));
		missions.Add (new Mission("THROW 2500 HEADSHOT", CountHeadShot, 2500));
		missions.Add (new Mission("REACH LEVEL 500", Level, 500));
		missions.Add (new Mission("COLLECT 10000 COIN", CountJPY, 10000));
		missions.Add (new Mission("COLLECT 5000 COIN", CountJPY, 5000));
		missions.Add (new Mission("REACH LEVEL 150", Level, 150));
		missions.Add (new Mission("COLLECT 20000 COIN", CountJPY, 20000));
		missions.Add (new Mission("THROW 25000 SHURIKEN", CountBullet, 25000));
		missions.Add (new Mission("THROW 5000 SHURIKEN", CountBullet, 5000));
		missions.Add (new Mission("THROW 100000 SHURIKEN", CountBullet, 100000));
		missions.Add (new Mission("UNLOCK 10 SHURIKEN", weaponManager.CountWeapon, 10));
		missions.Add (new Mission("DEFEAT NINJA TO UNLOCK", 1, 10));
	}
	
	/// <summary>
	/// Rebuilds the list to pick up current counters. Each complete mission unlocks its character
	/// by storing the name as a key. The HasKey check makes the notification fire only the first
	/// time.
	/// </summary>
	public void UpdateMission()
	{
		missions.Clear();
		LoadMission();
		int index = 0;
		foreach (Mission mission in missions)
		{
			if(mission.value >= mission.maxValue)
			{
				string name = CharacterManganer.instance.GetCharacterForShow(index).nameCharacter;
				if(!PlayerPrefs.HasKey(name))
				{
					PlayerPrefs.SetString(name, name);
					StartCoroutine(GamePlayController.instance.NotifyPanel(index));
				}
			}
			index++;
		}
	}
	//-----------------------------------Quantity_Enemy---------------------

	public int GetEnemyCount()
	{
		if(!PlayerPrefs.HasKey(ENEMY_COUNT))
		{
			if(Level < 7)
			{
				if (Level < 3)
				{
					EnemyCount = UnityEngine.Random.Range(3, 5);
				}
				else
				{
					EnemyCount = UnityEngine.Random.Range(4, 6);
				}
			}
			else if(Level < 15)
			{
				EnemyCount = UnityEngine.Random.Range(5, 9);
			}
			else if(Level < 30)
			{
				EnemyCount = UnityEngine.Random.Range(7, 10);
			}
			else
			{
				EnemyCount = UnityEngine.Random.Range(9, 14);
			}
			
			// Level rounded down to a multiple of ten, such as 37 giving 30.
			int leveltmp = Level / 10;
			leveltmp *= 10;
			int enemy;
			// Counts of 11 or more occur only in the top band (level 30+). There, HP grows by 10
			// per full ten levels plus 2 per remaining level: level 37 gives 15 + 30 + 14 = 59.
			// Otherwise HP is 15 + Level, so level 5 gives 20.
			if (EnemyCount < 11)
			{
				enemy = Level;
				leveltmp = 0;
			}
			else
			{
				enemy = Level % 10;
				enemy *= 2;
			}
			
			HpBoss = 15 + leveltmp + enemy;
		}
		return EnemyCount;
	}
	
	/// <summary>
	/// Forces the next GetEnemyCount call to roll again.
	/// </summary>
	public void DeleteKeyEnemy()
	{
		PlayerPrefs.DeleteKey(ENEMY_COUNT);
	}

	//--------------------------------Score--------------------

	public int GetBestScore()
	{
		return PlayerPrefs.GetInt(BEST_SCORE);
	}

	public void SetBestScore(int score)
	{
		PlayerPrefs.SetInt(BEST_SCORE, score);
	}
	
	//---------------------------------------------------------------------------------------

	public Mission GetMissionByIndex(int index)
	{
		return missions[index];
	}

	//--------------------------------Handle_Share_FB--------------------

	private bool
		isShowShareFB = false;
	/// <summary>
	/// Shows the suggestion panel at most once per run, because the flag is not saved. It needs
	/// level 5 or higher and character 21 still not owned.
	/// </summary>
	public void SuggestShareFB(GameObject panelSuggest)
	{
		if (!isShowShareFB && Level > 4)
		{
			string name = CharacterManganer.instance.GetCharacterForShow(21).nameCharacter;
			if(!PlayerPrefs.HasKey(name))
			{
				isShowShareFB = true;
				panelSuggest.gameObject.SetActive(true);
			}
		}
	}
}
/// <summary>
/// Weapon info popup. Active shows it and fills it from WeaponManager's current weapon.
/// </summary>
public class InfoPanelScript : MonoBehaviour
{
	public Image
		icon;

	public Text
		damageTxt,
		bulletTxt;

	private void LoadData()
	{
		icon.sprite = WeaponManager.instance.GetIconByIndex(WeaponManager.instance.IndexWeapon);
		if (icon.transform.childCount > 0)
		{
			// Removes the effect left by an earlier opening so the effects do not pile up under
			// the icon.
			Destroy(icon.transform.GetChild(0).gameObject);
		}
		GameObject effect = WeaponManager.instance.GetEffect(WeaponManager.instance.IndexWeapon);
		if (effect != null)
		{
			Instantiate(effect, icon.transform, false);
		}
		Shuriken shuriken = WeaponManager.instance.GetDataWeapon();
		damageTxt.text = "Damage: " + shuriken.damage;
		bulletTxt.text = "Bullet: " + shuriken.bullet;
	}

	public void DeActive()
	{
		gameObject.SetActive(false);
	}

	public void Active()
	{
		gameObject.SetActive(true);
		LoadData();
	}
}
/// <summary>
/// One shop page covering the 1-based range fromIndex up to toIndex, with toIndex excluded.
/// Character indices are one less. Each item's children are used by position: 0 holds the name
/// text, 1 the animator, 2 the lock/progress slider and 3 the "new" marker.
/// </summary>
public class ShopCharacter : MonoBehaviour
{
	public GameObject
		itemCharacter;
	
	[SerializeField]
	private GameObject
		panelIndexCharacter;

	[Range(1, 30)]
	public int 
		fromIndex,
		toIndex;

	public int
		coinLimit;
	
	private int
		indexShop;

	private Button shopBtn;

	[SerializeField]
	private List<GameObject>
		panelItems = new List<GameObject>();
	
	void Start()
	{
		// Page number used in the seen-slot keys. For example, fromIndex 10 gives page 1 and
		// fromIndex 1 gives page 0.
		indexShop = fromIndex / 9;
		ShowCharacter();
		panelIndexCharacter = GamePlayController.instance.panelIndexCharacter;
		shopBtn = GamePlayController.instance.shopCharacterBtn;
		shopBtn.onClick.AddListener(() =>
		{
			UpdateData();
		}
		);
		StartCoroutine(PanelIndexCharacterBefore());
		CheckGuide();
	}

	public Button randomBtnRD;
	public Animator animBtnRD;
	/// <summary>
	/// Hides the random-unlock button once every character on the page is owned. Otherwise the
	/// button and its animation are enabled only while coins reach coinLimit.
	/// </summary>
	private void CheckGuide()
	{
		if (randomBtnRD != null)
		{
			int numberIndexUnlocked = CountCharacterUnlockedInShop();
			if (numberIndexUnlocked >= toIndex - fromIndex)
			{
				randomBtnRD.gameObject.SetActive(false);
			}
			else
			{
				randomBtnRD.gameObject.SetActive(true);
				if (GameManager.instance.JpyCoin >= coinLimit)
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
	}

	/// <summary>
	/// Checks character indices fromIndex-1 through toIndex-2, the same toIndex-fromIndex
	/// characters that ShowCharacter lists.
	/// </summary>
	private int CountCharacterUnlockedInShop()
	{
		int countCharacterUnlock = 0;
		for (int i = fromIndex - 1; i < toIndex -1; i++)
		{
			Ninja ninja = CharacterManganer.instance.GetCharacterForShow(i);
			string name = ninja.nameCharacter;
			if (PlayerPrefs.HasKey(name))
			{
				countCharacterUnlock++;
			}
		}
		return countCharacterUnlock;
	}

	/// <summary>
	/// Builds the items once, in slot order, so panelItems[slot] matches character
	/// fromIndex-1+slot.
	/// </summary>
	private void ShowCharacter()
	{
		int index = fromIndex;
		int indexInfo = 0;
		while (index < toIndex)
		{
			Ninja ninja = CharacterManganer.instance.GetCharacterForShow(index - 1);
			
			GameObject item = Instantiate(itemCharacter, transform, false);
			
			Text nameCharacter = item.transform.GetChild(0).GetComponent<Text>();
			nameCharacter.text = ninja.nameCharacter;
			Animator anim = item.transform.GetChild(1).GetComponent<Animator>();
			anim.runtimeAnimatorController = ninja.animatorController;
			// These copies are declared inside the loop, so each listener keeps its own slot. The
			// loop counters keep changing after the listener is added.
			int indextmp = index - 1;
			int indexInfotmp = indexInfo;
			panelItems.Add(item);
			
			string nametmp = ninja.nameCharacter;
			if (PlayerPrefs.HasKey(nametmp))
			{
				item.GetComponent<Button>().onClick.AddListener(() =>
				{
					SetCharacterForUse(indextmp, indexInfotmp);
				}
				);
				string infotmp = "Character:" + (indexShop) + "/" + indexInfotmp;
				// Owned characters whose slot has never been selected show the "new" marker.
				if (!PlayerPrefs.HasKey(infotmp))
				{
					Debug.Log(infotmp + " new character");
					if (item.transform.childCount > 3)
					{
						item.transform.GetChild(3).gameObject.SetActive(true);
					}
				}
			}
			else
			{
				// Only characters 1 to 17 get a progress bar and a mission button. Other locked
				// items show the lock child with no click action.
				if (indextmp > 0 && indextmp < 18)
				{
					Mission mission = GameManager.instance.GetMissionByIndex(indextmp);
					
					Slider slider = item.transform.GetChild(2).GetComponent<Slider>();
					slider.maxValue = mission.maxValue;
					slider.value = mission.value;
					
					Text valueTxt = slider.transform.GetChild(2).GetComponent<Text>();
					valueTxt.text = mission.value + "/" + mission.maxValue;
					
					item.GetComponent<Button>().onClick.AddListener(() =>
					{
						LoadDataMission(indextmp);
					});
				}
				item.transform.GetChild(2).gameObject.SetActive(true);
			}
			index++;
			indexInfo++;
		}
	}
	
	/// <summary>
	/// Runs whenever the shop button is pressed. It clears all listeners before adding new ones, so
	/// clicks do not pile up, then refreshes locks, progress and markers from the current
	/// PlayerPrefs.
	/// </summary>
	public void UpdateData()
	{
		int indexCharacterBefore = PlayerPrefs.GetInt("indexCharacter");
		int indexPanel = PlayerPrefs.GetInt("panelIndexCharacter");
		int indextmp = fromIndex - 1;
		int indexInfo = 0;
		foreach (GameObject item in panelItems)
		{
			Ninja ninja = CharacterManganer.instance.GetCharacterForShow(indextmp);
			string nametmp = ninja.nameCharacter;

			Button button = item.GetComponent<Button>();
			button.onClick.RemoveAllListeners();
			int indexCharactmp = indextmp;
			int indexOfShop = indexInfo;
			if (PlayerPrefs.HasKey(nametmp))
			{
				button.onClick.AddListener(() =>
				{
					SetCharacterForUse(indexCharactmp, indexOfShop);
				}
				);
				string infotmp = "Character:" + indexShop + "/" + indexInfo;
				if (!PlayerPrefs.HasKey(infotmp))
				{
					Debug.Log(infotmp + " new character");
					// A character unlocked since the list was built drops its lock and progress.
					item.transform.GetChild(2).gameObject.SetActive(false);
					if (item.transform.childCount > 3)
					{
						item.transform.GetChild(3).gameObject.SetActive(true);
					}
				}
				else
				{
					if (item.transform.childCount > 3)
					{
						item.transform.GetChild(3).gameObject.SetActive(false);
					}
					// Builds the key of the last selected slot from the saved character and slot.
					// If it matches this item, the scroll view snaps to this page.
					string infotmpSecond = "Character:" + (indexCharacterBefore / 9) + "/" + (indexPanel);
					Debug.Log(infotmpSecond);
					if (infotmpSecond == infotmp)
					{
						GamePlayController.instance.SnapScrolCharacter(indexShop);
					}
				}
			}
			else
			{
				if (indexCharactmp > 0 && indexCharactmp < 18)
				{
					Mission mission = GameManager.instance.GetMissionByIndex(indexCharactmp);
					
					Slider slider = item.transform.GetChild(2).GetComponent<Slider>();
					slider.maxValue = mission.maxValue;
					slider.value = mission.value;
					
					Text valueTxt = slider.transform.GetChild(2).GetComponent<Text>();
					valueTxt.text = mission.value + "/" + mission.maxValue;
					
					button.onClick.AddListener(() =>
					{
						LoadDataMission(indexCharactmp);
					});
				}
				item.transform.GetChild(2).gameObject.SetActive(true);
			}
			indextmp++;
			indexInfo++;
		}
		CheckGuide();
	}

	/// <summary>
	/// Saves the choice, plays the demo, moves the selection marker onto the item and marks the
	/// slot as seen. It also stores the name key if missing, which makes the character owned, then
	/// saves PlayerPrefs to disk.
	/// </summary>
	public void SetCharacterForUse(int indexCharacter, int indexInfo)
	{
		CharacterManganer.instance.SetIndexCharacterForUse(indexCharacter);
		PlayerPrefs.SetInt("indexCharacter", indexCharacter);
		StartCoroutine(PlayerScript.instance.PlayerDemo());

		if (panelItems[indexInfo].transform.childCount > 3)
		{
			panelItems[indexInfo].transform.GetChild(3).gameObject.SetActive(false);
		}
		PanelIndexCharacter(panelItems[indexInfo].transform);

		PlayerPrefs.SetInt("panelIndexCharacter", indexInfo);

		string info = "Character:" + indexShop + "/" + indexInfo;
		Debug.Log(info);
		if (!PlayerPrefs.HasKey(info))
		{
			PlayerPrefs.SetString(info, info);
		}

		string name = CharacterManganer.instance.GetCharacterForShow(indexCharacter).nameCharacter;
		if (!PlayerPrefs.HasKey(name))
		{
			PlayerPrefs.SetInt(name, 0);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The marker becomes the item's first child, so the item's other children draw on top of it.
	/// </summary>
	void PanelIndexCharacter(Transform parent)
	{
		panelIndexCharacter.transform.SetParent(parent);
		panelIndexCharacter.transform.SetAsFirstSibling();
		panelIndexCharacter.transform.localPosition = Vector2.zero;
		panelIndexCharacter.transform.localScale = parent.localScale;
	}
	
	/// <summary>
	/// Restores the marker and scroll position at start, but only on the page that holds the saved
	/// character. The wait lets the current frame finish before items are moved.
	/// </summary>
	IEnumerator PanelIndexCharacterBefore()
	{
		int indexCharacter = PlayerPrefs.GetInt("indexCharacter");
		if (indexCharacter >= fromIndex - 1 && indexCharacter < toIndex - 1)
		{
			int indexInfo = PlayerPrefs.GetInt("panelIndexCharacter");
			yield return new WaitForEndOfFrame();
			PanelIndexCharacter(panelItems[indexInfo].transform);
			
			GamePlayController.instance.SnapScrolCharacter(indexShop);
		}
	}

	public void LoadDataMission(int indexInfo)
	{
		GamePlayController.instance.DataMissionPanel(indexInfo);
	}

	public void RandomUnlock()
	{
		// Starting flash delay of 0.01 seconds.
		StartCoroutine(RandomUnlockIndex(1f / 100));
	}

	/// <summary>
	/// Coins are taken and the button is hidden before anything else, so the draw cannot be started
	/// twice during the animation.
	/// </summary>
	IEnumerator RandomUnlockIndex(float timeSpace)
	{
		GamePlayController.instance.SetCoin(-coinLimit);
		randomBtnRD.gameObject.SetActive(false);

		int indexDemo = 0;
		// This loop ends only when it draws a slot with no "Character:" key whose character is not
		// owned. That slot becomes the final pick.
		while (true)
		{
			indexDemo = UnityEngine.Random.Range (0, panelItems.Count);
			string key = "Character:" + indexShop + "/" + indexDemo;
			if (!PlayerPrefs.HasKey(key) && !PlayerPrefs.HasKey(CharacterManganer.instance.GetCharacterForShow(fromIndex - 1 + indexDemo).nameCharacter))
			{
				break;
			}
		}

		yield return null;
		int index = 0, indexJust = -1;
		int countUnlocked = CountCharacterUnlockedInShop();
		// Fifteen flashes that avoid repeating the last slot. Already seen or owned slots are
		// skipped without delay but still use up a step. The delay starts at 0.01 s and grows by a
		// frame's time each flash, so the flicker slows down.
		for (int i = 0; i < 15; i++)
		{
			while (true)
			{
				index = UnityEngine.Random.Range(0, panelItems.Count);
				if (index != indexJust)
				{
					break;
				}
				else
				{
					// When at most one character on the page is still locked, repeats are allowed,
					// because there may be no other slot left to flash.
					if (countUnlocked >= toIndex - fromIndex - 1)
					{
						break;
					}
				}
			}

			SoundManager.instance.ClipEff(1);
			string info = "Character:" + indexShop + "/" + index;
			if (PlayerPrefs.HasKey(info) || PlayerPrefs.HasKey(CharacterManganer.instance.GetCharacterForShow(fromIndex - 1 + index).nameCharacter))
			{
				continue;
			}
			
			PanelIndexCharacter(panelItems[index].transform);
			
			panelItems[index].transform.GetChild(3).gameObject.SetActive(false);
			yield return new WaitForSeconds(timeSpace);
			
			panelItems[index].transform.GetChild(3).gameObject.SetActive(true);
			timeSpace += Time.deltaTime;
			indexJust = index;
		}
		
		yield return null;
		// If the last flash landed on a different slot, a final sound plays as the marker jumps to
		// the picked slot.
		if(index != indexDemo)
		{
			SoundManager.instance.ClipEff(1);
		}

		index = indexDemo;
		PanelIndexCharacter(panelItems[index].transform);
		
		panelItems[index].transform.GetChild(3).gameObject.SetActive(false);
		
		Animator animPanelIndex = panelIndexCharacter.GetComponent<Animator>();
		animPanelIndex.SetTrigger("Switch");
		
		// SetCharacterForUse stores the name key, which unlocks the picked character. The listener
		// is replaced so that clicking the item now selects it instead of opening its mission.
		int indexCharacter = fromIndex - 1 + index;
		SetCharacterForUse(indexCharacter, index);
		panelItems[index].GetComponent<Button>().onClick.RemoveAllListeners();
		panelItems[index].GetComponent<Button>().onClick.AddListener(() =>
		{
			SetCharacterForUse(indexCharacter, index);
		});
		yield return new WaitForSeconds(1f);
		// Every page's button follows the coins that this draw took, not only this page's.
		foreach (ShopCharacter shop in transform.parent.GetComponentsInChildren<ShopCharacter>())
		{
			shop.CheckGuide();
		}
		// The marker animation goes back to Idle three seconds after the Switch trigger.
		yield return new WaitForSeconds(2f);
		animPanelIndex.SetTrigger("Idle");
	}

	/// <summary>
	/// Passes the request to GamePlayController unchanged.
	/// </summary>
	public void RewardVideoAds(int index)
	{
		GamePlayController.instance.RewardVideoAds(index);
	}
}
