/*
 * Creates and tracks the ball spawners and controls a temporary spawn-speed boost.
 * SpawnBallSpawners instantiates a prefab for each BallSpawner entry, configures it, adds it to
 * the list and registers its upgrade. When the list grows past the player's saved spawner ranks, a
 * zero rank is appended. Random and highest-ball spawning choose among list indices up to the last
 * unlocked spawner. SpeedUp piles boost into speedToAdd and starts the SlowDown coroutine. That
 * coroutine drops speed by the boost, shows it on the UI, and recovers it a little each frame.
 * GetSpeedModifier combines speed with the powerup modifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject ballSpawnerPrefab;
    public List<BallSpawnerController> ballSpawnerControllers;
    
    public static SpawnManager spawnManager;

    float speed; //the lower the number the faster the spawning
    float speedToAdd;
    bool slowing;
    
    public static SpawnManager Instance()
    {
        // The instance is looked up in the scene only when no cached instance is held. If none is
        // found, an error is logged and null is returned.
        if (!spawnManager)
        {
            spawnManager = FindObjectOfType(typeof (SpawnManager)) as SpawnManager;
            if (!spawnManager)
            {
                Debug.LogError("There needs to be one active SpawnManager script on a GameObject in your scene.");
            }
        }
 
        return spawnManager;
    }

    public void Reset() {
        ResetSlowDown();
        ballSpawnerControllers = new List<BallSpawnerController>();
    }
    
    public void SpawnBallSpawners(List<BallSpawner> ballSpawners, Transform parent_transform) {
        ResetSlowDown();
        for (int i = 0; i < ballSpawners.Count; i++) {
            BallSpawner ballSpawner = ballSpawners[i];
            SpawnBallSpawner(ballSpawner, parent_transform, i);
        }
    }
    public void SpawnBallSpawner (BallSpawner ballSpawner, Transform parent_transform, int index) {
        GameObject new_spawner = Instantiate(ballSpawnerPrefab, ballSpawner.position, Quaternion.identity, parent_transform);
        // The local position is reapplied after parenting, so the data position is treated as
        // relative to the parent transform rather than as a world position.
        new_spawner.transform.localPosition = ballSpawner.position;
        BallSpawnerController new_spawner_controller = new_spawner.GetComponent<BallSpawnerController>();

        new_spawner_controller.Setup();
        new_spawner_controller.SetColors(ballSpawner.color, ballSpawner.splatterColor);
        new_spawner_controller.SetInterval(ballSpawner.interval);
        new_spawner_controller.SetSprite(ballSpawner.sprite);
        Debug.Log("[SM] Spawn Ball Spawner: " + ballSpawner.spawnerNumber);
        new_spawner_controller.SpawnerNumber = ballSpawner.spawnerNumber;
        AddSpawner(new_spawner_controller);
        UpgradeManager.Instance().spawnerUpgrades.Add(ballSpawner.upgradeValue, ballSpawner.upgradeInterval, new_spawner_controller);
    }

    public void AddSpawner(BallSpawnerController newSpawner) {
        ballSpawnerControllers.Add(newSpawner);
        // Player ranks are matched to spawners by index, so a spawner beyond the saved list gets a
        // new rank of 0. With 3 saved ranks, the fourth controller added appends a 0 and is set to
        // rank 0.
        if (GameManager.manager.player.data.BallSpawners.Count < ballSpawnerControllers.Count) {
            GameManager.manager.player.data.BallSpawners.Add(0);
            newSpawner.SetRank(0);
        }
    }

    public bool SpawnerControllersNotVoid() {
        return ballSpawnerControllers.Count > 0;
    }
    public void SpawnRandomUnlockedBall() {
        // The int upper bound is exclusive, so it is one past the highest unlocked index; when
        // that index is 0, the result is 0.
        int index = UnityEngine.Random.Range(0, GetMaxSpawnerUnlocked() + 1);
        Debug.Log("Spawning Random Unlocked Ball " + index);
        ballSpawnerControllers[index].Spawn();
    }
    public void SpawnRandomUnlockedBallAtPos(Vector3 pos) {
        int index = UnityEngine.Random.Range(0, GetMaxSpawnerUnlocked() + 1);
        ballSpawnerControllers[index].SpawnAtPos(pos);
    }
    public void SpawnHighestBall() {
        // This spawns from the last unlocked index, which is 0 when none is unlocked.
        int index = GetMaxSpawnerUnlocked();
        ballSpawnerControllers[index].Spawn();
    }

    public int SpawnerCount() { return ballSpawnerControllers.Count; }
    
    public BallSpawnerController GetSpawner(int index) {
        // An index at or past the end of the list returns null instead of throwing.
        if( ballSpawnerControllers.Count > index)
            return ballSpawnerControllers[index];
        return null;
    }

    public void SpeedUp() {
        // Boost is only gathered while speed is above 0.5, the same floor SlowDown clamps to, so
        // pressing at the floor adds nothing.
        if (speed > 0.5f) {
            speedToAdd += 0.025f;
        }

        // Only one decay coroutine runs at a time. Later calls just add to speedToAdd, which the
        // running loop picks up.
        if (!slowing) {
            StartCoroutine(SlowDown());
        }
        
    }

    public IEnumerator SlowDown() {
        // The flag is set before the first yield, so a second SpeedUp in the same frame sees it
        // and starts no second coroutine.
        if (!slowing) {
            slowing = true;
        }

        float slowRate = 0.0005f;
        float defaultSpeed = 1.0f;
        float maxSlow = 0.5f;
        float slowOffset = 0.02f;
        float duration = 0.1f;
        
        bool needsToDecrease = false;
        // Steps back one frame's recovery so the loop runs; the loop applies and shows the boost
        // gathered before this coroutine ran, and boosts that arrive later.
        speed -= slowRate;
        
        while (speed < defaultSpeed) {
            // Each frame recovers by slowRate and applies any pending boost, clamped at 0.5.
            // Starting from 1 with one boost of 0.025, the first pass gives max(0.5, 0.9995 +
            // 0.0005 − 0.025) = 0.975, and about 50 more frames bring it back to 1.
            speed = Mathf.Max(maxSlow, speed + slowRate - speedToAdd);
            
            if (speedToAdd > 0) {
                // The meter shows the drop as a fraction of the 0.5 range, so 0.975 shows (1 −
                // 0.975) / 0.5 = 0.05. Clearing speedToAdd stops the same boost from being applied
                // twice.
                GameManager.manager.uiManager.UpdateSpawnerSpeed((defaultSpeed - speed) / maxSlow, duration);
                needsToDecrease = true;
                speedToAdd = 0.0f;
            }
            
            yield return new WaitForEndOfFrame();
            if (needsToDecrease) {
                // After one frame the meter drains to 0 over the time the recovery needs, scaled
                // by 0.02 s per step. A drop of 0.025 is 0.025 / 0.0005 = 50 steps, which gives 1
                // s.
                GameManager.manager.uiManager.UpdateSpawnerSpeed(0, (((defaultSpeed - speed) / slowRate) * slowOffset));
                needsToDecrease = false;
            }
        }

        // Speed is snapped to exactly 1, dropping any overshoot from the last step, and the flag
        // is cleared so the next SpeedUp starts a new coroutine.
        speed = defaultSpeed;
        slowing = false;
    }
    
    public float GetSpeedModifier() {
        // Lower values mean faster spawning, so a speed of 0.5 with a powerup modifier of 1 halves
        // the spawn interval scale.
        return speed * PowerupManager.Instance().GetSpeedSpawnersModifier();
    }

    public double GetSpawnerValue(int spawnerIndex) {
        if (ballSpawnerControllers.Count > spawnerIndex)
        {
            return ballSpawnerControllers[spawnerIndex].GetBallWorth();
        }
        // An index past the end of the list returns the fixed value 10 instead of a spawner's
        // worth.
        return 10;
    }
    
    private void ResetSlowDown() {
        slowing = false;
        speed = 1.0f;
        speedToAdd = 0.0f;
    }
    
    private int GetMaxSpawnerUnlocked() {
        // The result is the index of the last unlocked spawner, not a count. With unlocked states
        // [yes, no, yes], the result is 2. With none unlocked, it is 0, the same as when only the
        // first is unlocked.
        int maxSpawnerUnlocked = 0;
        for (int i = 0; i < ballSpawnerControllers.Count; i++) {
            if (ballSpawnerControllers[i].IsUnlocked()) {
                maxSpawnerUnlocked = i;
            }
        }
        return maxSpawnerUnlocked;
    }

    private void DebugSpawners() {
        for (int i = 0; i < ballSpawnerControllers.Count; i++) {
            BallSpawnerController spawner = ballSpawnerControllers[i];
        }
    }
    int GetSpawnerRank(int index) {
        // A spawner without a saved rank entry reads as rank 0.
        if (GameManager.manager.player.data.BallSpawners.Count > index)
            return GameManager.manager.player.data.BallSpawners[index];
        else
            return 0;
    }
}
