/*
 * Wires the menu button to show the settings panel and forwards the stored sound-effect and music
 * states to SettingsManager.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SettingsMenuManager : MonoBehaviour{

    public AudioManager audioManager;

    public GameObject menuButton;
    public GameObject panel;

    private SettingsManager _settingsManager;

    /// <summary>
    /// Must run before UpdateSettings, which reads states through the manager stored here.
    /// </summary>
    public void Setup(SettingsManager settingsManager) {
        _settingsManager = settingsManager;

        UpdateMenuButton(true);
    }

    public void Show(bool active) {
        panel.SetActive(active);
    }

    /// <summary>
    /// The listener captures active, so when called with true the button only opens the panel;
    /// earlier listeners are cleared first.
    /// </summary>
    private void UpdateMenuButton(bool active) {
        menuButton.GetComponent<Button>().onClick.RemoveAllListeners();
        menuButton.GetComponent<Button>().onClick.AddListener(() => { Show(active); });
    }

    private void UpdateLanguageButtons() {
    }

    private void UpdateLanguage(Locale locale) {
    }

    private void UpdateSettings() {
        UpdateSFX(_settingsManager.GetState(Settings.sfx));
        UpdateMusic(_settingsManager.GetState(Settings.music));
    }


    private void UpdateSFX(bool active) {
        _settingsManager.UpdateSFX(active);
    }

    private void UpdateMusic(bool active) {
        _settingsManager.UpdateMusic(active);
    }
}
