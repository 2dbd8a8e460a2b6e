/*
 * Drives one ball spawner. Once its rank is above zero, it runs a loop that restarts the countdown
 * timer, shows or hides the powered-up badge, waits the interval scaled by SpawnManager's speed
 * modifier, and spawns a ball through BallManager. Each spawn may become an extra ball, a
 * double-worth ball or a money ball by chance. Setup must run before SetColors or SetSprite,
 * because it fetches the timer and the badge they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallSpawnerController : MonoBehaviour
{
    // PROPERTIES
    public Color color;
    public Sprite sprite;

    private bool active;
    private bool spawning; // bool to allow for only a single instance of SpawnCountinous
    private float interval;
    private double ballWorth;
    private int rank;
    private int _spawnerNumber;
    private Color _splatterColor;

    /// <summary>
    /// One in a thousand of the spawns that reach this roll become money balls.
    /// </summary>
    private static float _moneyBallRate = 0.001f;

    private BallSpawnerTimer ballSpawnerTimer;
    private GameObject poweredup;

    public int SpawnerNumber
    {
        get { return _spawnerNumber; }
        set { _spawnerNumber = value; }
    }
    public Color SplatterColor
    {
        get { return _splatterColor; }
        set { _splatterColor = value; }
    }

    // METHODS

    public void Spawn() //instantiates a ball
    {
        // Find the position
        Vector3 spawnerPosition = gameObject.transform.position;
        Vector3 spawnPos = new Vector3(spawnerPosition.x,
                                              spawnerPosition.y, 0);

        // Check for boosters
        long countOfBalls = 1;
        long worthMult = 1;
        Color color;
        Color splatterColor;
        double totalWorth;
        bool isMoneyBall = false;
        // Checks run in order and the first that passes wins: extra ball, then double worth, then
        // money ball, else a normal ball.
        if(GameManager.manager.currency.collectionManager.RandomSpawnExtraBall())
        {
            // Spawn two balls
            countOfBalls = 2;
            worthMult = 1;
            color = Color.blue;
            splatterColor = Color.blue;
            // Each of the two blue balls carries the full worth, so this roll also doubles the
            // payout.
            totalWorth = GetBallWorth() * worthMult;
        }
        else if (GameManager.manager.currency.collectionManager.RandomDoubleBallWorth())
        {
            countOfBalls = 1;
            worthMult = 2;
            color = Color.magenta;
            splatterColor = Color.magenta;
            // With a base worth of 10 and a revenue multiplier of 2, GetBallWorth is 20 and this
            // ball is worth 40.
            totalWorth = GetBallWorth() * worthMult;
        }
        else if (Random.Range(0.0f, 1.0f) <= _moneyBallRate)
        {
            countOfBalls = 1;
            worthMult = 1;
            color = this.color;
            splatterColor = _splatterColor;
            totalWorth = GetBallWorth() * worthMult;
            isMoneyBall = true;
        }
        else
        {
            countOfBalls = 1;
            worthMult = 1;
            color = this.color;
            splatterColor = _splatterColor;
            totalWorth = GetBallWorth() * worthMult;
        }

        //  Spawn X balls
        for(int i = 0; i < countOfBalls; i++)
            GameManager.manager.bm.SpawnBall(spawnPos,
                                             sprite, color, splatterColor, totalWorth, _spawnerNumber, isMoneyBall);
    }
    public void SpawnAtPos(Vector3 pos)
    {
        // Always a normal ball, with no bonus rolls, using the pooled spawn path.
        GameManager.manager.bm.SpawnBall(pos,
                                         sprite, color, _splatterColor, GetBallWorth(), _spawnerNumber);
    }

    public void Setup()
    {
        ballSpawnerTimer = gameObject.GetComponent<BallSpawnerTimer>();
        ballSpawnerTimer.Setup();
        ballSpawnerTimer.countdownCircle.gameObject.SetActive(false);
        spawning = false;
        active = false;
        // A fresh spawner has rank 0 and is inactive, so Setup starts no spawning; the interval is
        // random between 1 and 5 s until an upgrade sets it.
        ballWorth = 5;
        rank = 0;
        interval = Random.Range(1.0f, 5.0f);
        FindPoweredup();
    }

    public void SetColors(Color newColor, Color newSplatterColor)
    {
        color = newColor;
        _splatterColor = newSplatterColor;
        ballSpawnerTimer.countdownCircle.color = color;
        UpdateColor();
        // Set poweredup color
        poweredup.GetComponent<Image>().color = _splatterColor;
    }

    public void SetSprite(Sprite newSprite)
    {
        ballSpawnerTimer.countdownCircle.sprite = newSprite;
        sprite = newSprite;
    }
    
    public void SetInterval(float newInterval)
    {
        interval = newInterval;
    }

    public void SetRank(int newRank)
    {
        rank = newRank;
        CheckActiveStatus();
    }

    public void IncreaseValueRank(UpgradableObject upgradableObject)
    {
        rank = upgradableObject.rank;
        SetBallWorth(upgradableObject.GetWorth());
        CheckActiveStatus();
    }
    public void IncreaseIntervalRank(UpgradableObject upgradableInterval)
    {
        SetInterval(upgradableInterval.GetWorthFloatDecreasing());
    }

    public int GetRank()
    {
        return rank;
    }
    
    /// <summary>
    /// Each pass sets the timer to the same interval it then waits, so the countdown ends as the
    /// ball appears. After SetActive(false), the loop still finishes its current wait and spawn
    /// before clearing spawning.
    /// </summary>
    public IEnumerator SpawnContinuous()
    {
        while(active)
        {
            TimerUpdate();
            CheckPoweredup();
            yield return new WaitForSeconds(GetInterval());
            Spawn();
        }
        spawning = false;
    }

    public void SetBallWorth(double worth)
    {
        ballWorth = worth;
    }

    public double GetBallWorth()
    {
        // Base worth times the global revenue multiplier, for example 10 × 1.5 = 15.
        return GetWorth() * GameManager.manager.GetRevenueMultiplier();
    }

    public bool IsUnlocked()
    {
        if (rank == 0)
            return false;
        return true;
    }

    public void SetActive(bool newActive)
    {
        ballSpawnerTimer.countdownCircle.gameObject.SetActive(newActive);
        active = newActive;
    }
    public bool IsActive()
    {
        return active;
    }

    public void CheckPoweredup()
    {
        // Speed modifiers below 0.76 shorten the interval and show the badge: 0.75 shows it, 0.8
        // hides it.
        float poweredupNumber = 0.76f;
        if(SpawnManager.Instance().GetSpeedModifier() < poweredupNumber)
        {
            ShowPoweredup(true);
        }
        else
        {
            ShowPoweredup(false);
        }
    }

    private void ShowPoweredup(bool setActive)
    {
        if(poweredup.activeSelf != setActive)
        {
            poweredup.SetActive(setActive);
        }
    }

    void TimerUpdate()
    {
        ballSpawnerTimer.MaxTime = GetInterval();
        ballSpawnerTimer.Time = 0;
        ballSpawnerTimer.ResetCountdownMenu();
        ballSpawnerTimer.StartCountdown();
    }

    private void FindPoweredup()
    {
        poweredup = transform.Find("Ball Spawner Canvas").Find("Poweredup").gameObject;
        poweredup.SetActive(false);
    }

    void CheckActiveStatus()
    {
        // active is set before the coroutine starts because the loop checks it at once; an already
        // active spawner is left alone, so only one loop runs.
        if (rank > 0 && !active)
        {
            SetActive(true);
            StartCoroutine(SpawnContinuous());
            spawning = true;
        }
    }

    float GetInterval()
    {
        return interval * SpawnManager.Instance().GetSpeedModifier();
    }

    double GetWorth()
    {
        int fallbackWorth = 10;
        double worth = ballWorth;
        // A stored worth of zero or less falls back to 10.
        if (worth < double.Epsilon)
            worth = fallbackWorth;

        return worth;
    }

    void UpdateColor()
    {
        // The spawner's own sprite takes the splatter color, while SetColors gives the countdown
        // circle the ball color.
        gameObject.GetComponent<SpriteRenderer>().color = _splatterColor;
    }

    private void Start()
    {
        // Starts the loop for a spawner made active through SetActive alone, which does not start
        // one itself.
        if (active && !spawning)
        {
            StartCoroutine(SpawnContinuous());
            spawning = true;
        }
    }
}
