/*
 * Abstract list of a world's levels: Setup creates a ColorManager, clears the list and calls the
 * subclass's SetupLevels, which fills it through AddLevel. Get and Count read the list and may
 * only be used after Setup.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Levels : MonoBehaviour
{
    /// <summary>
    /// Prefabs indexed by level index; AddLevel reads its prefab from here.
    /// </summary>
    public List<GameObject> level_prefabs;

    protected List<Level> levels;
    protected ColorManager colorManager;

    public void Setup()
    {
        Debug.Log("[Levels] Setup");

        colorManager = new ColorManager();
        colorManager.Setup();

        levels = new List<Level>();

        SetupLevels();
    }

    protected abstract void SetupLevels();
    
    // Creating a new Level at index with the LevelType, the Upgradable Object and a list of ball spawners
    public void AddLevel(int index, LevelType newType, UpgradableObject newUpgradableObject, List<BallSpawner> newBallSpawners)
    {
        // Indices without a prefab are dropped without notice; levels are appended in call order,
        // so list position matches index only when added from 0 without gaps.
        if (index < level_prefabs.Count)
        {
            levels.Add(new Level
            {
                prefab = level_prefabs[index],
                type = newType,
                upgradableObject = newUpgradableObject,
                ballSpawners = newBallSpawners
            });
        }
    }

    public Level Get(int index)
    {
        // An index past the end returns a new Level with a null title and default fields; a
        // negative index throws from the List indexer.
        if (index < (levels.Count))
        {
            return levels[index];
        }

        return new Level {title = null};
    }

    /// <summary>
    /// Throws before Setup has run, since the list is created there.
    /// </summary>
    public int Count()
    {
        return levels.Count;
    }
}
