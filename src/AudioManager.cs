/*
 * Plays the game's sound effects and background music through AudioSource fields wired in the
 * scene, reached through a lazily cached singleton. Setup must run first: it reads the "sfx" and
 * "music" flags, starts or stops the background track, and sets gameReady, without which PlaySound
 * stays silent. PlaySound maps each Sound value to one source, and PlaySoundAfter is a coroutine
 * that waits and then calls it. ToggleSound routes the sfx and music values to a flag change or to
 * play/stop of the background track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Several Sound values share one source here, so the same clip plays for button, button_hint
    /// and button_shuffle.
    /// </summary>
    public AudioSource coin;
    public AudioSource levelComplete;
    public AudioSource buttonClick;
    public AudioSource backgroundMusic;
    public AudioSource swish;
    public AudioSource pop;
    public AudioSource letterClick;
    public AudioSource wordWrong;
    public AudioSource depleted;
    public AudioSource rooster;
    public AudioSource mallet;
    public AudioSource bloop;
    public AudioSource chapterComplete;

    /// <summary>
    /// Cached by Instance(); null until the first lookup succeeds.
    /// </summary>
    private static AudioManager audioManager;
    private Dictionary<string, bool> _settings;

    /// <summary>
    /// Stays false until Setup finishes, so sounds requested earlier are dropped rather than
    /// queued.
    /// </summary>
    private bool gameReady;
    private bool sfx;
    private bool music;

    /// <summary>
    /// Finds the first active AudioManager on first use and caches it; because Unity's bool test
    /// treats a destroyed object as false, a destroyed cached instance triggers a fresh search.
    /// When none exists it logs an error and returns null.
    /// </summary>
    public static AudioManager Instance()
    {
        if (!audioManager)
        {
            audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            if (!audioManager)
                Debug.LogError("There needs to be one active AudioManager script on a GameObject in your scene.");
        }
        return audioManager;
    }

    // Use this for initialization
    public void Setup(Dictionary<string, bool> settings)
    {
        // Missing keys leave the current value, which starts false, so an empty dictionary means
        // no effects and stopped music.
        if (settings.ContainsKey("sfx"))
            sfx = settings["sfx"];
        if (settings.ContainsKey("music"))
            music = settings["music"];
        // ToggleMusic only plays or stops the source; the music field itself is changed only here.
        ToggleMusic(music);
        gameReady = true;
    }

    /// <summary>
    /// Must be started with StartCoroutine; the sfx and gameReady flags are checked when the delay
    /// ends, not when it is scheduled.
    /// </summary>
    public IEnumerator PlaySoundAfter(float seconds, Sound mySound)
    {
        yield return new WaitForSeconds(seconds);
        PlaySound(mySound);
    }

    public void PlaySound(Sound mySound)
    {
        if (sfx && gameReady)
        {
            switch (mySound)
            {
                // Cases that only break, and any value not listed, play nothing; level_complete
                // plays the mallet source.
                case Sound.animation_hint:
                    break;
                case Sound.animation_shuffle:
                    swish.Play();
                    break;
                case Sound.button:
                    buttonClick.Play();
                    break;
                case Sound.button_hint:
                    buttonClick.Play();
                    break;
                case Sound.button_shuffle:
                    buttonClick.Play();
                    break;
                case Sound.chapter_complete:
                    chapterComplete.Play();
                    break;
                case Sound.coin:
                    coin.Play();
                    break;
                case Sound.coin_increase:
                    break;
                case Sound.coin_decrease:
                    break;
                case Sound.depleted:
                    depleted.Play();
                    break;
                case Sound.level_complete:
                    mallet.Play();
                    break;
                case Sound.letter_pop:
                    pop.Play();
                    break;
                case Sound.letter_reveal:
                    bloop.Play();
                    break;
                case Sound.letter_select:
                    letterClick.Play();
                    break;
                case Sound.streak:
                    rooster.Play();
                    break;
                case Sound.word_success:
                    break;
                case Sound.word_fail:
                    wordWrong.Play();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only Sound.sfx and Sound.music have an effect; the music branch plays or stops the track but
    /// leaves the music field as it was.
    /// </summary>
    public void ToggleSound(Sound sound, bool active)
    {
        switch (sound)
        {
            case Sound.sfx:
                ToggleSFX(active);
                break;
            case Sound.music:
                ToggleMusic(active);
                break;
            default:
                break;
        }
    }

    private void ToggleMusic(bool active)
    {
        if (active)
        {
            backgroundMusic.Play();
        }
        else
        {
            backgroundMusic.Stop();
        }
    }

    private void ToggleSFX(bool active)
    {
        sfx = active;
    }
}
