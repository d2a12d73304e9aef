/*
 * Handles menu and between-wave buttons. Start loads the saved graphics and volume preferences
 * into the toggle and slider when those are assigned. The handlers switch panels, load the Game or
 * Menu scene, save settings, open a link or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MenuButtons : MonoBehaviour
{
    public GameObject upgradescreen;
    public GameObject continuescreen;
    public GameObject settingsMenu;
    public GameObject mainMenu;
    public Toggle toggle;
    public Slider sliderobj;
    public AudioMixer mixer;
    private void Start()
    {
        // The toggle and slider are optional; when either is unassigned, its setup is skipped.
        if (toggle != null)
        {
            if (PlayerPrefs.GetInt("GoodGraphics", 1) == 0)
            {
                toggle.isOn = false;
            }
            else
            {
                toggle.isOn = true;
            }
        }
        if (sliderobj != null)
        {
            // A Volume that was never saved reads as 0.
            sliderobj.value = PlayerPrefs.GetFloat("Volume");

        }

    }
    public void UpgradeScreen()
    {
        continuescreen.SetActive(false);
        upgradescreen.SetActive(true);
    }
    /// <summary>
    /// Reloading Game runs GameManager.Awake again, which advances the static Wave.
    /// </summary>
    public void NextWave()
    {
        SceneManager.LoadScene("Game");
    }

    public void OpenMenu()
    {
        settingsMenu.SetActive(true);
        mainMenu.SetActive(false);
    }
    public void CloseMenu()
    {
        settingsMenu.SetActive(false);
        mainMenu.SetActive(true);
    }
    #region Settings_Funcion
    public void changeGraphics(Toggle change)
    {
        if (change.isOn)
        {
            PlayerPrefs.SetInt("GoodGraphics", 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("GoodGraphics", 0);
            PlayerPrefs.Save();
        }
    }
    public void changeVolume(Slider slider)
    {
        PlayerPrefs.SetFloat("Volume", slider.value);
        // The slider value goes straight to the mixer's exposed Volume parameter, so the slider
        // range is in the mixer's units.
        mixer.SetFloat("Volume", slider.value);
        PlayerPrefs.Save();
    }

    public void Openurl()
    {
        Application.OpenURL("https://videos.example/@gamestudio");
    }
    public void Quit()
    {
        Application.Quit();
    }
    #endregion
    public void Play()
    {
        // Resetting Wave to 0 makes the next Awake count wave 1 and reset all modifiers.
        GameManager.Wave = 0;
        SceneManager.LoadScene("Game");
        
    }
    public void Resume()
    {
        // Undoes a timeScale of 0, such as PauseTime sets, before hiding the menu.
        Time.timeScale = 1;
        mainMenu.SetActive(false);
    }
    public void goMenu()
    {
        // Time is restored first, because timeScale stays at 0 across scene loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

}
