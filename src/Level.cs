using System.Collections.Generic;
using UnityEngine;


/*
    Info:
    Holds info about a specific level's state in the game.
 */
public class Level
{
    /// <summary>
    /// Plain data holder with no behaviour; its fields are filled in externally.
    /// </summary>
    public GameObject prefab;
    public LevelType type;
    public string title;
    public float bonus;
    public long base_cost;
    public int base_coeff;
    public List<BallSpawner> ballSpawners;
    public UpgradableObject upgradableObject;
}
