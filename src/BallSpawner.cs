/*
 * Holds the settings of one ball spawner as plain public fields, with no behaviour of its own.
 * Five constructor overloads each fill a different subset of those fields, running from all
 * thirteen down to five, and any field a constructor skips keeps the C# default. Callers must pick
 * the overload that sets every field they will later read.
 */
using UnityEngine;

/* 
BallSpawner constructs a ball spawner object
to be used by SpawnerManager to generate 
ball instances along with their physics. Called
by SpawningDevice during the generation of a new
instance of a ball device structure.
*/

public class BallSpawner {
    public BallSpawnerType type;
    public bool active;
    public Color color;
    public Color splatterColor;
    public Sprite sprite;
    public Vector3 position;
    public int spawnerNumber;
    public float interval;
    public long init_worth;
    public long base_cost;
    public string spec_name;
    public UpgradableObject upgradeValue;
    public UpgradableObject upgradeInterval;
    /// <summary>
    /// The only overload that sets every field, and the only one that assigns splatterColor and
    /// sprite.
    /// </summary>
    public BallSpawner(BallSpawnerType newType, bool newActive, string newName, Color newColor, 
        Color newSplatterColor, Sprite newSprite, Vector3 newPosition, int newSpawnerNumber, 
        float newInterval, long newInit_worth, long newBase_cost, UpgradableObject newUpgradeValue, 
        UpgradableObject newUpgradeInterval) {
        type = newType;
        active = newActive;
        spec_name = newName;
        color = newColor;
        splatterColor = newSplatterColor;
        sprite = newSprite;
        spawnerNumber = newSpawnerNumber;
        position = newPosition;
        interval = newInterval;
        init_worth = newInit_worth;
        base_cost = newBase_cost;
        upgradeValue = newUpgradeValue;
        upgradeInterval = newUpgradeInterval;
    }
    /// <summary>
    /// Matches the first overload without the splatter colour and sprite, so sprite stays null and
    /// splatterColor stays a Color with all four components at zero.
    /// </summary>
    public BallSpawner(BallSpawnerType newType, bool newActive, string newName, Color newColor,
        Vector3 newPosition, int newSpawnerNumber, float newInterval, long newInit_worth, long newBase_cost, 
        UpgradableObject newUpgradeValue, UpgradableObject newUpgradeInterval) {
        type = newType;
        active = newActive;
        spec_name = newName;
        color = newColor;
        position = newPosition;
        spawnerNumber = newSpawnerNumber;
        interval = newInterval;
        init_worth = newInit_worth;
        base_cost = newBase_cost;
        upgradeValue = newUpgradeValue;
        upgradeInterval = newUpgradeInterval;
    }
    /// <summary>
    /// Leaves spec_name null and both init_worth and base_cost at 0, so any cost or worth read from
    /// a spawner built this way starts at zero.
    /// </summary>
    public BallSpawner(BallSpawnerType newType, bool newActive, Color newColor, 
        Vector3 newPosition, int newSpawnerNumber, float newInterval, UpgradableObject newUpgradeValue, 
        UpgradableObject newUpgradeInterval) {
        type = newType;
        active = newActive;
        color = newColor;
        position = newPosition;
        spawnerNumber = newSpawnerNumber;
        interval = newInterval;
        upgradeValue = newUpgradeValue;
        upgradeInterval = newUpgradeInterval;
    }
    /// <summary>
    /// Sets no upgrade objects either, so upgradeValue and upgradeInterval keep their default value
    /// and should be checked before use.
    /// </summary>
    public BallSpawner(BallSpawnerType newType, bool newActive, Color newColor, Vector3 newPosition, int newSpawnerNumber, float newInterval) {
        type = newType;
        active = newActive;
        color = newColor;
        position = newPosition;
        spawnerNumber = newSpawnerNumber;
        interval = newInterval;
    }
    /// <summary>
    /// Also skips interval, which stays 0.0f, so a spawner built this way has no spawn period until
    /// one is assigned.
    /// </summary>
    public BallSpawner(BallSpawnerType newType, bool newActive, Color newColor, Vector3 newPosition, int newSpawnerNumber) {
        type = newType;
        active = newActive;
        color = newColor;
        position = newPosition;
        spawnerNumber = newSpawnerNumber;
    }
}
