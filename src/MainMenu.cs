/*
 * Drives the title screen. On first launch it shows a language picker and sets English, then
 * restores volume and time scale and enables Continue only when the saved story stage is above 1.
 * Update hides the logos after 15.75 seconds or on any key, and closes options with Escape. Once
 * StartNewGame or Continue sets volumeDown, Update fades the audio listener to zero, then loads
 * the main scene asynchronously while filling the load bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HotTotem.EpicPrefs;
using RFLibrary.SerializationTools;
using RFLibrary.UI;
using Rewired;
using BridaVo;

public class MainMenu : MonoBehaviour
{
    public GameObject[] Deactivate;
    public GameObject ActivateLoad;
    public Button ContinueButton;
    private bool volumeDown = false;

    private float logosOff = 0f;
    public bool logos = true;
    public GameObject LogoObj;

    public GameObject[] Pages;

    public Image loadbar;

    public GameObject optionsObject;
    public GameObject[] bgObject;
    public GameObject pauseMenuCanvas;

    public GameObject languageObj;
    public GameObject mainObj;

    void Start()
    {
        // A zero flag means the language picker has not been shown yet; setting it to 1 limits the
        // picker to the first launch.
        if (EpicPrefs.GetInt("LanguageStart") == 0)
        {
            languageObj.SetActive(true);
            mainObj.SetActive(false);

            BridaVo.Manager.SetCurrentLanguage(SupportedLanguages.English);
            EpicPrefs.SetInt("LanguageStart", 1);
        }
        else
        {
            languageObj.SetActive(false);
            mainObj.SetActive(true);
        }

        // Volume is restored because the fade in Update leaves it at zero, and time scale is set
        // back to normal speed.
        AudioListener.volume = 1;
        Time.timeScale = 1f;

        Debug.Log("STORY INT: " + SPrefs.GetInt("Story"));

        if (SPrefs.GetInt("Story") > 1)
        {
            ContinueButton.interactable = true;
        }
        else
        {
            ContinueButton.interactable = false;
        }

        StartCoroutine(PauseMenuDelayEnable());
    }

    /// <summary>
    /// Turns on the pause menu canvas after a short wait, not in the same frame as Start.
    /// </summary>
    public IEnumerator PauseMenuDelayEnable()
    {
        yield return new WaitForSeconds(0.01f);
        pauseMenuCanvas.SetActive(true);
    }

    public void OpenLink(string link)
    {
        Application.OpenURL(link);
    }
    public void OpenPool()
    {
        Application.OpenURL("https://poll.example/survey");
    }

    public IEnumerator LoadNewSceneAsync(string SceneName)
    {

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);

        // Copies load progress, from 0 to 1, into the bar every frame until loading is done.
        while (!asyncLoad.isDone)
        {
            loadbar.fillAmount = asyncLoad.progress;
            yield return null;
        }

    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ReloadSettings()
    {

    }

    public void StartNewGame()
    {
        // Wipes all saved progress, then seeds the starting location, money, time of day and the
        // FadeLoad flag.
        SPrefs.DeleteAll();
        SPrefs.SetInt("CurrentLocation", 99);
        SPrefs.SetInt("Money", 0);
        SPrefs.SetFloat("TimeOfDay", 0.8f);
        SPrefs.SetInt("FadeLoad", 1);

        foreach (GameObject obj in Deactivate)
        {
            obj.SetActive(false);
        }

        // The scene is not loaded here; Update starts the load after the volume fade ends.
        ActivateLoad.SetActive(true);

        volumeDown = true;
    }

    public void Continue()
    {
        SPrefs.SetInt("FadeLoad", 1);

        foreach (GameObject obj in Deactivate)
        {
            obj.SetActive(false);
        }

        ActivateLoad.SetActive(true);

        volumeDown = true;
    }

    void Update()
    {
        // The timer only runs while the logo object is active and is reset when the logos
        // auto-hide, so they show for at most 15.75 seconds.
        if (LogoObj.activeInHierarchy)
        {
            logosOff += Time.deltaTime;

            if (logosOff > 15.75f)
            {
                logosOff = 0;
                LogoObj.SetActive(false);
            }
            logos = true;
        }
        else
        {
            logos = false;
        }

        if (logos)
        {
            // Any key press skips the logos.
            if (Input.anyKeyDown)
            {
                LogoObj.SetActive(false);
                logos = false;
            }
        }
        else
        {
            // Escape closes options and restores the background objects, but only once the logos
            // are gone.
            if (optionsObject.activeInHierarchy)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    optionsObject.SetActive(false);
                    foreach (GameObject obj in bgObject)
                    {
                        obj.SetActive(true);
                    }
                }
            }
        }

        if (volumeDown)
        {
            // Volume drops by one unit per second, so a fade from 1 takes about a second;
            // volumeDown is cleared before the load so the coroutine starts only once.
            if (AudioListener.volume > 0)
            {
                AudioListener.volume -= Time.deltaTime;
            }
            else
            {
                volumeDown = false;
                StartCoroutine(LoadNewSceneAsync("MainScene"));
            }
        }
    }
}
