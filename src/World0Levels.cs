/*
 * Builds the ten levels of the first world, one SetupLevelN method per level, called in index
 * order. Each builder creates its circle ball spawners and gives each spawner a value upgrade and
 * an interval upgrade. It then registers the level with AddLevel, along with the level's own
 * upgrade. Every upgrade reads UpgradeManager.GetHex, keyed by upgrade type and a ball or level
 * number. Ball ids therefore run from 0 to 9 across levels and none repeats. Levels 5 to 9 have no
 * spawner upgrades: level 5 passes an empty list, and levels 7 to 9 pass null.
 */
using System.Collections.Generic;
using UnityEngine;

public class World0Levels : Levels {

	public World0Levels () 
	{
		
	}

	/// <summary>
	/// Fetches the UpgradeManager and the two spawner upgrade types once and hands them to every
	/// builder, so levels are added as 0, 1, 2 up to 9.
	/// </summary>
	protected override void SetupLevels() {
        UpgradeManager um = UpgradeManager.Instance();

        UpgradeType value = UpgradeType.spawnerValue;
        UpgradeType interval = UpgradeType.spawnerInterval;
        SetupLevel0(um, value, interval);
        SetupLevel1(um, value, interval);
        SetupLevel2(um, value, interval);
        SetupLevel3(um, value, interval);
        SetupLevel4(um, value, interval);
        SetupLevel5(um, value, interval);
        SetupLevel6(um, value, interval);
        SetupLevel7(um, value, interval);
        SetupLevel8(um, value, interval);
        SetupLevel9(um, value, interval);
    }

    /// <summary>
    /// Level 0 has four spawners on ball ids 0 to 3, spread evenly along y = 36 at x = -6, -2, 2
    /// and 6 (four units apart). They use the BallSpawner overload without a trailing float.
    /// </summary>
    void SetupLevel0 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 0
        int ball0 = 0;
        int ball1 = 1;
        int ball2 = 2;
        int ball3 = 3;
        
