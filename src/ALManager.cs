using UnityEngine;

/// <summary>
/// AppLovin mediation: Init starts the SDK and HasUserConsent hands it the player's consent.
/// </summary>
public class ALManager : MonoBehaviour
{
    public void Init()
    {
        Debug.Log("[ALManager] Init");
        AppLovin.InitializeSdk();
    }

    public void HasUserConsent(bool consent)
    {
        Debug.Log("[ALManager] HasUserConsent: " + consent);
        AppLovin.SetHasUserConsent(consent.ToString().ToLower());
    }
}
