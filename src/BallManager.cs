/*
 * Pools ball and splatter objects, spawns balls with their look, worth and gravity, and saves and
 * restores the live balls in the player's data. Setup must run first: it creates both pool lists
 * and starts DelayedSetup, which waits for the levels to load and then respawns the saved balls.
 * Spawning takes a ball from inactiveBalls when one exists; BallController adds to that list when
 * a ball dies. Only the velocity overload, used for restoring full saves, always instantiates, and
 * only where CheckPos finds free space.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour
{
    public GameObject ballPrefab;

    private static BallManager ballManager;

    private List<GameObject> inactiveBalls;
    private List<Splatter> inactiveSplatters;

    public GameObject ballsPanel;
    public GameObject splatterPanel;
    public Splatter splatterPrefab;

    /// <summary>
    /// Caps both saving and restoring at 4000 balls; any balls past that are dropped.
    /// </summary>
    private static int _countOfBallsToSpawn = 4000;

    /// <summary>
    /// Finds the scene's BallManager on first call and caches it; if none exists it logs an error
    /// and returns null.
    /// </summary>
    public static BallManager Instance()
    {
        if (!ballManager)
        {
            ballManager = FindObjectOfType(typeof(BallManager)) as BallManager;
            if(!ballManager)
            {
                Debug.LogError("There needs to be one active BallManager script on a GameObject in your scene.");
            }
        }
        return ballManager;
    }

    /// <summary>
    /// Pooled inactive balls stay children of ballsPanel, so destroying every child removes them as
    /// well and the new empty list matches. The splatter pool is left untouched.
    /// </summary>
    public void Reset()
    {
        inactiveBalls = new List<GameObject>();

        foreach (Transform child in ballsPanel.transform) {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void SpawnBall(Vector3 pos,
        Sprite sprite, Color color, Color splatterColor, double worth, int spawnerNumber)
    {
        // A pooled or new ball gets a small random push.
        GameObject ball = (InstantiateBall(pos));
        ball.GetComponent<BallController>().SetColor(color);
        ball.GetComponent<BallController>().SplatterColor = splatterColor;
        ball.GetComponent<BallController>().SetSprite(sprite);
        ball.GetComponent<BallController>().SetWorth(worth);
        ball.GetComponent<BallController>().Splatter = splatterPrefab;
        ball.GetComponent<BallController>().SpawnerNumber = spawnerNumber;
        ball.GetComponent<Rigidbody2D>().gravityScale = PowerupManager.Instance().GetGravityModifier();
    }

    public void SpawnBall(Vector3 pos,
        Sprite sprite, Color color, Color splatterColor, double worth, int spawnerNumber, bool isMoneyBall)
    {
        GameObject ball = (InstantiateBall(pos));
        var ballController = ball.GetComponent<BallController>();
        ball.GetComponent<BallController>().SetColor(color);
        ball.GetComponent<BallController>().SplatterColor = splatterColor;
        ball.GetComponent<BallController>().SetSprite(sprite);
        ball.GetComponent<BallController>().SetWorth(worth);
        ball.GetComponent<BallController>().Splatter = splatterPrefab;
        ball.GetComponent<BallController>().SpawnerNumber = spawnerNumber;
        // Sets the flag last; true starts the star pulse with the splatter color assigned just
        // above.
        ballController.IsMoneyBall = isMoneyBall;
        ball.GetComponent<Rigidbody2D>().gravityScale = PowerupManager.Instance().GetGravityModifier();
    }

    public void SpawnBall(Vector3 pos,
        Sprite sprite, Color color, Color splatterColor, double worth, int spawnerNumber, Vector2 velocity)
    {
        // May return null when CheckPos finds the spot occupied; the ball is then not spawned at
        // all.
        GameObject ball = InstantiateBall(pos, velocity);
        if (ball != null)
        {
            ball.GetComponent<BallController>().SetColor(color);
            ball.GetComponent<BallController>().SplatterColor = splatterColor;
            ball.GetComponent<BallController>().SetSprite(sprite);
            ball.GetComponent<BallController>().SetWorth(worth);
            ball.GetComponent<BallController>().Splatter = splatterPrefab;
            ball.GetComponent<BallController>().SpawnerNumber = spawnerNumber;
            ball.GetComponent<Rigidbody2D>().gravityScale = PowerupManager.Instance().GetGravityModifier();
        }
    }

    public void SaveBallDataSimple()
    {
        // Saves only alive balls: GetComponentsInChildren skips inactive pooled balls, and IsAlive
        // skips dying ones. The simple form keeps only the spawner and position; worth is looked
        // up again on load.
        List<BallSaveDataSimple> ballsData = new List<BallSaveDataSimple>();
        BallSaveDataSimple saveDataBall;

        int countOfBallsSpawned = 0;
        foreach (BallController ballController in ballsPanel.GetComponentsInChildren<BallController>())
        {
            if (countOfBallsSpawned < _countOfBallsToSpawn && ballController.IsAlive())
            {
                saveDataBall = new BallSaveDataSimple();
                saveDataBall.spawnerNumber = ballController.SpawnerNumber;
                saveDataBall.posX = ballController.transform.position.x;
                saveDataBall.posY = ballController.transform.position.y;
                ballsData.Add(saveDataBall);
                countOfBallsSpawned++;
            }
        }

        GameManager.manager.player.data.BallsDataSimple = ballsData;
    }
    public void SaveBallsData()
    {
        List<BallSaveData> ballsData = new List<BallSaveData>();
        BallSaveData saveDataBall;

        int countOfBallsSpawned = 0;
        foreach (BallController ballController in ballsPanel.GetComponentsInChildren<BallController>())
        {
            if (countOfBallsSpawned < _countOfBallsToSpawn && ballController.IsAlive())
            {
                saveDataBall = new BallSaveData();

                saveDataBall.spawnerNumber = ballController.SpawnerNumber;
                // The full form also keeps worth and velocity, so a restored ball continues as it
                // was.
                saveDataBall.worthDouble = ballController.GetWorth();
                saveDataBall.posX = ballController.transform.position.x;
                saveDataBall.posY = ballController.transform.position.y;

                Vector2 velocity =
                    ballController.transform.gameObject.GetComponent<Rigidbody2D>().velocity;

                saveDataBall.velocityX = velocity.x;
                saveDataBall.velocityY = velocity.y;
                ballsData.Add(saveDataBall);
                countOfBallsSpawned++;
            }
        }
        GameManager.manager.player.data.BallsData = ballsData;
    }

    // Used for when gravity updates
    public void UpdateBallGravity(float modifier)
    {
        // Only active balls are found; inactive pooled ones get the current modifier when
        // SpawnBall reuses them.
        Rigidbody2D[] balls = ballsPanel.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < balls.Length; i++)
        {
            Rigidbody2D ball = balls[i];
            ball.gravityScale = modifier;
        }
    }

    // For pooling
    public void Setup()
    {
        Debug.Log("[BM] Setup");
        inactiveBalls = new List<GameObject>();
        inactiveSplatters = new List<Splatter>();
        // Restoring is deferred to a coroutine so it runs after the levels exist.
        StartCoroutine(DelayedSetup(0.1f));
        
    }

    public void AddToInactiveBalls(GameObject ball)
    {
        inactiveBalls.Add(ball);
    }

    public void AddToInactiveSplatters(Splatter splatter)
    {
        inactiveSplatters.Add(splatter);
    }

    // For easily spawning splatter
    public void SpawnSplatter(Vector3 pos, Splatter original, Color color)
    {
        Splatter splatter;

        // Reuses the oldest pooled splatter when there is one; otherwise a new one is created
        // under splatterPanel at the position.
        if (inactiveSplatters.Count > 0)
        {
            splatter = inactiveSplatters[0];
            inactiveSplatters.RemoveAt(0);
        }
        else
        {
            splatter = Instantiate(original, pos, Quaternion.identity, Instance().splatterPanel.transform);
        }

        // Every splatter, new or reused, starts at scale (2, 2, 1) before Setup is given the
        // position and color.
        splatter.gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
        splatter.Setup(pos, color, false);
    }

    // Check inactiveBalls first before instantiating
    GameObject GetInactiveBallOrSpawn(Vector3 pos)
    {
        // Reuse undoes what AnimateDeath did to a dying ball: the static body becomes dynamic and
        // the collider is enabled again before activation.
        if (inactiveBalls.Count > 0)
        {
            GameObject ball = inactiveBalls[0];
            inactiveBalls.RemoveAt(0);
            ball.transform.position = pos;
            ball.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            ball.GetComponent<CircleCollider2D>().enabled = true;
            ball.SetActive(true);
            return ball;
        }
        else
        {
            return Instantiate(ballPrefab, pos, Quaternion.identity, ballsPanel.transform);
        }
    }

    void AddRandomForce(GameObject obj)
    {
        // Both components lie in 0 to 1, so the push is never leftward or downward.
        Vector2 force = new Vector2(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        obj.GetComponent<Rigidbody2D>().AddForce(force);
    }

    GameObject InstantiateBall(Vector3 pos)
    {
        GameObject ball = GetInactiveBallOrSpawn(pos);
        AddRandomForce(ball);
        return ball;
    }

    GameObject InstantiateBall(Vector3 pos, Vector2 velocity)
    {
        // Unlike InstantiateBall(pos), this path never takes a pooled ball.
        if (CheckPos(pos))
        {
            var obj = GameObject.Instantiate(ballPrefab, pos, Quaternion.identity, ballsPanel.transform);
            obj.GetComponent<Rigidbody2D>().velocity = velocity;
            return obj;
        }
        else
        {
            return null;
        }
    }

    bool CheckPos(Vector3 pos)
    {
        // Any collider on the obstacle or ball layers within 0.5 units of the point counts as
        // occupied; only an empty result allows the spawn.
        float radius = 0.5f;
        Vector2 pos2 = new Vector2(pos.x, pos.y);
        // Layer indices are turned into bit flags and OR-ed, so one query checks both layers.
        int obstacleLayerMask = 1 << LayerMask.NameToLayer("ObstacleLayer");
        int ballLayerMask = 1 << LayerMask.NameToLayer("BallLayer");
        int layerMask = obstacleLayerMask | ballLayerMask;
        Collider2D[] results = Physics2D.OverlapCircleAll(pos2, radius, layerMask);
        if (results.Length > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void SpawnSavedBall(BallSaveData bsd)
    {
        Vector3 ballPos = new Vector3(bsd.posX, bsd.posY, 0);
        // Theme arrays are indexed by spawner number, so a saved number must fall within the
        // current theme's arrays.
        Theme theme = ThemeManager.Instance().themes[GameManager.manager.player.persistentData.CurrentTheme];
        SpawnBall(ballPos, theme.ballSprites[bsd.spawnerNumber], theme.ballColors[bsd.spawnerNumber],
            theme.splatterColors[bsd.spawnerNumber], bsd.worthDouble, bsd.spawnerNumber,
            new Vector2(bsd.velocityX, bsd.velocityY));
    }

    void SpawnSavedBall(BallSaveDataSimple ballSaveData)
    {
        Vector3 ballPos = new Vector3(ballSaveData.posX, ballSaveData.posY, 0);
        Theme theme = ThemeManager.Instance().themes[GameManager.manager.player.persistentData.CurrentTheme];
        // Worth comes from the spawner's current value rather than from the save, and the ball
        // uses the pooled path with a random push and no free-space check.
        SpawnBall(ballPos, theme.ballSprites[ballSaveData.spawnerNumber], theme.ballColors[ballSaveData.spawnerNumber],
            theme.splatterColors[ballSaveData.spawnerNumber], SpawnManager.Instance().
            GetSpawnerValue(ballSaveData.spawnerNumber), ballSaveData.spawnerNumber);
    }

    void LogOuputSpawnedBalls(Dictionary<int, int> listBalls)
    {
        string logOutput = "Balls Spawned\n";

        foreach (KeyValuePair<int, int> entry in listBalls)
        {
            // Builds one line per spawner, for example "Spawner: 0 count: 3", and the result is
            // logged once.
            logOutput += "Spawner: " + entry.Key + " count: " + entry.Value + "\n";
        }

        Debug.Log(logOutput);
    }
    void IterateThroughSavedBalls()
    {
        Dictionary<int, int> listBalls = new Dictionary<int, int>();
        int countOfBallsSpawned = 0;
        // Full data wins whenever it holds any entry; the simple list is read only when BallsData
        // is empty.
        if(GameManager.manager.player.data.BallsData.Count > 0)
        {
            foreach (BallSaveData bsd in GameManager.manager.player.data.BallsData)
            {
                if (countOfBallsSpawned < _countOfBallsToSpawn)
                {
                    SpawnSavedBall(bsd);
                    // Counts balls per spawner number, starting a missing key at 1.
                    listBalls[bsd.spawnerNumber] = listBalls.ContainsKey(bsd.spawnerNumber) ? listBalls[bsd.spawnerNumber] + 1 : 1;
                    countOfBallsSpawned++;
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            foreach (BallSaveDataSimple ballSaveData in GameManager.manager.player.data.BallsDataSimple)
            {
                if (countOfBallsSpawned < _countOfBallsToSpawn)
                {
                    SpawnSavedBall(ballSaveData);
                    listBalls[ballSaveData.spawnerNumber] = listBalls.ContainsKey(ballSaveData.spawnerNumber) ?
                        listBalls[ballSaveData.spawnerNumber] + 1 : 1;
                    countOfBallsSpawned++;
                }
                else
                {
                    break;
                }
            }
        }

        LogOuputSpawnedBalls(listBalls);
    }

    /// <summary>
    /// Waits the given delay, then polls every 0.25 s until LevelManager reports the levels loaded,
    /// and only then respawns the saved balls.
    /// </summary>
    IEnumerator DelayedSetup(float time)
    {
        float delay = 0.25f;
        yield return new WaitForSeconds(time);
        while (!LevelManager.Instance().levelsLoaded)
        {
            yield return new WaitForSeconds(delay);
        }
        IterateThroughSavedBalls();
    }
}
