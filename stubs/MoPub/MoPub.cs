// Stand-in for the MoPub ad SDK: it initializes, loads a rewarded video when asked and, when one
// is shown, plays it at once (shown, reward and closed events). Its events come a frame later, as
// from the device. GDPR applies where this machine's region is in the EU/EEA or the UK; its
// consent dialog, once shown, answers as a player who declines, and is then not asked again.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    static readonly HashSet<string> GdprRegions = new HashSet<string> { "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE",
        "GR", "HU", "IE", "IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB" };
    /// <summary>
    /// Kept only in memory and set back to Unknown by Reset. The MoPub SDK persists the consent
    /// status on the device.
    /// </summary>
    internal static Consent.Status status;

    public static bool IsSdkInitialized { get; set; }
    public static bool CanCollectPersonalInfo { get; set; }
    public static bool ShouldShowConsentDialog { get { return IsGdprApplicable == true && status == Consent.Status.Unknown; } }
    /// <summary>
    /// Never null here, because it is read from this machine's culture region. The MoPub SDK
    /// reports null until it knows whether GDPR applies.
    /// </summary>
    public static bool? IsGdprApplicable { get { return GdprRegions.Contains(PreciseLocale.GetRegion()); } }

    public static class Consent
    {
        public enum Status { Unknown, Denied, DoNotTrack, PotentialWhitelist, Consented }
    }

    public class MediationSetting : Dictionary<string, object>
    {
        public class AdMob : MediationSetting
        {
        }
    }

    public struct SdkConfiguration
    {
        public string AdUnitId { get; set; }
        public MediationSetting[] MediationSettings { get; set; }
    }
}

public class MoPubAndroid : MoPubBase
{
    public static readonly List<string> calls = new List<string>();
    static readonly HashSet<string> loaded = new HashSet<string>();

    public static void EnableLocationSupport(bool shouldUseLocation) { Record("EnableLocationSupport " + shouldUseLocation); }

    /// <summary>
    /// The mediation settings in sdkConfiguration are ignored.
    /// </summary>
    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        Record("InitializeSdk " + sdkConfiguration.AdUnitId);
        IsSdkInitialized = true;
        PlayerLoop.Later(() => MoPubManager.Raise(MoPubManager.OnSdkInitializedEvent, sdkConfiguration.AdUnitId));
    }

    /// <summary>
    /// Only records the call, and no mediation plugins are loaded.
    /// </summary>
    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds) { Record("LoadRewardedVideoPluginsForAdUnits"); }

    public static void RequestRewardedVideo(string adUnitId)
    {
        Record("RequestRewardedVideo " + adUnitId);
        PlayerLoop.Later(() =>
        {
            loaded.Add(adUnitId);
            MoPubManager.Raise(MoPubManager.OnRewardedVideoLoadedEvent, adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return loaded.Contains(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        Record("ShowRewardedVideo " + adUnitId);
        if (!loaded.Remove(adUnitId))
        {
            PlayerLoop.Later(() => MoPubManager.Raise(MoPubManager.OnRewardedVideoFailedEvent, adUnitId, "no video loaded"));
            return;
        }
        PlayerLoop.Later(() =>
        {
            MoPubManager.Raise(MoPubManager.OnRewardedVideoShownEvent, adUnitId);
            MoPubManager.Raise(MoPubManager.OnRewardedVideoReceivedRewardEvent, adUnitId, "reward", 1f);
            MoPubManager.Raise(MoPubManager.OnRewardedVideoClosedEvent, adUnitId);
        });
    }

    /// <summary>
    /// Loading always succeeds a frame later, so this stub never raises OnConsentDialogFailedEvent,
    /// unlike the SDK when the dialog fails to load.
    /// </summary>
    public static void LoadConsentDialog()
    {
        Record("LoadConsentDialog");
        PlayerLoop.Later(() => MoPubManager.Raise(MoPubManager.OnConsentDialogLoadedEvent));
    }

    public static void ShowConsentDialog()
    {
        Record("ShowConsentDialog");
        PlayerLoop.Later(() =>
        {
            MoPubManager.Raise(MoPubManager.OnConsentDialogShownEvent);
            Consent.Status old = status;
            status = Consent.Status.Denied;
            CanCollectPersonalInfo = false;
            MoPubManager.Raise(MoPubManager.OnConsentStatusChangedEvent, old, status, false);
        });
    }

    internal static void Reset()
    {
        loaded.Clear();
        status = Consent.Status.Unknown;
        IsSdkInitialized = false;
    }

    static void Record(string call)
    {
        calls.Add(call);
        Debug.Log("[MoPub] " + call);
    }
}

public static class MoPubManager
{
    public static Action OnConsentDialogLoadedEvent;
    public static Action OnConsentDialogShownEvent;
    public static Action OnConsentDialogFailedEvent;
    public static Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static Action<string> OnSdkInitializedEvent;
    public static Action<string> OnRewardedVideoLoadedEvent;
    public static Action<string> OnRewardedVideoShownEvent;
    public static Action<string> OnRewardedVideoClosedEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void Raise(Action handler) { if (handler != null) handler(); }
    internal static void Raise<T>(Action<T> handler, T a) { if (handler != null) handler(a); }
    internal static void Raise<T1, T2>(Action<T1, T2> handler, T1 a, T2 b) { if (handler != null) handler(a, b); }
    internal static void Raise<T1, T2, T3>(Action<T1, T2, T3> handler, T1 a, T2 b, T3 c) { if (handler != null) handler(a, b, c); }

    internal static void Reset()
    {
        OnConsentDialogLoadedEvent = null;
        OnConsentDialogShownEvent = null;
        OnConsentDialogFailedEvent = null;
        OnConsentStatusChangedEvent = null;
        OnSdkInitializedEvent = null;
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoShownEvent = null;
        OnRewardedVideoClosedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
    }
}
