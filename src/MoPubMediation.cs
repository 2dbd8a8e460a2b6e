/*
 * Wraps the MoPub Android SDK for one rewarded-video ad unit and for GDPR consent. Init builds an
 * SDK configuration, which asks AdMob for non-personalized ads when advertising consent is off. If
 * the SDK is not yet initialized, Init also initializes it, subscribes the callbacks and loads the
 * rewarded-video plugins. The SDK-initialized callback starts the ads manager's Setup coroutine.
 * Videos are requested ahead of time, shown when one is loaded, and requested again after closing.
 * The reward callback tells AdsManager to reward the user. Consent changes are passed on to both
 * the ads manager and GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoPubMediation : MonoBehaviour
{
    /// <summary>
    /// Every request, show and readiness check uses element 0 of the rewarded array, and
    /// LoadPlugins passes the whole array.
    /// </summary>
    readonly string[] _bannerAdUnits = { "YOUR_BANNER_AD_UNIT_ID" };
    readonly string[] _interstitialAdUnits = { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
    readonly string[] _rewardedVideoAdUnits = { "YOUR_REWARDED_VIDEO_AD_UNIT_ID" };

    string _status = string.Empty;

    public void CacheRewardedVideo()
    {
        Debug.Log("[Mopub] CacheRewardedVideo");
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    /// <summary>
    /// When no video is loaded this call shows nothing and only requests one, so the caller has to
    /// try again once loading finishes.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]))
        {
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        }
        else
        {
            CacheRewardedVideo();
        }
    }

    public bool IsRewardedVideoReady()
    {
        Debug.Log("[Mopub] IsRewardedVideoReady");
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    void onRewardedVideoLoaded(string adUnitId)
    {
        Debug.Log("[Mopub] onRewardedVideoLoaded: update vars");
    }

    /// <summary>
    /// Requesting a new video as soon as one closes keeps one ready for the next ShowRewardedVideo.
    /// </summary>
    void onRewardedVideoClosed(string adUnitId)
    {
        Debug.Log("[Mopub] onRewardedVideoClosed: Cache");

        CacheRewardedVideo();
    }

    void OnRewardedVideoReceivedReward(string adUnitId, string label, float amount)
    {
        Debug.Log("[Mopub] OnRewardedVideoReceivedReward: reward user");

        // The user is rewarded only here, on the SDK's reward event; the shown and completed
        // callbacks just log.
        AdsManager.Instance().RewardUser();
    }

    void onRewardedVideoShown(string adUnitId)
    {
        Debug.Log("[Mopub] onRewardedVideoShown: reward user");
    }

    void onRewardedVideoCompleted()
    {
        Debug.Log("[Mopub] onRewardedVideoCompleted: reward user");
    }

    void onRewardedVideoFailed(string adUnitId, string error)
    {
        Debug.Log("[Mopub] onRewardedVideoFailed... " + error);
    }

    public void Setup()
    {
        CacheAdUnits();
    }

    public void HandleGDPR()
    {
        if (MoPubAndroid.IsGdprApplicable == true)
        {
            Debug.Log("[Mopub] HandleGDPR: True");

            // The dialog is only loaded here. OnConsentDialogLoaded shows it once the SDK reports
            // it has finished loading.
            if (MoPubAndroid.ShouldShowConsentDialog)
            {
                MoPubAndroid.LoadConsentDialog();
                MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoaded;
            }
        }
        else
        {
            Debug.Log("[Mopub] HandleGDPR: False");
        }
    }

    public bool IsGdprApplicable()
    {
        return MoPubAndroid.IsGdprApplicable == true;
    }

    public bool IsUserConsented()
    {
        return MoPubAndroid.CanCollectPersonalInfo;
    }
    void OnConsentStatusChanged(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);

        // One consent result feeds both the ads manager and GameManager, so they stay in step.
        GameManager.manager.adsManager.HasUserConsent(canCollectPersonalInfo);
        GameManager.manager.SetMopubConsent(canCollectPersonalInfo);
    }

    void OnConsentDialogShown()
    {
        Debug.Log("Mopub shown consent");
    }

    void OnConsentDialogLoaded()
    {
        MoPubAndroid.ShowConsentDialog();
    }

    void OnConsentDialogFailedEvent()
    {
        Debug.Log("Mopub failed consent");
    }

    void OnSdkInitalized(string output)
    {
        // The coroutine belongs to the ads manager but runs on this MonoBehaviour, so it only
        // keeps running while this object is active.
        StartCoroutine(GameManager.manager.adsManager.Setup());
    }

    public bool IsInitialized()
    {
        return MoPubAndroid.IsSdkInitialized;
    }

    public void Init()
    {
        MoPubAndroid.EnableLocationSupport(false);

        Debug.Log("Mopub SDK Config: Yes");
        MoPubBase.SdkConfiguration config;
        // Without advertising consent, the AdMob mediation setting "npa" = "1" requests
        // non-personalized ads. Otherwise the configuration carries only the ad unit.
        if(GameManager.manager.ConsentAdvertising() == false) {
            Debug.Log("[Mopub/Admob] Consent Advertising: False");
            config = new MoPubBase.SdkConfiguration
            {   
                AdUnitId = _rewardedVideoAdUnits[0],
                MediationSettings = new MoPubBase.MediationSetting.AdMob[]
                {
                    new MoPubBase.MediationSetting.AdMob // Google AdMob.
                    {
                        { "npa", "1" },           // Set AdMob non-personalize ad (NPA).
                    }
                }
            };
        }
        else
        {
            Debug.Log("[Mopub/Admob] Consent Advertising: True");
            config = new MoPubBase.SdkConfiguration
            {   
                AdUnitId = _rewardedVideoAdUnits[0],
            };
        }

        // Initialization, callback subscription and plugin loading happen only while the SDK
        // reports it is not initialized, so calling Init after success changes nothing.
        if (MoPubAndroid.IsSdkInitialized == false)
        {
            Debug.Log("[Mopub] Not Initialized - initialize");
            MoPubAndroid.InitializeSdk(config);
            CallbackHandlers();
            LoadPlugins();
        }
    }

    /// <summary>
    /// These subscriptions connect SDK events to the handlers above. Among them, the initialized
    /// event leads to AdsManager.Setup and the consent events lead to GameManager.
    /// </summary>
    void CallbackHandlers()
    {
        MoPubManager.OnRewardedVideoLoadedEvent += onRewardedVideoLoaded;
        MoPubManager.OnRewardedVideoShownEvent += onRewardedVideoShown;
        MoPubManager.OnRewardedVideoClosedEvent += onRewardedVideoClosed;
        MoPubManager.OnRewardedVideoFailedEvent += onRewardedVideoFailed;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedReward;
        MoPubManager.OnSdkInitializedEvent += OnSdkInitalized;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChanged;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShown;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
    }

    /// <summary>
    /// Only the rewarded video is requested ahead of time; Setup reaches this through CacheAdUnits.
    /// </summary>
    void CacheAdUnits()
    {
        CacheRewardedVideo();
    }

    void LoadPlugins()
    {
        // Loads the SDK plugins for every rewarded ad unit in the array.
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
    }
}
