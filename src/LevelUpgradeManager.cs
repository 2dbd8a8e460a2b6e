/*
 * Applies upgrade effects to spawned level instances by changing their obstacles' scale, position,
 * rotation, speeds and joint motors. UpgradeLevel finds the instance through LevelManager by the
 * upgradable object's index, refreshes its ball value, then picks an effect routine from
 * CurrentWorld * 10 + index. SetAtLevel replays UpgradeLevel rank - 1 times so a freshly spawned
 * level reaches its saved rank, and since most effects multiply, repeats compound. PurchaseLevel
 * activates a level, spawns the next one if any remain, and recalculates the play-area edges.
 */
using UnityEngine;

public class LevelUpgradeManager : MonoBehaviour {

    /// <summary>
    /// Cached by Instance(); null until the first successful lookup.
    /// </summary>
    private static LevelUpgradeManager levelUpgradeManager;

    /// <summary>
    /// Finds the first active LevelUpgradeManager on first use and caches it; logs an error and
    /// returns null when none exists.
    /// </summary>
    public static LevelUpgradeManager Instance()
    {
        if (!levelUpgradeManager)
        {
            levelUpgradeManager = FindObjectOfType(typeof(LevelUpgradeManager)) as LevelUpgradeManager;
            if (!levelUpgradeManager)
                Debug.LogError("There needs to be one active UpgradeManager script on a GameObject in your scene.");
        }
        return levelUpgradeManager;
    }

    /// <summary>
    /// Rank 1 or lower applies nothing; rank 4 applies three upgrades. With a 0.98 scale effect
    /// that gives 0.98 cubed, about 0.941 of the original size.
    /// </summary>
    public void SetAtLevel(UpgradableObject upgradableObject)
    {
        Debug.Log("[UpgradeManager] SetAtLevel: " + upgradableObject.index + ", " + upgradableObject.rank);
        for (var i = 1; i < upgradableObject.rank; i++)
        {
            UpgradeLevel(upgradableObject);
        }
    }

    /// <summary>
    /// Spawns the next level only if one exists after NextLevelToSpawn: with 10 levels and
    /// NextLevelToSpawn 8, 10 &gt; 9 so index 9 spawns; at 9 nothing spawns. The edges are
    /// recomputed last so the bottom edge uses the raised MaxActiveLevel.
    /// </summary>
    public void PurchaseLevel(LevelController lvl)
    {
        lvl.Active = true;

        GameManager.manager.levelManager.MaxActiveLevel++;

        if (GameManager.manager.levelManager.levels.Count() > GameManager.manager.levelManager.NextLevelToSpawn + 1)
        {
            GameManager.manager.levelManager.SpawnNextLevel();
        }

        GameManager.manager.levelManager.SetBottomEdge();
    }

