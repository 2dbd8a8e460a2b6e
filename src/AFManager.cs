/*
 * Sets the AppsFlyer developer key and app ID, then initializes AppsFlyer with that key.
 */
using UnityEngine;

public class AFManager
{
    public AFManager()
    {

    }
    public void SetupAppsflyer()
    {
        AppsFlyer.setAppsFlyerKey("<APPSFLYER_DEV_KEY>");
        AppsFlyer.setAppID("<APP_ID>");
        AppsFlyer.init("<APPSFLYER_DEV_KEY>");
    }
}
