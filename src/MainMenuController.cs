/*
 * Main menu. Awake clears the static startGame flag and sets the mute toggle from PlayerPrefs.
 * Play fades the main canvas out, waits waitToChangeScene and then fades to the HomeLand scene.
 * Toggling mute stores the choice and pauses or resumes this object's AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController:MonoBehaviour
{
    public Canvas canvasMainUI;

    public float waitToChangeScene = 4f;
    public float fadeSceneTime = 1f;

    public Toggle muteMusic;

    public GameObject playGamesManager;

    public static bool startGame;

    private void Awake()
    {
        startGame = false;
        // GetInt returns 0 for a missing key, so the toggle starts off until mute is first chosen.
        muteMusic.isOn = PlayerPrefs.GetInt(GameMusicController.MUSIC_MUTE) == 1;
    }

    public void Play_Click()
    {
        StartCoroutine(StartChangeScene());
        startGame = true; 
    }

    IEnumerator StartChangeScene()
    {
        CanvasGroup canvasGroup = canvasMainUI.GetComponent<CanvasGroup>();
        // Turning off interaction keeps the menu from taking clicks while it fades.
        canvasGroup.interactable = false;

        // Loop over 1 second backwards
        do
        {
            // Set alpha
            canvasGroup.alpha -= Time.deltaTime;

            // Wait for a frame
            yield return null;
        } while (canvasGroup.alpha > 0);

        // The wait starts only after alpha reaches zero, so the scene change begins about one
        // second plus waitToChangeScene after the click.
        yield return new WaitForSeconds(waitToChangeScene);
        Initiate.Fade("HomeLand", Color.black, fadeSceneTime);

    }

    public void MuteMusic_OnToggleChange(bool value)
    {
        PlayerPrefs.SetInt(GameMusicController.MUSIC_MUTE, value ? 1 : 0);
        // Save writes the preference at once, so it survives even if the app closes before a
        // normal save.
        PlayerPrefs.Save();
        if (value)
        {
            gameObject.GetComponent<AudioSource>().Pause();
        }
        else
        {
            gameObject.GetComponent<AudioSource>().UnPause();
        }
    }
}
