/*
 * Wraps the Facebook SDK for Unity for startup, pausing and analytics. SetupFacebook initializes
 * the SDK on its first call and, once it is initialized, reports an app activation instead.
 * InitCallback sends that activation when initialization finishes. OnHideUnity freezes and resumes
 * game time while the SDK's own UI covers the game. LogEvent maps a game event value to a Facebook
 * App Event name and sends it with three string parameters.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBManager
{
    public FBManager()
    {
    }
    /// <summary>
    /// A repeat call after a successful init does not re-initialize; it only reports another
    /// activation.
    /// </summary>
    public void SetupFacebook()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Runs when FB.Init finishes. IsInitialized is checked again because init can fail, and then
    /// only a debug line is written and no activation is sent.
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The SDK passes false when its overlay hides the game. A time scale of 0 halts anything
    /// driven by scaled time, such as Time.deltaTime.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// All three parameters travel as strings, so success arrives as text such as "True" rather
    /// than as a boolean.
    /// </summary>
    public void LogEvent(FBEvent app_event, string content_id, string description, string success)
    {
        var tutParams = new Dictionary<string, object>();
        tutParams[AppEventParameterName.ContentID] = content_id;
        tutParams[AppEventParameterName.Description] = description;
        tutParams[AppEventParameterName.Success] = success;


        // Names starting with fb_mobile_ are Facebook's standard event names; the rest are custom
        // names, some containing spaces.
        switch (app_event)
        {
            case FBEvent.AchievedLevel:
                // The null value-to-sum argument means no numeric value is attached to the event.
                FB.LogAppEvent("fb_mobile_level_achieved", null, tutParams);
                break;
            case FBEvent.LevelComplete:
                FB.LogAppEvent("LevelComplete", null, tutParams);
                break;
            case FBEvent.CompletedTutorial:
                FB.LogAppEvent("fb_mobile_tutorial_completion", null, tutParams);
                break;
            case FBEvent.spawner_unlocked:
                FB.LogAppEvent("Spawner Unlocked", null, tutParams);
                break;
            case FBEvent.spawner_upgraded:
                FB.LogAppEvent("Spawner Upgraded", null, tutParams);
                break;
            case FBEvent.level_unlocked:
                FB.LogAppEvent("Level Unlocked", null, tutParams);
                break;
            case FBEvent.level_upgraded:
                FB.LogAppEvent("Level Upgraded", null, tutParams);
                break;
            case FBEvent.theme_unlocked:
                FB.LogAppEvent("Theme Unlocked", null, tutParams);
                break;
            case FBEvent.theme_upgraded:
                FB.LogAppEvent("Theme Upgraded", null, tutParams);
                break;
            case FBEvent.tap_unlocked:
                FB.LogAppEvent("Tap Unlocked", null, tutParams);
                break;
            case FBEvent.tap_upgraded:
                FB.LogAppEvent("Tap Upgraded", null, tutParams);
                break;
            case FBEvent.income_unlocked:
                FB.LogAppEvent("Income Unlocked", null, tutParams);
                break;
            case FBEvent.income_upgraded:
                FB.LogAppEvent("Income Upgraded", null, tutParams);
                break;
            case FBEvent.Rated:
                FB.LogAppEvent("fb_mobile_rate", null, tutParams);
                break;
            case FBEvent.UnlockedAchievement:
                FB.LogAppEvent("fb_mobile_achievement_unlocked", null, tutParams);
                break;
            case FBEvent.ViewedContent:
                FB.LogAppEvent("fb_mobile_content_view", null, tutParams);
                break;
            case FBEvent.WatchedAd:
                FB.LogAppEvent("WatchedAd", null, tutParams);
                break;
            case FBEvent.WatchedRewardedVideo:
                FB.LogAppEvent("WatchedRewardedVideo", null, tutParams);
                break;
            case FBEvent.Notifications:
                FB.LogAppEvent("Notifications", null, tutParams);
                break;
            // Any enum value without its own case is still recorded, but all of them share the
            // single event name "Default".
            default:
                FB.LogAppEvent("Default", null, tutParams);
                break;
        }
        
    }
}