        // The upgrades below address spawners by list position, so this order must match them.
        List<BallSpawner> level0BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset1), new Vector3(-6f, 36f, 0f), ball0),
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset2), new Vector3(-2f, 36f, 0f), ball1),
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset3), new Vector3(2f, 36f, 0f), ball2),
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset4), new Vector3(6f, 36f, 0f), ball3),
        };

        #region LEVEL0BallSpawners

    	// Value upgrades all use 0, 10000 and 2f as their first numbers, 2f as the third from last
    	// and 10f last. Only the fourth-from-last and second-from-last numbers vary: 3f and 2f
    	// here, against 8f and 4f on the second spawner.
    	level0BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "First", ball0, 0, 10000, 2f, 3f, 2f, 2f, 10f);
    	// Interval upgrades all use 0, 100, 2f, 0.97f and 10f. Only the two middle numbers vary,
    	// for example 4f and 3f here, against 10f and 4f on the second spawner.
    	level0BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "First", ball0, 0, 100, 2f, 4f, 3f, 0.97f, 10f);
        
        level0BallSpawners[1].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball1), "Second", ball1, 0, 10000, 2f, 8f, 2f, 4f, 10f);
        level0BallSpawners[1].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball1), "Second", ball1, 0, 100, 2f, 10f, 4f, 0.97f, 10f);

        level0BallSpawners[2].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball2), "Third", ball2, 0, 10000, 2f, 16f, 2f, 7f, 10f);
        level0BallSpawners[2].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball2), "Third", ball2, 0, 100, 2f, 16f, 6f, 0.97f, 10f);

        level0BallSpawners[3].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball3), "Fourth", ball3, 0, 10000, 2f, 22f, 2f, 10f, 10f);    
        level0BallSpawners[3].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball3), "Fourth", ball3, 0, 100, 2f, 22f, 9f, 0.97f, 10f);

        #endregion

        // The level's own upgrade uses UpgradeType.level, with the level number as its GetHex key
        // and a localized title. Level 0 passes 1 and 1.01f where later levels pass 0 and a value
        // rising by 0.2f per level from 0.2f at level 1.
        AddLevel(0, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 0), LocalizationManager.Instance().GetLocalizedValue("level_title_1_1"), 0, 1, 30, 2f, 5f, 1.01f, 1f, 20f), level0BallSpawners);

    }

    void SetupLevel1 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 1
        int ball0 = 4;
        int ball1 = 5;
        
        // Two spawners sit at the edges, x = -9 and x = 9, on ball ids 4 and 5. Their trailing
        // float is 3f on the left and 12f on the right. Later levels keep that pairing: -9 with 3f
        // and 9 with 12f.
        List<BallSpawner> level1BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset5), new Vector3(-9f, 36f, 0f), ball0, 3f),
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset6), new Vector3(9f, 36f, 0f), ball1, 12f),
        };

        #region LEVEL1BallSpawners
        
    	level1BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "Fifth", ball0, 0, 10000, 2f, 28f, 2f, 13f, 10f);  
    	level1BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "Fifth", ball0, 0, 100, 2f, 28f, 12f, 0.97f, 10f); 
        
        level1BallSpawners[1].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball1), "Sixth", ball1, 0, 10000, 2f, 34f, 2f, 16f, 10f);
        level1BallSpawners[1].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball1), "Sixth", ball1, 0, 100, 2f, 34f, 15f, 0.97f, 10f);

        #endregion

        // The level upgrade's fourth-from-last number climbs by 7 per level, 5f, 12f, 19f up to
        // 54f at level 7, then by 6 to 60f and 66f.
        AddLevel(1, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 1), LocalizationManager.Instance().GetLocalizedValue("level_title_1_2"), 1, 0, 23, 2f, 12f, 0.2f, 1f, 20f), level1BallSpawners);
    
    }

    void SetupLevel2 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 2
        int ball0 = 6;
        
        // A single spawner on ball id 6. From here on, each value upgrade keeps 19f as its
        // second-from-last number, while the fourth-from-last keeps rising by 6: 40f, 46f, 52f,
        // 58f.
        List<BallSpawner> level2BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset7), new Vector3(-9f, 36f, 0f), ball0, 3f),
        };

        #region LEVEL2BallSpawners
        
    	level2BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "Seventh", ball0, 0, 10000, 2f, 40f, 2f, 19f, 10f);  
    	level2BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "Seventh", ball0, 0, 100, 2f, 40f, 18f, 0.97f, 10f); 
        
        #endregion

        AddLevel(2, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 2), LocalizationManager.Instance().GetLocalizedValue("level_title_1_3"), 2, 0, 20, 2f, 19f, 0.4f, 2f, 20f), level2BallSpawners);
    
    }

    void SetupLevel3 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 3
        int ball0 = 7;
        
        List<BallSpawner> level3BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset8), new Vector3(-9f, 36f, 0f), ball0, 3f),
        };

        #region LEVEL3BallSpawners
        
    	level3BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "Eighth", ball0, 0, 10000, 2f, 46f, 2f, 19f, 10f);  
        // The interval upgrade's third-from-last number is 8f here, down from 18f on level 2. It
        // falls further to 5f on level 4 and 3f on level 6.
        level3BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "Eighth", ball0, 0, 100, 2f, 46f, 8f, 0.97f, 10f);
        
        #endregion

        AddLevel(3, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 3), LocalizationManager.Instance().GetLocalizedValue("level_title_1_4"), 3, 0, 25, 2f, 26f, 0.6f, 3f, 20f), level3BallSpawners);
    
    }

    void SetupLevel4 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 4
        int ball0 = 8;
        
        // One spawner on ball id 8, placed on the right at x = 9 with 12f, and colored sunset10;
        // level 6 later uses sunset9.
        List<BallSpawner> level4BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset10), new Vector3(9f, 36f, 0f), ball0, 12f),
        };

        #region LEVEL4BallSpawners
        
    	level4BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "Ninth", ball0, 0, 10000, 2f, 52f, 2f, 19f, 10f);  
        level4BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "Ninth", ball0, 0, 100, 2f, 52f, 5f, 0.97f, 10f);
        
        #endregion

        AddLevel(4, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 4), LocalizationManager.Instance().GetLocalizedValue("level_title_1_5"), 4, 0, 20, 2f, 33f, 0.8f, 4f, 20f), level4BallSpawners);
    
    }

    void SetupLevel5 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 5
        List<BallSpawner> level5BallSpawners = new List<BallSpawner>()
        {
        };

        // An empty list, not null, so level 5 is added with no spawners and therefore no spawner
        // upgrades.
        AddLevel(5, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 5), LocalizationManager.Instance().GetLocalizedValue("level_title_1_6"), 5, 0, 20, 2f, 40f, 1f, 5f, 20f), level5BallSpawners);
    
    }

    void SetupLevel6 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 6
        int ball0 = 9;
        
        List<BallSpawner> level6BallSpawners = new List<BallSpawner>()
        {
        	new BallSpawner (BallSpawnerType.circle, false, colorManager.GetColor(ValidColor.sunset9), new Vector3(-9f, 36f, 0f), ball0, 3f),
        };

        #region LEVEL6BallSpawners
        
    	level6BallSpawners[0].upgradeValue = new UpgradableObject(value, um.GetHex(value, ball0), "Tenth", ball0, 0, 10000, 2f, 58f, 2f, 19f, 10f);  
        level6BallSpawners[0].upgradeInterval = new UpgradableObject(interval, um.GetHex(interval, ball0), "Tenth", ball0, 0, 100, 2f, 58f, 3f, 0.97f, 10f);
        
        #endregion

        AddLevel(6, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 6), LocalizationManager.Instance().GetLocalizedValue("level_title_1_7"), 6, 0, 20, 2f, 47f, 1.2f, 6f, 20f), level6BallSpawners);
    
    }

    /// <summary>
    /// Levels 7 and 8 pass null as the spawner list rather than the empty list used by level 5.
    /// </summary>
    void SetupLevel7 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 7
        //empty level

        AddLevel(7, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 7), LocalizationManager.Instance().GetLocalizedValue("level_title_1_8"), 7, 0, 20, 2f, 54f, 1.4f, 7f, 20f), null);
    
    }

    void SetupLevel8 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 8
        //empty level
        
        AddLevel(8, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, 8), LocalizationManager.Instance().GetLocalizedValue("level_title_1_9"), 8, 0, 20, 2f, 60f, 1.6f, 8f, 20f), null);
    
    }

    /// <summary>
    /// levelNumber feeds the GetHex key, the AddLevel index and the level argument of
    /// UpgradableObject, so all three stay equal.
    /// </summary>
    void SetupLevel9 (UpgradeManager um, UpgradeType value, UpgradeType interval)
    {
        //LEVEL 9
        //empty level
        int levelNumber = 9;
                
        // The closing 1.6f, 8f and 20f repeat level 8's values, whereas from level 1 to level 8
        // the first two had risen by 0.2f and 1f per level.
        AddLevel(levelNumber, LevelType.size, new UpgradableObject(UpgradeType.level, um.GetHex(UpgradeType.level, levelNumber), LocalizationManager.Instance().GetLocalizedValue("level_title_1_10"), levelNumber, 0, 20, 2f, 66f, 1.6f, 8f, 20f), null);
    
    }

}
