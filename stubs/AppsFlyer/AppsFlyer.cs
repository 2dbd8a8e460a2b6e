// Stand-in for the AppsFlyer SDK: it records and prints what it is told.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static readonly List<string> calls = new List<string>();

    public static void setAppsFlyerKey(string key) { Record("setAppsFlyerKey " + key); }
    public static void setAppID(string appleAppId) { Record("setAppID " + appleAppId); }
    public static void init(string devKey) { Record("init " + devKey); }

    static void Record(string call)
    {
        calls.Add(call);
        Debug.Log("[AppsFlyer] " + call);
    }
}
