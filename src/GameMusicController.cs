/*
 * Scene music player reached through the static Instance, which is set in Awake. Start plays the
 * normal track, and PlayBossMusic swaps in another clip. Each switch assigns the clip, then plays
 * it unless the MUSIC_MUTE preference equals 1, in which case it stops.
 */
using UnityEngine;

public class GameMusicController : MonoBehaviour
{
    public const string MUSIC_MUTE = "MUSIC_MUTE";

    public static GameMusicController Instance { get; private set; }

    public AudioClip normalMusic;
    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    void Start()
    {
        Play();
    }

    public void Play()
    {
        PlayMusic(normalMusic);
    }

    public void PlayBossMusic(AudioClip bossMusic)
    {
        PlayMusic(bossMusic);
    }

    private void PlayMusic(AudioClip music)
    {
        audioSource.clip = music;

        // PlayerPrefs.GetInt returns 0 for a missing key, so music plays until mute has been saved
        // as 1.
        if (PlayerPrefs.GetInt(MUSIC_MUTE) == 1)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.Play();
        }
    }
}
