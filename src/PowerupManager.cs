/*
 * Manages powerups bought with gems, each lasting for a stack of purchased time. Each powerup's
 * end time is kept in GameManager.manager.player.data.Timers under a per-type string key, so the
 * state lives in player data rather than in this object. Setup fills the per-type durations and
 * stack limits, and SetTimer registers a countdown display per type. CheckPowerUps needs a timer
 * registered for all four timed types. A purchase extends the end time up to a cap, and the
 * modifier getters turn whether a powerup is running into multipliers for other systems.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour {
  private static PowerupManager powerUpManager;

  bool checkingPowerups;

  // Powerup durations and max
  private Dictionary<PowerupType, int> reward_duration;
  /// <summary>
  /// reward_duration holds the seconds added per purchase and reward_max how many purchases can
  /// stack; the cap on remaining time is their product.
  /// </summary>
  private Dictionary<PowerupType, int> reward_max;

  //Powerups
  private Dictionary<PowerupType, CountdownTimer> rewardTimers;

  //Animations
  Tweener _menuPunchAnimation;

  public static PowerupManager Instance() {
    if (!powerUpManager) {
      powerUpManager = FindObjectOfType(typeof(PowerupManager)) as PowerupManager;
      if (!powerUpManager)
        Debug.LogError("There needs to be one active PowerupManager script on a GameObject in your scene.");
    }
    return powerUpManager;
  }

  public void Setup() {
    Debug.Log("[PUM] Setup");
    checkingPowerups = false;
    rewardTimers = new Dictionary<PowerupType, CountdownTimer>();
    reward_duration = new Dictionary<PowerupType, int>();
    reward_max = new Dictionary<PowerupType, int>();

    // Example: income adds 7200 s per purchase and stacks to 5, for a cap of 36000 s; the other
    // three add 300 s and stack to 4, for a cap of 1200 s.
    reward_duration[PowerupType.income] = 120 * 60;
    reward_max[PowerupType.income] = 5;
    reward_duration[PowerupType.speed_spawners] = 5 * 60;
    reward_max[PowerupType.speed_spawners] = 4;
    reward_duration[PowerupType.gravity] = 5 * 60;
    reward_max[PowerupType.gravity] = 4;
    reward_duration[PowerupType.chance_destroy] = 5 * 60;
    reward_max[PowerupType.chance_destroy] = 4;
  }

  public void SetTimer(PowerupType type, CountdownTimer countdownTimer) {
    Debug.Log("[PUM] SetTimer " + type);
    // The ad type is skipped and gets no timer; each timed type stores the given timer and calls
    // its Setup.
    switch (type) {
      case PowerupType.ad:
        break;
      case PowerupType.income:
        rewardTimers[PowerupType.income] = countdownTimer;
        rewardTimers[PowerupType.income].Setup();
        break;
      case PowerupType.speed_spawners:
        rewardTimers[PowerupType.speed_spawners] = countdownTimer; 
        rewardTimers[PowerupType.speed_spawners].Setup();
        break;
      case PowerupType.gravity:
        rewardTimers[PowerupType.gravity] = countdownTimer;
        rewardTimers[PowerupType.gravity].Setup();
        break;
      case PowerupType.chance_destroy:
        rewardTimers[PowerupType.chance_destroy] = countdownTimer; 
        rewardTimers[PowerupType.chance_destroy].Setup();
        break;
    }
  }

  public void TryToPurchase(PowerupType type, int cost) {
    // Gems are spent only when both checks pass; SetPowerUpActive then extends the end time and
    // restarts the countdown display.
    if (GameManager.manager.gemsManager.Enough(cost) && !IsPowerUpMaxed(type)) {
      GameManager.manager.gemsManager.Purchase(cost);
      SetPowerUpActive(type);
    }
  }

  public float GetSpeedSpawnersModifier() {
    float multiplier = 1.0f;
    float modification = 0.75f;
    DateTime endTime = GetTimeFromDictionary(PowerupType.speed_spawners);
    // Unlike the other modifiers, this one needs more than one second left, so 0.75 applies only
    // until the final second.
    return ((endTime - DateTime.Now).TotalSeconds > 1) ? modification : multiplier;
  }

  public float GetGravityModifier() {
    float multiplier = 1.0f;
    float modification = 0.9f;
    DateTime endTime = GetTimeFromDictionary(PowerupType.gravity);
    return (endTime > DateTime.Now) ? modification : multiplier;
  }

  public float GetChanceDestroyModifier() {
    float multiplier = 1.0f;
    float modification = 0.0f;
    DateTime endTime = GetTimeFromDictionary(PowerupType.chance_destroy);
    return (endTime > DateTime.Now) ? modification : multiplier;
  }

  /// <summary>
  /// A type without a case gets a default AdsButton. Durations use integer division of seconds by
  /// 60, e.g. 7200 / 60 gives "120m" and 300 / 60 gives "5m".
  /// </summary>
  public AdsButton GetButton(PowerupType powerUpType) {
    AdsButton myData = new AdsButton();
    LocalizationManager localizationManager = LocalizationManager.Instance();
    switch (powerUpType) {
      case PowerupType.ad:
        myData.title = localizationManager.GetLocalizedValue("powerup_title_1_1");
        myData.title_short = "G";
        myData.modifier = "100G";
        myData.duration = "30s";
        myData.cost = 0;
        break;
      case PowerupType.income:
        myData.title = localizationManager.GetLocalizedValue("powerup_title_1_5");
        myData.title_short = "Er";
        myData.modifier = "100%";
        myData.duration = (reward_duration[PowerupType.income] / 60).ToString() + "m";
        myData.cost = 100;
        break;
      case PowerupType.speed_spawners:
        myData.title = localizationManager.GetLocalizedValue("powerup_title_1_4");
        myData.title_short = "Sp";
        myData.modifier = "25%";
        myData.duration = (reward_duration[PowerupType.speed_spawners] / 60).ToString() + "m";
        myData.cost = 100;
        break;
      case PowerupType.gravity:
        myData.title = localizationManager.GetLocalizedValue("powerup_title_1_2");
        myData.title_short = "Gr";
        myData.modifier = "10%";
        myData.duration = (reward_duration[PowerupType.gravity] / 60).ToString() + "m";
        myData.cost = 100;
        break;
      case PowerupType.chance_destroy:
        myData.title = localizationManager.GetLocalizedValue("powerup_title_1_3");
        myData.title_short = "Ba";
        myData.modifier = "100%";
        myData.duration = (reward_duration[PowerupType.chance_destroy] / 60).ToString() + "m";
        myData.cost = 100;
        break;
    }
    return myData;
  }

  public bool IsPowerupActive(PowerupType type) {
    // The comparison is strictly later than now, and a missing timer reads as now, so it counts as
    // inactive.
    return (GetTimeFromDictionary(type) > DateTime.Now);
  }

  public DateTime GetPowerupEndTime(PowerupType type) {
    return GetTimeFromDictionary(type);
  }

  /// <summary>
  /// Call this only after SetTimer has run for all four types, because each check indexes
  /// rewardTimers by type.
  /// </summary>
  public void CheckPowerUps() {
    CheckPowerUp(PowerupType.income);
    CheckPowerUp(PowerupType.speed_spawners);
    CheckPowerUp(PowerupType.gravity);
    CheckPowerUp(PowerupType.chance_destroy);
  }

  private string GetDictionaryKey(PowerupType type) {
    string key;
    switch (type) {
      case PowerupType.income:
        key = "powerupIncome";
        break;
      case PowerupType.speed_spawners:
        key = "powerupSpeedSpawners";
        break;
      case PowerupType.gravity:
        key = "powerupGravity";
        break;
      case PowerupType.chance_destroy:
        key = "powerupChanceDestroy";
        break;
      default:
        key = string.Empty;
        break;
    }
    return key;
  }

  /// <summary>
  /// A missing key yields the current time. For income, the later of the stored timer and
  /// RevenueTimer wins; e.g. a RevenueTimer 10 minutes ahead beats a stored timer 5 minutes ahead.
  /// </summary>
  private DateTime GetTimeFromDictionary(PowerupType type) {
    string key = GetDictionaryKey(type);
    if (type == PowerupType.income) {
      DateTime incomeBoostTimer = GameManager.manager.player.data.Timers.ContainsKey(key) ? GameManager.manager.player.data.Timers[key] : DateTime.Now;
      return (GameManager.manager.player.data.RevenueTimer > incomeBoostTimer) ? GameManager.manager.player.data.RevenueTimer : incomeBoostTimer;
    }
    return GameManager.manager.player.data.Timers.ContainsKey(key) ? GameManager.manager.player.data.Timers[key] : DateTime.Now;

  }

  /// <summary>
  /// Shows an idle countdown: zero time left, with MaxTime at the cap, e.g. 300 * 4 = 1200 for
  /// gravity.
  /// </summary>
  private void SetDefaultTimer(CountdownTimer rewardTimer, int duration, int max) {
    rewardTimer.ResetCountdownMenu();
    rewardTimer.Time = 0;
    rewardTimer.MaxTime = duration * max;
    rewardTimer.countdownText.text = "0:00";
  }
  private void CheckPowerUp(PowerupType type) {
    Debug.Log("[PUM] CheckPowerUp " + type);
    CountdownTimer rewardTimer = rewardTimers[type];

    // An active powerup is restored with startup true, which restarts its countdown from the
    // stored end time without adding time.
    if (IsPowerupActive(type)) {
      SetPowerUpActive(type, true);
    } else {
      SetDefaultTimer(rewardTimer, reward_duration[type], reward_max[type]);
    }

    // Gravity is pushed to BallManager whether the powerup is active or not, so an expired one
    // returns the multiplier to 1.0.
    switch (type) {
      case PowerupType.gravity:
        BallManager.Instance().UpdateBallGravity(GetGravityModifier());
        break;
      case PowerupType.chance_destroy:
        break;
    }
  }
  private void SetPowerUpActive(PowerupType type, bool startup = false) {
    Debug.Log("[PM] SetPowerUpActive: " + type);
    DateTime myTime = GetTimeFromDictionary(type);
    string key = GetDictionaryKey(type);
    // The extended or capped end time is written back to Timers, which every modifier check reads.
    GameManager.manager.player.data.Timers[key] = PowerUp(myTime, rewardTimers[type], type, startup);
  }

  private bool IsPowerUpMaxed(PowerupType type) {
    long duration = reward_duration[type];
    long max = reward_max[type];
    DateTime myTime = GetTimeFromDictionary(type);
    // Further purchases are refused once the remaining time reaches duration * (max - 1), e.g. 300
    // * 3 = 900 s for speed_spawners or 7200 * 4 = 28800 s for income.
    return myTime >= DateTime.Now.AddSeconds(duration * (max - 1));
  }

  private DateTime PowerUp(DateTime myTime, CountdownTimer rewardTimer, PowerupType type, bool startup) {
    int duration = reward_duration[type];
    int boost = reward_duration[type];
    int max = reward_max[type];

    MonoBehaviour.print("[UIManager] PowerUp");

    // On the purchase path, an expired end time restarts from now and a running one is extended;
    // e.g. 600 s left on gravity plus 300 gives 900 s.
    if (!startup) {
      if (myTime <= DateTime.Now.AddSeconds(duration * max)) {
        MonoBehaviour.print("[UIManager] PowerUp: Increasing Time: " + myTime);
        if (myTime < DateTime.Now) {
          myTime = DateTime.Now.AddSeconds(boost);
        } else {
          myTime = myTime.AddSeconds(boost);
        }
        MonoBehaviour.print("[UIManager] PowerUp: New Time: " + myTime);
      }
    }
    // The cap applies in both modes, so an end time 1500 s ahead for gravity is cut back to now +
    // 1200 s.
    if (myTime >= DateTime.Now.AddSeconds(duration * max)) {
      MonoBehaviour.print("[UIManager] PowerUp: Capping Time");
      myTime = DateTime.Now.AddSeconds(duration * max);
    }

    TimeSpan difference = myTime - DateTime.Now;
    rewardTimer.ResetCountdownMenu();
    rewardTimer.Time = (float)difference.TotalSeconds;
    rewardTimer.EndTime = myTime;
    rewardTimer.MaxTime = duration * max;
    rewardTimer.StartCountdown();
    return myTime;
  }
}
