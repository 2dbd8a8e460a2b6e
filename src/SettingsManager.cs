/*
 * Holds on/off settings in a string-keyed dictionary taken from the player's persistent data.
 * Setup must run before any other call, since the dictionary and audio manager are unset until
 * then. Every change is written back through Save. The SFX and music updates also switch the
 * matching sound in the audio manager.
 */
using System.Collections.Generic;

public class SettingsManager {
    private AudioManager _audioManager;

    Dictionary<string, bool> _settings;



    public SettingsManager() {
    }




    public void Setup(AudioManager audioManager) {
        _audioManager = audioManager;
        _settings = GameManager.manager.player.persistentData.Settings;
    }


    public void UpdateSettings(string key, bool state) {
        _settings[key] = state;
        Save();
    }


    public void ToggleSettingsState(string key) {
        if(_settings.ContainsKey(key)) {
            _settings[key] = !_settings[key];
        }
        else {
            // A key with no stored value is toggled to false, not true.
            _settings[key] = false;
        }

        Save();
    }

    public bool GetState(Settings setting) {
        string key = GetString(setting);
        if(_settings.ContainsKey(key)) {
            return _settings[key];
        }
        else {
            // Unknown keys read as off.
            return false;
        }
    }



    public void UpdateSFX(bool active) {
        _audioManager.ToggleSound(Sound.sfx, active);
        UpdateSettings(GetString(Settings.sfx), active);
    }

    public void UpdateMusic(bool active) {
        _audioManager.ToggleSound(Sound.music, active);
        UpdateSettings(GetString(Settings.music), active);
    }

    public void UpdateLanguage(Locale locale) {
    }


    private void Save() {
        GameManager.manager.player.persistentData.Settings = _settings;
    }




    // HELPER FUNCTIONS
    // ======================================================
    private string GetString(Settings setting) {
        switch(setting) {

        case Settings.sfx:
            return "sfx";
        case Settings.music:
            return "music";

        default:
            // Settings values without a case here all share the empty-string key.
            return string.Empty;
        }
    }
}
