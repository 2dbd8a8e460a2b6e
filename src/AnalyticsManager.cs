/*
 * Turns unlocks and upgrades of five upgrade categories into analytics events sent through
 * GameManager.LogFBEvent. Each public method picks the unlocked or upgraded enum value and a
 * category label, then hands off to HandleFBEvent. HandleFBEvent builds the event name from the
 * player's current world, the label, the index and the rank. Instance() finds the scene's
 * component on first use and caches it.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager analyticsManager;

    /// <summary>
    /// Relies on Unity's bool conversion, so the search runs again when the cached component has
    /// been destroyed. If none is found it logs an error and returns null.
    /// </summary>
    public static AnalyticsManager Instance()
    {
        if (!analyticsManager)
        {
            analyticsManager = FindObjectOfType(typeof(AnalyticsManager)) as AnalyticsManager; 
            if (!analyticsManager)
                Debug.LogError("There needs to be one active AnalyticsManager script on a GameObject in your scene.");
        }

        return analyticsManager;
    }

    public void SpawnerUpgraded(int index, int rank, bool unlocked)
    {
        string upgradeName = "spawner";
        // The same flag picks this enum value and, in HandleFBEvent, the name suffix, so the two
        // always agree.
        FBEvent fbEvent = unlocked ? FBEvent.spawner_unlocked : FBEvent.spawner_upgraded;
        HandleFBEvent(upgradeName, fbEvent, unlocked, index, rank);
    }

    public void LevelUpgraded(int index, int rank, bool unlocked)
    {
        string upgradeName = "level";
        FBEvent fbEvent = unlocked ? FBEvent.level_unlocked : FBEvent.level_upgraded;
        HandleFBEvent(upgradeName, fbEvent, unlocked, index, rank);
    }

    public void IncomeUpgraded(int index, int rank, bool unlocked)
    {
        string upgradeName = "income";
        FBEvent fbEvent = unlocked ? FBEvent.income_unlocked : FBEvent.income_upgraded;
        HandleFBEvent(upgradeName, fbEvent, unlocked, index, rank);
    }

    public void ThemeUpgraded(int index, int rank, bool unlocked)
    {
        string upgradeName = "theme";
        FBEvent fbEvent = unlocked ? FBEvent.theme_unlocked : FBEvent.theme_upgraded;
        HandleFBEvent(upgradeName, fbEvent, unlocked, index, rank);
    }

    public void TapUpgraded(int index, int rank, bool unlocked)
    {
        string upgradeName = "tap";
        FBEvent fbEvent = unlocked ? FBEvent.tap_unlocked : FBEvent.tap_upgraded;
        HandleFBEvent(upgradeName, fbEvent, unlocked, index, rank);
    }

    private void HandleFBEvent(string upgradeName, FBEvent fbEvent, bool unlocked, int index, int rank)
    {
        // The world is read when the event is logged, so the name reflects the world the player is
        // in at that moment.
        int world = GameManager.manager.player.persistentData.CurrentWorld;
        if(unlocked)
        {
            // Example: world 2, "spawner", index 3, rank 1, unlocked gives name
            // "world_2_spawner_unlocked_3_1" and text "spawner3 was unlocked". The upgraded branch
            // differs only in the word used.
            GameManager.manager.LogFBEvent(fbEvent, "world_" + world + "_" + upgradeName + "_unlocked_" + index + "_" + rank,
                                           upgradeName + index + " was unlocked", "true");
        }
        else
        {
            GameManager.manager.LogFBEvent(fbEvent, "world_" + world + "_" + upgradeName + "_upgraded_" + index + "_" + rank,
                                           upgradeName + index + " was upgraded", "true");
        }
    }
        
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }   
    
}