    public void UpgradeLevel(UpgradableObject upgradableObject)
    {
        // The level must already be spawned; GetLevel returns null past the spawned list.
        var levelObject = LevelManager.Instance().GetLevel(upgradableObject.index);

        var lc = levelObject.GetComponent<LevelController>();

        lc.UpdateBallValue(upgradableObject.GetWorthLevel());

        // Example: world 1 and index 3 give 13, which selects the trap door routine. Keys outside
        // 0 to 19 only update the ball value.
        var worldLevelNumber = GameManager.manager.player.persistentData.CurrentWorld * 10;

        switch (worldLevelNumber + upgradableObject.index)
        {
            case 0:
                Upgrade_Level_Pachinko(lc);
                break;
            case 1:
                Upgrade_Level1(lc);
                break;
            case 2:
                Upgrade_Level2(lc);
                break;
            case 3:
                Upgrade_Level3(lc);
                break;
            case 4:
                Upgrade_Level4(lc);
                break;
            case 5:
                Upgrade_Level5(lc);
                break;
            case 6:
                Upgrade_Level6(lc);
                break;
            case 7:
                Upgrade_LevelPachinkoTriangle(lc);
                break;
            case 8:
                Upgrade_LevelFace(lc);
                break;
            case 9:
                Upgrade_Mix(lc);
                break;
            case 10:
                Upgrade_Grinder(lc);
                break;
            case 11:
                Upgrade_ConveyorBelt(lc);
                break;
            case 12:
                Upgrade_WaterWheel(lc);
                break;
            case 13:
                Upgrade_TrapDoor(lc);
                break;
            case 14:
                Upgrade_WeightSwitch(lc);
                break;
            case 15:
                Upgrade_Launcher(lc);
                break;
            case 16:
                Upgrade_Pie(lc);
                break;
            case 17:
                Upgrade_Popcorn(lc);
                break;
            case 18:
                Upgrade_MultiFunnel(lc);
                break;
            case 19:
                Upgrade_Bouncy(lc);
                break;
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// GetComponentsInChildren includes the obstacles root itself, which the name test skips, plus
    /// every descendant. Each is moved outward from world x = 0, with x exactly 0 moving left; at
    /// 0.15, x = 1.2 becomes 1.35 and x = -1.2 becomes -1.35. A nested child is shifted both with
    /// its parent and by its own entry.
    /// </summary>
    private void PullApart(LevelController lc, float increment)
    {
        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();

        foreach (var childTf in childTransforms)
        {
            var nextX = 0f;
            if (childTf.name != "Obstacles")
            {
                if (childTf.position.x > 0f)
                    nextX = childTf.position.x + increment;
                else
                    nextX = childTf.position.x - increment;

                var nextPos = new Vector3(nextX, childTf.position.y, childTf.position.z);
                childTf.position = nextPos;
            }
        }
    }

    /// <summary>
    /// Rotates each transform by the increment in degrees about z, positive on the right of world x
    /// = 0 and negative elsewhere; nested children also turn with their parent.
    /// </summary>
    private void IncreaseSlope(LevelController lc, float increment)
    {
        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();

        foreach (var childTf in childTransforms)
        {
            var nextZ = 0f;
            if (childTf.name != "Obstacles")
            {
                if (childTf.position.x > 0f)
                    nextZ = increment;
                else
                    nextZ = -increment;

                var nextRot = new Vector3(0, 0, nextZ);
                childTf.Rotate(nextRot);
            }
        }
    }
    /// <summary>
    /// Multiplies every descendant's local scale, so nested children shrink both through their
    /// parent and by their own entry.
    /// </summary>
    private void AdjustSize(LevelController lc, float increment)
    {
        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();

        foreach (var childTf in childTransforms)
        {
            if (childTf.name != "Obstacles")
            {
                childTf.localScale *= increment;
            }
        }
    }

    /// <summary>
    /// Each upgrade shrinks obstacles by 2 percent.
    /// </summary>
    private void Upgrade_Level_Pachinko(LevelController lc)
    {

        AdjustSize(lc, 0.98f);
    }

    private void Upgrade_Level1(LevelController lc)
    {
        PullApart(lc, 0.15f);
    }

    private void Upgrade_Level2(LevelController lc)
    {
        IncreaseSlope(lc, 2f);
    }

    private void Upgrade_Level3(LevelController lc)
    {
        PullApart(lc, 0.1f);
    }

    /// <summary>
    /// Speed increases here add rather than multiply, so rank n adds the amount n - 1 times through
    /// SetAtLevel.
    /// </summary>
    private void Upgrade_Level4(LevelController lc)
    {
        var obstacles = lc.obstacles.GetComponentsInChildren<ObstacleController>();
        foreach (var obs in obstacles)
        {
            obs.speed += 0.25f;
        }
    }

    private void Upgrade_Level5(LevelController lc)
    {
        var obstacles = lc.obstacles.GetComponentsInChildren<ObstacleController>();
        foreach (var obs in obstacles)
        {
            obs.speed += 7f;
        }
    }

    private void Upgrade_Level6(LevelController lc)
    {
        var obstacles = lc.obstacles.GetComponentsInChildren<ObstacleController>();
        foreach (var obs in obstacles)
        {
            obs.speed += 0.75f;
        }
    }

    private void Upgrade_LevelPachinkoTriangle(LevelController lc)
    {
        AdjustSize(lc, 0.98f);
    }

    private void Upgrade_LevelFace(LevelController lc)
    {
        PullApart(lc, 0.05f);
    }

    private void Upgrade_Mix(LevelController lc)
    {
        AdjustSize(lc, 0.98f);
    }

    /// <summary>
    /// Shrinks only transforms whose name contains "Pinwheel" and speeds up every hinge motor by 10
    /// percent. JointMotor2D is a struct, so the motor is copied, changed and assigned back.
    /// </summary>
    private void Upgrade_MiniPinwheel(LevelController lc)
    {
        float SCALE_MULTIPLIER = 0.98f;
        float SPEED_MULTIPLIER = 1.1f;

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Pinwheel"))
                childTf.localScale *= SCALE_MULTIPLIER;
        }

        var hingeJoints = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in hingeJoints)
        {
            JointMotor2D motor = joint.motor;
            motor.motorSpeed *= SPEED_MULTIPLIER;
            joint.motor = motor;
        }
    }

