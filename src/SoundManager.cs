/*
 * Plays game audio through two AudioSource components on one persistent object: index 0 carries
 * background music, and index 1 carries every shuriken and effect clip. The mute choices are saved
 * in PlayerPrefs as 0 (audible) or 1 (muted), and CheckSound copies them onto the sources. Awake
 * makes the first instance shared and lets it survive scene loads, so later copies destroy
 * themselves.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioClip[] clipsShuriken;
    public AudioClip[] clipsEff;
    [SerializeField] private AudioSource[] audioSource;
    /// <summary>
    /// A missing key reads as 0, so music starts unmuted on first launch.
    /// </summary>
    public int MuteBG
    {
        get { return PlayerPrefs.GetInt("MuteBG"); }
        set { PlayerPrefs.SetInt("MuteBG", value); }
    }
    public int MuteSound
    {
        get { return PlayerPrefs.GetInt("MuteSound"); }
        set { PlayerPrefs.SetInt("MuteSound", value); }
    }
    void Awake()
    {
        MakeSingleInstance();
        // Both sources are collected in Awake so CheckSound in Start can address them by index.
        audioSource = GetComponents<AudioSource>();
    }

    void Start()
    {
        CheckSound();
    }

    void MakeSingleInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate from a reloaded scene removes itself, keeping the first object's audio
            // playing.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Shuriken and effect clips share source 1, so the sound mute silences both.
    /// </summary>
    public void ClipSuriken(int indexSound)
    {
        audioSource[1].PlayOneShot(clipsShuriken[indexSound]);
    }
    public void ClipEff(int indexSound)
    {
        audioSource[1].PlayOneShot(clipsEff[indexSound]);
    }
    public void CheckSound()
    {
        if (MuteBG == 0)
        {
            audioSource[0].mute = false;
        }
        else
        {
            audioSource[0].mute = true;
        }
        if (MuteSound == 0)
        {
            audioSource[1].mute = false;
        }
        else
        {
            audioSource[1].mute = true;
        }
    }
}
