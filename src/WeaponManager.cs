/*
 * Loads every weapon prefab and icon from Resources at Awake and builds index-aligned lists from
 * them: weapon objects, their first-child effects, and Shuriken data records. The selected weapon
 * index is read from PlayerPrefs in Start. GetWeapon and GetDataWeapon then resolve it against
 * these lists. GamePlayController reads GetDataWeapon for boss damage, and CountWeapon treats a
 * weapon as owned when its name exists as a PlayerPrefs key.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager instance;

    public GameObject[] colEffs;
    [SerializeField] private GameObject[] weapons;
    [SerializeField] private Sprite[] iconWeapons;
    [SerializeField] private List<GameObject> effects = new List<GameObject>();
    [SerializeField] private List<Shuriken> shurikens = new List<Shuriken>();

    /// <summary>
    /// Selected weapon index into weapons and shurikens; SetWeapon changes it in memory only.
    /// </summary>
    int indexWeapon;
    public int IndexWeapon
    {
        get { return indexWeapon; }
        set { indexWeapon = value; }
    }
    public int TotalWeapon
    {
        get { return weapons.Length; }
    }
    /// <summary>
    /// Counts the weapons whose nameShuriken exists as a PlayerPrefs key, and logs the count each
    /// time it is read.
    /// </summary>
    public int CountWeapon
    {
        get
        {
            int countWeapon = 0;
            for (int i = 0; i < shurikens.Count; i++)
            {
                string nameShuriken = GetDataWeaponByIndex(i).nameShuriken;
                if (PlayerPrefs.HasKey(nameShuriken))
                {
                    countWeapon++;
                }
            }
            Debug.Log(countWeapon);
            return countWeapon;
        }
    }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // The order of these loads sets every index used by the getters below.
        weapons = Resources.LoadAll<GameObject>("WeaponPrefabs");
        iconWeapons = Resources.LoadAll<Sprite>("Weapon");
        // Default keys are seeded before anything reads them.
        WeaponManagerSave();
        LoadDataShuriken();
    }
    private void Start()
    {
        // Effects are built in Start while shurikens are built in Awake, so GetEffect is only
        // usable after this object's Start.
        LoadEffect();
        indexWeapon = PlayerPrefs.GetInt("indexWeapon");
    }
    private void WeaponManagerSave()
    {
        // Seeds a fixed set of default keys once, guarded by the "WeaponManagerSave" marker so
        // later launches keep saved choices.
        if (!PlayerPrefs.HasKey("WeaponManagerSave"))
        {
            PlayerPrefs.SetInt("indexWeapon", 0);
            PlayerPrefs.SetInt("panelIndexWepon", 0);
            PlayerPrefs.SetInt("011", 0);
            PlayerPrefs.SetString("Weapon:0/0", "Weapon:0/0");
            PlayerPrefs.SetInt("WeaponManagerSave", 0);
        }
    }
    void LoadEffect()
    {
        // Adds one entry per weapon, either its first child or null, so effects stays
        // index-aligned with weapons.
        foreach (GameObject weapon in weapons)
        {
            if (weapon.transform.childCount > 0)
            {
                effects.Add(weapon.transform.GetChild(0).gameObject);
            }
            else
            {
                effects.Add(null);
            }
        }
    }
    void LoadDataShuriken()
    {
        int index = 0;
        foreach (GameObject weapon in weapons)
        {
            // The first 22 prefabs are read as ShurikenScript. Later ones are read as
            // BigShurikenScript and flagged true in their Shuriken record.
            if (index < 22)
            {
                ShurikenScript shu = weapon.GetComponent<ShurikenScript>();
                shurikens.Add(new Shuriken(weapon.name, shu.distanceArrow, shu.damage, shu.bullet, shu.howToThrow, shu.velocity, shu.speedScroll, shu.indexSound, false));
            }
            else
            {
                BigShurikenScript bigshu = weapon.GetComponent<BigShurikenScript>();
                shurikens.Add(new Shuriken(weapon.name, bigshu.distanceArrow, bigshu.damage, bigshu.bullet, bigshu.howToThrow, bigshu.velocity, bigshu.speedScroll, bigshu.indexSound, true));
            }
            index++;
        }
    }
    public GameObject GetEffect(int index)
    {
        return effects[index];
    }
    public Sprite GetIconByIndex(int index)
    {
        return iconWeapons[index];
    }
    public GameObject LoadWeapon(int index)
    {
        return weapons[index];
    }
    /// <summary>
    /// Returns the index it was given after storing it; it does not write to PlayerPrefs.
    /// </summary>
    public int SetWeapon(int index)
    {
        indexWeapon = index;
        return indexWeapon;
    }
    public GameObject GetWeapon()
    {
        return weapons[indexWeapon];
    }
    public Shuriken GetDataWeapon()
    {
        return shurikens[indexWeapon];
    }
    public Shuriken GetDataWeaponByIndex(int index)
    {
        return shurikens[index];
    }
}
