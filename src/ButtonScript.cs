/*
 * Menu button handlers: NewGame loads the first scene, QuitGame exits, and three Show/Hide pairs
 * swap the primary canvas with the credits, controls or settings panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.SceneManagement;

public class ButtonScript : MonoBehaviour
{
    public GameObject primaryCanvas;
    public GameObject creditsCanvas;
    public GameObject settingsCanvas;
    public GameObject controlsCanvas;

    void Start()
    {
    }

    public void Update()
    {
    }
    

    public void NewGame()
    {
        // The name must match a scene added to the build settings, or loading fails.
        SceneManager.LoadScene("Cutscene 1");
    }

    /// <summary>
    /// Each Show turns the primary canvas off and its panel on, and the matching Hide reverses
    /// both, so one of the pair is active after either call.
    /// </summary>
    public void CreditsShow()
    {
        primaryCanvas.SetActive(false);
        creditsCanvas.SetActive(true);
    }

    public void CreditsHide()
    {
        primaryCanvas.SetActive(true);
        creditsCanvas.SetActive(false);
    }

    public void ControlsShow()
    {
        primaryCanvas.SetActive(false);
        controlsCanvas.SetActive(true);
    }

    public void ControlsHide()
    {
        primaryCanvas.SetActive(true);
        controlsCanvas.SetActive(false);
    }

    public void SettingsShow()
    {
        primaryCanvas.SetActive(false);
        settingsCanvas.SetActive(true);
    }

    public void SettingsHide()
    {
        primaryCanvas.SetActive(true);
        settingsCanvas.SetActive(false);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
