/*
 * Keeps the roster of playable characters, pairing each animator controller loaded from Resources
 * with a display name, and tracks which one the player has selected. Awake builds the roster and
 * seeds first-run PlayerPrefs, then Start reads the saved selection, so the selection is only
 * current after Start. GetCharacterForShow and SelecCharacter both index into the same ninjas
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterManganer : MonoBehaviour
{
    public static CharacterManganer instance;
    /// <summary>
    /// Filled in LoadCharacter; its length, not the names list, sets the roster size.
    /// </summary>
    [SerializeField] RuntimeAnimatorController[] runtimeAnimatorControllers;
    [SerializeField] int indexCharacter = 0;
    
    [SerializeField] List<string> names = new List<string>();
    [SerializeField] List<Ninja> ninjas = new List<Ninja>();
    
    public int IndexCharacter
    {
        get
        {
            return indexCharacter;
        }
        set
        {
            indexCharacter = value;
        }
    }
    public int TotalCharacter
    {
        get 
        {
            return runtimeAnimatorControllers.Length;
        }

    }
    public int CountCharacter 
    {
        get 
        {
            int countCharacter = 0;
            for (int i = 0 ; i < ninjas.Count; i++) 
            {
                // A character counts when a PlayerPrefs key with its name exists.
                string nameCharacter = GetCharacterForShow(i).nameCharacter;
                if (PlayerPrefs.HasKey(nameCharacter)) 
                {
                    countCharacter++;
                }
            }
            Debug.Log(countCharacter);
            return countCharacter;
        }
    }
    
    private void Awake()
    {
        if (instance == null) 
        {
            instance = this;
        }
        LoadCharacter();
        // Runs after LoadCharacter. On first launch it seeds selected index 2 and a "Choji" key,
        // so that character counts in CountCharacter.
        CharacterManagerSave();
    }

    private void Start() 
    {
        // Reads the selection saved under "indexCharacter"; on first launch Awake has already
        // written 2, which is "Choji" in the names list.
        indexCharacter = PlayerPrefs.GetInt("indexCharacter");
    }

    private void CharacterManagerSave()
    {
        if (!PlayerPrefs.HasKey("CharacterManagerSave")) 
        {
            PlayerPrefs.SetInt("indexCharacter", 2); 
            PlayerPrefs.SetInt("panelIndexCharacter", 2);   
            PlayerPrefs.SetInt("Choji", 0);
            PlayerPrefs.SetString("Character:0/2", "Character:0/2");
            PlayerPrefs.SetInt("CharacterManagerSave", 0);
        }
    }

    private void LoadCharacter() 
    {
        // Names are paired with controllers by position, so the load order must match the names
        // order below, and each loaded controller needs a name at the same index.
        runtimeAnimatorControllers = Resources.LoadAll<RuntimeAnimatorController>("CharacterController");
        names.Add("Anbu Female");
        names.Add("Anbu Male");
        names.Add("Choji");
        names.Add("Garaa");
        names.Add("Haku");
        names.Add("Hinata");
        names.Add("Ino");
        names.Add("Iruka");
        names.Add("Itachi");
        names.Add("Jiraiya");
        names.Add("Kakashi");
        names.Add("Kankuro");
        names.Add("Kiba");
        names.Add("Kisame");
        names.Add("Might Guy");
        names.Add("Naruto");
        names.Add("Neji");
        names.Add("Orochimaru");
        names.Add("Rock Lee");
        names.Add("Sakura");
        names.Add("Hokage III (Sarutobi)");
        names.Add("Sasuke");
        names.Add("Shikamaru");
        names.Add("Temari");
        names.Add("Tenten");
        names.Add("Tsunade");
        names.Add("Zazuba");
        int i = 0;
        foreach (var item in runtimeAnimatorControllers)
        {
             ninjas.Add(new Ninja(names[i], item, true));
             i++;
        }

    }

    public Ninja GetCharacterForShow(int index)
    {
        // No bounds check: index must be below the number of loaded controllers.
        return ninjas[index];
    }

    public int SetIndexCharacterForUse(int index)
    {
        // Changes only the field; this method writes nothing to PlayerPrefs.
        indexCharacter = index;
        return indexCharacter;
    }
    public Ninja SelecCharacter()
    {
         // BlackListScript uses this to keep the player's own character out of the boss list.
         return ninjas[indexCharacter];
    }
    
    
}
