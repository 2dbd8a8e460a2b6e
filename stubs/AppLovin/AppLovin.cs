// Stand-in for the AppLovin ad SDK: it records and prints what it is told. No ads are served, so
// no interstitial is ever preloaded.
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    public static readonly List<string> calls = new List<string>();

    public static void InitializeSdk() { Record("InitializeSdk"); }
    public static void SetHasUserConsent(string hasUserConsent) { Record("SetHasUserConsent " + hasUserConsent); }
    public static bool HasPreloadedInterstitial(string placement) { return false; }
    public static void ShowInterstitial() { Record("ShowInterstitial"); }

    static void Record(string call)
    {
        calls.Add(call);
        Debug.Log("[AppLovin] " + call);
    }
}
