/*
 * Builds the column of level prefabs under levelsPanel, each new one placed directly below the
 * last, and keeps player progress and camera limits in step with it. Setup destroys existing level
 * objects and, after a 0.1 s wait, DelayedSetup fetches the world's Levels, spawns the first level
 * at a fixed spot, spawns more based on upgrade progress, computes the play-area edges and applies
 * the saved theme. SpawnLevel is the shared path: it instantiates the prefab, then colours it,
 * recomputes camera limits, registers its upgrade, decides whether it is active and adds ball
 * spawners. nextLevelToSpawn is the index used throughout for colors, player data and upgrades,
 * and maxActiveLevel is used as a child index for the bottom edge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public GameObject levelsPanel;
    public Levels levels;
    public List<Color> colors;
    public Font levelFont;

    private static LevelManager levelManager;
    /// <summary>
    /// Instances in spawn order; since spawning always starts at index 0 and goes up by one, the
    /// list position matches the level index.
    /// </summary>
    private List<GameObject> levelList;
    /// <summary>
    /// During SpawnLevel this holds the index of the level being spawned; SpawnNextLevel increments
    /// it before spawning.
    /// </summary>
    private int nextLevelToSpawn;
    /// <summary>
    /// Reset to 0 right after the first level spawns, then raised by one for each further active
    /// level, so it ends up as the child index of the last active level when active levels come
    /// first.
    /// </summary>
    private int maxActiveLevel;
    public GameObject bottomEdge;
    public Material splatterSurfaceMaterial;
    public Sprite levelUnlockSprite;
    private GameObject lastSpawnedLevel;
    /// <summary>
    /// Set only by SetEdges; the top value is lowered by 8 units from the first background's top.
    /// </summary>
    private float _leftEdge;
    private float _rightEdge;
    private float _topEdge;
    private float _bottomEdge;
    public bool levelsLoaded = false;

    public float LeftEdge
    {
        get { return _leftEdge; }
    }

    public float RightEdge
    {
        get { return _rightEdge; }
    }

    public float TopEdge
    {
        get { return _topEdge; }
    }

    public float BottomEdge
    {
        get { return _bottomEdge; }
    }

    public int MaxActiveLevel
    {
        get { return maxActiveLevel; }
        set { maxActiveLevel = value; }
    }

    public int NextLevelToSpawn
    {
        get { return nextLevelToSpawn; }
        set { nextLevelToSpawn = value; }
    }

    public static LevelManager Instance()
    {
        if (!levelManager)
        {
            levelManager = FindObjectOfType(typeof (LevelManager)) as LevelManager;
            if (!levelManager)
                Debug.LogError("There needs to be one active LevelManager script on a GameObject in your scene.");
        }

        return levelManager;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// levelsLoaded stays false until DelayedSetup finishes. Unity defers Destroy to the end of the
    /// frame, so after the 0.1 s wait the old children are gone before new ones are read by child
    /// index.
    /// </summary>
    public void Setup()
    {
        levelsLoaded = false;
        DestroyCurrLevels();
        levelList = new List<GameObject>();
        StartCoroutine(DelayedSetup(0.1f));
    }

    /// <summary>
    /// Destroys the level objects but keeps levelList and levelsLoaded as they are until the next
    /// Setup.
    /// </summary>
    public void Reset()
    {
        DestroyCurrLevels();
    }

    /// <summary>
    /// Callers must set nextLevelToSpawn to this level's index first, as colour, player data and
    /// upgrade lookups all read it. levelNumber is assigned only after the activity check.
    /// </summary>
    public void SpawnLevel(Level level, Vector3 pos)
    {
        Debug.Log("[LM] Spawn Level " + level.title);

        var nextLevel = level.prefab;
        lastSpawnedLevel = Instantiate(nextLevel, pos, Quaternion.identity,
            levelsPanel.transform);
        levelList.Add(lastSpawnedLevel);

        var lc = lastSpawnedLevel.GetComponent<LevelController>();

        lc.Setup();

        SetBackgroundColor(lc);
        // Recomputed on every spawn because the new level is now the panel's last child, which
        // sets the lower camera limit.
        SetCameraBounds();
        AddLevelToUpgrades(level, lc);
        CheckLevelActive();
        CheckBallSpawners(level);

        lc.levelNumber = nextLevelToSpawn;

        AddSplatterMaterial(lastSpawnedLevel);


        SetObstaclesLayer(lastSpawnedLevel);
    }

    /// <summary>
    /// Places the new level one background height below the last one along this object's up axis;
    /// with the last level at y = -25, a 40-unit-tall background and an unrotated manager, the next
    /// sits at y = -65. Needs a previously spawned level.
    /// </summary>
    public void SpawnNextLevel()
    {
        nextLevelToSpawn++;
        var bg = lastSpawnedLevel.GetComponent<LevelController>().background;
        var ySpriteSize = bg.GetComponent<SpriteRenderer>().bounds.size.y;

        SpawnLevel(levels.Get(nextLevelToSpawn),
            lastSpawnedLevel.transform.position - transform.up * ySpriteSize);
    }

    public int GetLevelsCount()
    {
        return levels.Count();
    }

    /// <summary>
    /// Counts leading levels whose upgradeKey has a nonzero entry in the player's UpgradeKeys,
    /// stopping at the first missing or zero one, then adds 10 and clamps to the level count.
    /// Example: 3 upgraded levels out of 20 gives 13; out of 8 it gives 8.
    /// </summary>
    public int GetCurrLevelsActive()
    {
        var currLevelActive = 0;

        for (var i = 0; i < (levels).Count(); i++)
        {
            var upgradeKey = levels.Get(i).upgradableObject.upgradeKey;
            var currUpgrade = 0;

            if (GameManager.manager.player.data.UpgradeKeys.ContainsKey(upgradeKey))
            {
                currUpgrade = GameManager.manager.player.data.UpgradeKeys[upgradeKey];
            }

            if (currUpgrade == 0)
            {
                break;
            }

            currLevelActive++;
        }

        currLevelActive += 10;

        currLevelActive = (int) Mathf.Clamp(currLevelActive, 0, levels.Count());

        return currLevelActive;
    }

    /// <summary>
    /// Recomputes all four edges, not only the bottom one.
    /// </summary>
    public void SetBottomEdge()
    {
        SetEdges();
    }

    /// <summary>
    /// Returns null past the end of the spawned list; a negative index throws from the List
    /// indexer.
    /// </summary>
    public GameObject GetLevel(int index)
    {
        return index < levelList.Count ? levelList[index] : null;
    }

    /// <summary>
    /// Only direct children of the prefab's "Obstacles" child are retagged and moved to
    /// ObstacleLayer; deeper descendants keep their tag and layer, and a prefab without that child
    /// is skipped.
    /// </summary>
    private void SetObstaclesLayer(GameObject level)
    {
        var obstacles = level.transform.Find("Obstacles");

        if (obstacles != null)
        {
            foreach (Transform obstacle in obstacles)
            {
                obstacle.tag = "Obstacle";
                obstacle.gameObject.layer = LayerMask.NameToLayer("ObstacleLayer");
            }
        }
    }

    /// <summary>
    /// Registers the level's upgradable object with UpgradeManager, then reads the entry back by
    /// its index to set the level's ball value from its worth.
    /// </summary>
    private void AddLevelToUpgrades(Level level, LevelController levelController)
    {
        var levelUpgrades = UpgradeManager.Instance().levelUpgrades;
        levelUpgrades.Add(level.upgradableObject);
        var upgrade = levelUpgrades.Get(level.upgradableObject.index);
        levelController.UpdateBallValue(upgrade.upgradableObject.GetWorthLevel());
    }

    /// <summary>
    /// When spawners are listed, the prefab must contain a child named "BallSpawners" to parent
    /// them under.
    /// </summary>
    private void CheckBallSpawners(Level level)
    {
        if (level.ballSpawners != null && level.ballSpawners.Count > 0)
        {
            SpawnManager.Instance()
                .SpawnBallSpawners(level.ballSpawners, lastSpawnedLevel.transform.Find("BallSpawners").transform);
        }
    }

    /// <summary>
    /// Levels must be fetched and set up before any spawn, and edges are computed only after all
    /// spawns because SetEdges reads the child at MaxActiveLevel.
    /// </summary>
    IEnumerator DelayedSetup(float time)
    {
        yield return new WaitForSeconds(time);
        levels = WorldManager.Instance().GetLevels();
        levels.Setup();

        nextLevelToSpawn = 0;
        SpawnFirstLevel();
        SpawnAddLevels();
        SetBottomEdge();
        SetCurrentTheme();

        levelsLoaded = true;
    }

    private void SetCurrentTheme()
    {
        ThemeManager.Instance().SetupThemes();
        ThemeManager.Instance().SetTheme(GameManager.manager.player.persistentData.CurrentTheme);
    }

    private void AddSplatterMaterial(GameObject lvl)
    {
        SpriteRenderer[] sprs = lvl.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spr in sprs)
        {
        }
    }

    /// <summary>
    /// The player's Levels list has one entry per level ever spawned; an index at or beyond its
    /// count means this level is new and an entry is appended, keeping list position equal to level
    /// index.
    /// </summary>
    private void CheckLevelActive()
    {
        if (nextLevelToSpawn >= GameManager.manager.player.data.Levels.Count)
        {
            // First time the level is being spawned
            HandleNewLevel();
        }
        else
        {
            // level has been spawned before
            HandleOldLevel();
        }
    }

    private void HandleNewLevel()
    {
        print("[LM] HandleNewLevel");

        // Level 0 is stored as 1 and made active; every other new level is stored as 0 and starts
        // inactive.
        if (nextLevelToSpawn == 0)
        {
            // Adds the first upgradable object (ex: one ball)
            GameManager.manager.player.data.Levels.Add(1); // Level 1 is active on default

            SetLevelActive(lastSpawnedLevel, true);
            maxActiveLevel++;
        }
        else
        {
            GameManager.manager.player.data.Levels.Add(0); // Level nextlevelToSpawn is not active
            SetLevelActive(lastSpawnedLevel, false);
        }
    }

    /// <summary>
    /// Uses the rank of the UpgradeManager entry at this index, registered moments earlier by
    /// AddLevelToUpgrades; any rank above 0 makes the level active.
    /// </summary>
    private void HandleOldLevel()
    {
        Debug.Log("[LM] HandleOldLevel");
        print("Nextlvltospawn: " + nextLevelToSpawn);
        var obj = UpgradeManager.Instance().levelUpgrades.Get(nextLevelToSpawn).upgradableObject;
        var rank = obj.rank;
        Debug.Log("[LM] Level: "+nextLevelToSpawn+", Rank: " + rank);

        if (rank > 0)
        {
            SetLevelActive(lastSpawnedLevel, true);
            maxActiveLevel++;
        }
        else
        {
            SetLevelActive(lastSpawnedLevel, false);
        }
    }

    private void SetBackgroundColor(LevelController levelController)
    {
        // Levels past the end of colors keep the prefab's own background colour; the font is
        // applied to every level.
        if (colors.Count > nextLevelToSpawn)
            levelController.SetBackgroundColor(colors[nextLevelToSpawn]);
        levelController.SetLevelFont(levelFont);
    }


    private void SetLevelActive(GameObject spawnedLevel, bool active)
    {
        spawnedLevel.GetComponent<LevelController>().Active = active;
    }

    /// <summary>
    /// Iterating the panel's children while destroying them works because Destroy takes effect only
    /// at the end of the frame.
    /// </summary>
    private void DestroyCurrLevels()
    {
        Debug.Log("[LevelManager] DestroyCurrLevels");
        foreach (Transform child in levelsPanel.transform)
        {
            Debug.Log("[LevelManager] Destroying child: " + child.name);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Centred horizontally on the main camera's view, at a fixed y of -25. The level is forced
    /// active whatever CheckLevelActive decided, and maxActiveLevel is reset afterwards so the
    /// first level counts as index 0.
    /// </summary>
    private void SpawnFirstLevel()
    {
        var worldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.00f, 0.0f));

        var spawnPosition = new Vector3(worldPoint.x,
            -25f, 0);

        SpawnLevel(levels.Get(nextLevelToSpawn), spawnPosition);

        SetLevelActive(lastSpawnedLevel, true);

        maxActiveLevel = 0;
    }

    /// <summary>
    /// The loop starts at 1 because the first level already exists, so the total spawned equals
    /// levelsToSpawn; 13 gives 12 more calls.
    /// </summary>
    private void SpawnAddLevels()
    {
        var levelsToSpawn = GetCurrLevelsActive();
        print("[LM] Levels to spawn: "+levelsToSpawn+ " total count: " +levels.Count());

        for (var i = 1; i < levelsToSpawn; i++)
        {
            SpawnNextLevel();
        }
    }

    /// <summary>
    /// Reads the first child of the first and last level as a SpriteRenderer; the upper limit is
    /// that sprite's top minus 20, the lower limit the last level's sprite bottom minus 20, and
    /// each limit takes that sprite's colour.
    /// </summary>
    private void SetCameraBounds()
    {
        var level1 = levelsPanel.transform.GetChild(0).gameObject;

        GameManager.manager.cameraController.UpperLimit =
            level1.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.max.y - 20;
        GameManager.manager.cameraController.UpperColor =
            level1.transform.GetChild(0).GetComponent<SpriteRenderer>().color;

        var levelN = levelsPanel.transform.GetChild(levelsPanel.transform.childCount - 1).gameObject;

        GameManager.manager.cameraController.LowerLimit =
            levelN.transform.GetChild(0).GetComponent<SpriteRenderer>().bounds.min.y - 20;
        GameManager.manager.cameraController.LowerColor =
            levelN.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
    }

    /// <summary>
    /// Left, right and top come from the first level's background; bottom comes from the background
    /// of the child at MaxActiveLevel. With MaxActiveLevel 2, the third level's background bottom
    /// becomes the bottom edge.
    /// </summary>
    private void SetEdges()
    {
        var bg = levelsPanel.transform.GetChild(0).GetComponent<LevelController>().background;
        var spr = bg.GetComponent<SpriteRenderer>();
        _leftEdge = spr.bounds.min.x;
        _rightEdge = spr.bounds.max.x;
        _topEdge = spr.bounds.max.y;
        _topEdge -= 8;

        bg = levelsPanel.transform.GetChild(MaxActiveLevel)
            .GetComponent<LevelController>().background;
        spr = bg.GetComponent<SpriteRenderer>();
        _bottomEdge = spr.bounds.min.y;
    }
}