    /// <summary>
    /// Belt speed grows 2.5 percent per upgrade; four upgrades give about 1.104 times the original.
    /// </summary>
    private void Upgrade_ConveyorBelt(LevelController lc)
    {
        var belts = lc.obstacles.GetComponentsInChildren<ConveyorBeltController>();
        foreach (var belt in belts)
        {
            belt.speed *= 1.025f;
        }
    }

    /// <summary>
    /// Triangles shrink 5 percent; Edge objects lose 0.25 of x scale and drop 0.125 in local y each
    /// time, a fixed amount, so four upgrades turn an x scale of 2 into 1 and lower it by 0.5.
    /// </summary>
    private void Upgrade_Bouncy(LevelController lc)
    {
        float SCALE_MULTIPLIER = 0.95f;
        float size_h = 0.25f;

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Triangle"))
                childTf.localScale *= SCALE_MULTIPLIER;
            else if (childTf.name.Contains("Edge"))
            {
                childTf.localScale = new Vector3(childTf.localScale.x - size_h, childTf.localScale.y, childTf.localScale.z);
                childTf.localPosition = new Vector3(childTf.localPosition.x, childTf.localPosition.y - (size_h / 2), childTf.localPosition.z);

            }
        }
    }

    /// <summary>
    /// Every hinge motor under the obstacles runs 13 percent faster per upgrade.
    /// </summary>
    private void Upgrade_WaterWheel(LevelController lc)
    {
        float SPEED_MULTIPLIER = 1.13f;

        var hingeJoints = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in hingeJoints)
        {
            JointMotor2D motor = joint.motor;
            motor.motorSpeed *= SPEED_MULTIPLIER;
            joint.motor = motor;
        }
    }

    /// <summary>
    /// Searches the whole level, not only the obstacles. Only the first BoulderController found
    /// changes: gravity up 5 percent, respawn time down 5 percent; every switch's door delay rises
    /// 5 percent.
    /// </summary>
    private void Upgrade_WeightSwitch(LevelController lc)
    {
        float GRAVITY_MULTIPLIER = 1.05f;
        float RESPAWN_MULTIPLIER = 0.95f;
        float DELAY_MULTIPLIER = 1.05f;

        var boulder = lc.gameObject.GetComponentInChildren<BoulderController>();
        if (boulder != null)
        {
            boulder.GravityScale *= GRAVITY_MULTIPLIER;
            boulder.RespawnTime *= RESPAWN_MULTIPLIER;
        }

        var switches = lc.gameObject.GetComponentsInChildren<SwitchController >();
        foreach (var switchController in switches)
        {
            switchController.doorDelay *= DELAY_MULTIPLIER;
        }
    }

    /// <summary>
    /// Cuts the maximum motor torque of each hinge joint under the obstacles by 3 percent per
    /// upgrade.
    /// </summary>
    private void Upgrade_TrapDoor(LevelController lc)
    {
        float FORCE_MULTIPLIER = 0.97f;

        var doors = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var door in doors)
        {
            JointMotor2D motor = door.motor;
            motor.maxMotorTorque *= FORCE_MULTIPLIER;
            door.motor = motor;
        }
    }

    /// <summary>
    /// Triangles shrink uniformly, while names containing "Side" shrink only along x.
    /// </summary>
    private void Upgrade_Popcorn(LevelController lc)
    {
        float SIZE_MULTIPLIER = 0.98f;

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();

        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Triangle"))
                childTf.localScale *= SIZE_MULTIPLIER;
            else if (childTf.name.Contains("Side"))
                childTf.localScale = new Vector3(childTf.localScale.x * SIZE_MULTIPLIER, childTf.localScale.y, childTf.localScale.z);
        }
    }

    /// <summary>
    /// Each hinge motor loses 5 percent of its maximum torque per upgrade.
    /// </summary>
    private void Upgrade_MultiFunnel(LevelController lc)
    {
        float TORQUE_MULTIPLIER = 0.95f;

        var hingeJoints = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in hingeJoints)
        {
            JointMotor2D motor = joint.motor;
            motor.maxMotorTorque *= TORQUE_MULTIPLIER;
            joint.motor = motor;
        }
    }

    /// <summary>
    /// Hinge motors speed up 20 percent and transforms named with "Triangle" shrink 2 percent.
    /// </summary>
    private void Upgrade_Pinwheel(LevelController lc)
    {
        float SPEED_MULTIPLIER = 1.2f;
        float SIZE_MULTIPLIER = 0.98f;

        var hingeJoints = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in hingeJoints)
        {
            JointMotor2D motor = joint.motor;
            motor.motorSpeed *= SPEED_MULTIPLIER;
            joint.motor = motor;
        }

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Triangle"))
                childTf.localScale *= SIZE_MULTIPLIER;
        }
    }

    /// <summary>
    /// Only transforms whose name contains "Cup" shrink, by 2 percent.
    /// </summary>
    private void Upgrade_Cups(LevelController lc)
    {
        float SIZE_MULTIPLIER = 0.98f;
        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Cup"))
                childTf.localScale *= SIZE_MULTIPLIER;
        }
    }

    /// <summary>
    /// The effect itself is whatever ClosedWheelController.Upgrade does, applied once to each wheel
    /// under the obstacles.
    /// </summary>
    private void Upgrade_Pie(LevelController lc)
    {
        
        print("UPGRADING PIE");
        var wheels = lc.obstacles.GetComponentsInChildren<ClosedWheelController>();
        foreach (var wheel in wheels)
        {
            print("FOUND A CWC");
            wheel.Upgrade();
        }
    }

    /// <summary>
    /// Hinge motors speed up 6 percent and transforms named with "Star" shrink 1 percent.
    /// </summary>
    private void Upgrade_Grinder(LevelController lc)
    {
        float SPEED_MULTIPLIER = 1.06f;
        float SIZE_MULTIPLIER = 0.99f;

        var hingeJoints = lc.obstacles.GetComponentsInChildren<HingeJoint2D>();
        foreach (var joint in hingeJoints)
        {
            JointMotor2D motor = joint.motor;
            motor.motorSpeed *= SPEED_MULTIPLIER;
            joint.motor = motor;
        }

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Star"))
                childTf.localScale *= SIZE_MULTIPLIER;
        }
    }
    /// <summary>
    /// Every transform named with "Launcher" must carry an ObstacleController; its launch speed
    /// drops 7 percent and its delay 5 percent per upgrade.
    /// </summary>
    private void Upgrade_Launcher(LevelController lc)
    {
        float LAUNCH_SPEED_MULTIPLIER = 0.93f;
        float DELAY_MULTIPLIER = 0.95f;

        var childTransforms = lc.obstacles.GetComponentsInChildren<Transform>();
        foreach (var childTf in childTransforms)
        {
            if (childTf.name.Contains("Launcher"))
            {
                childTf.GetComponent<ObstacleController>().launcherSpeed *= LAUNCH_SPEED_MULTIPLIER;
                childTf.GetComponent<ObstacleController>().launcherDelay *= DELAY_MULTIPLIER;
            }
        }

    }
}
