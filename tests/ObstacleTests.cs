/*
 * Checks the moving obstacles of worlds 0 and 1, how stage ranks scale them, and the hook belt on
 * its own. OpenStages writes every stage's rank into the save and restarts, so the ranks are in
 * place when the level is built; Obstacle then finds a named piece under a stage's obstacles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    // Starts the game in a world with every stage bought at the rank given.
    static GameManager OpenStages(int world, int rank)
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        if (world != 0)
        {
            game.worldManager.SwitchToWorld(world);
            PlayerLoop.Run(1);
        }
        // Ten stages per world, each keyed in UpgradeKeys by GetHex for its index.
        for (int i = 0; i < 10; i++) game.player.data.UpgradeKeys[UpgradeManager.Instance().GetHex(UpgradeType.level, i)] = rank;
        // The restart loads the save with these ranks in place.
        return Fresh.Restart(5);
    }

    static Transform Obstacle(GameManager game, int stage, string name)
    {
        // First throws if no piece has that name; the search also covers the obstacles object
        // itself.
        return game.levelManager.GetLevel(stage).GetComponent<LevelController>().obstacles.GetComponentsInChildren<Transform>().First(t => t.name == name);
    }

    [Fact]
    public void WorldZeroObstaclesMoveRotateAndOrbitWhileTheirStageIsOpen()
    {
        GameManager game = OpenStages(0, 1);
        Transform slider = Obstacle(game, 4, "Slider");
        Transform spinner = Obstacle(game, 5, "Spinner");
        Transform orbiter = Obstacle(game, 6, "Orbiter");
        Transform face = Obstacle(game, 8, "Face");
        Vector3 sliderAt = slider.position, orbiterAt = orbiter.position, faceAt = face.position;
        float spun = spinner.eulerAngles.z;
        PlayerLoop.Run(0.5f);
        Assert.NotEqual(sliderAt.x, slider.position.x);
        Assert.NotEqual(spun, spinner.eulerAngles.z);
        Assert.NotEqual(orbiterAt, orbiter.position);
        Assert.NotEqual(faceAt.x, face.position.x);

        // An inactive stage freezes its obstacles: the slider does not move while Active is false.
        game.levelManager.GetLevel(4).GetComponent<LevelController>().Active = false;
        sliderAt = slider.position;
        PlayerLoop.Run(0.5f);
        Assert.Equal(sliderAt, slider.position);

        // A face-stage rank pulls its pieces 0.05 apart, however many obstacles the stage holds.
        face.gameObject.AddComponent<ObstacleController>();
        float faceX = Mathf.Abs(face.position.x);
        LevelUpgradeManager.Instance().UpgradeLevel(UpgradeManager.Instance().levelUpgrades.Get(8).upgradableObject);
        Assert.Equal(faceX + 0.05f, Mathf.Abs(face.position.x), 4);
    }

    [Fact]
    public void WorldOneObstaclesLaunchPopConveyAndTheBoulderOpensTheSwitchDoors()
    {
        GameManager game = OpenStages(1, 1);
        Transform launcher = Obstacle(game, 5, "Launcher Left");
        Transform popcorn = Obstacle(game, 7, "Popcorn Triangle 1");
        Transform conveyor = Obstacle(game, 1, "Conveyor");
        BallSpawnerController spawner = SpawnManager.Instance().GetSpawner(0);
        spawner.SpawnAtPos(popcorn.position);
        spawner.SpawnAtPos(conveyor.position);
        Rigidbody2D[] balls = Commands.Find("Balls").GetComponentsInChildren<Rigidbody2D>()
            .OrderBy(b => b.transform.position.y).ToArray();
        bool popped = false;
        for (int i = 0; i < 30; i++)
        {
            PlayerLoop.Step();
            // A pop may come at any of the 30 steps, so any upward velocity is kept.
            popped |= balls[0].velocity.y > 0;
        }
        Assert.True(popped);
        Assert.True(balls[1].velocity.x > 0);
        // A launch cycle: 3 units out along its axis in 5 s, back in 2 s, 5 s still.
        float furthest = launcher.position.x;
        // 12 × 60 steps: one cycle of 5 + 2 + 5 = 12 s at 60 steps a second.
        for (int i = 0; i < 12 * 60; i++)
        {
            PlayerLoop.Step();
            furthest = Mathf.Max(furthest, launcher.position.x);
        }
        Assert.Equal(-3, furthest, 1);

        SwitchController doors = game.levelManager.GetLevel(4).GetComponentInChildren<SwitchController>();
        BoulderController boulder = game.levelManager.GetLevel(4).GetComponentInChildren<BoulderController>();
        Vector3 boulderStart = boulder.transform.localPosition;
        // Steps until the left door's motor torque drops to 0, at most 300; by then the right
        // door's torque is 0 too and the boulder is held static.
        for (int i = 0; i < 300 && doors.leftDoor.motor.maxMotorTorque > 0; i++) PlayerLoop.Step();
        Assert.Equal(0, doors.rightDoor.motor.maxMotorTorque);
        Assert.Equal(RigidbodyType2D.Static, boulder.GetComponent<Rigidbody2D>().bodyType);
        // After doorDelay the torque is back at 100000, and after RespawnTime the boulder is back
        // at its start.
        PlayerLoop.Run(doors.doorDelay);
        Assert.Equal(100000, doors.leftDoor.motor.maxMotorTorque);
        PlayerLoop.Run(boulder.RespawnTime);
        Assert.Equal(boulderStart, boulder.transform.localPosition);
    }

    [Fact]
    public void WorldOneStageRanksSpeedTheWheelsWeakenTheDoorsAndShedPieTriangles()
    {
        GameManager game = OpenStages(1, 3);
        // Rank 3 applies a stage's factor twice over its base: 100 × 1.06² = 112.36 for the
        // grinder's motor speed, and the star's scale is 4 × 0.99² = 3.9204.
        Assert.Equal(100 * 1.06f * 1.06f, Obstacle(game, 0, "Grinder").GetComponent<HingeJoint2D>().motor.motorSpeed, 2);
        Assert.Equal(0.99f * 0.99f, Obstacle(game, 0, "Grinder Star").localScale.x / 4, 3);
        Assert.Equal(60 * 1.13f * 1.13f, Obstacle(game, 2, "Water Wheel").GetComponent<HingeJoint2D>().motor.motorSpeed, 2);
        // Factors below 1 weaken: trap-door torque 1000 × 0.97² = 940.9, launcher speed 5 × 0.93²
        // ≈ 4.32.
        Assert.Equal(1000 * 0.97f * 0.97f, Obstacle(game, 3, "Trap Door Left").GetComponent<HingeJoint2D>().motor.maxMotorTorque, 1);
        Assert.Equal(5 * 0.93f * 0.93f, Obstacle(game, 5, "Launcher Left").GetComponent<ObstacleController>().launcherSpeed, 3);
        Assert.Equal(5 * 1.025f * 1.025f, Obstacle(game, 1, "Conveyor").GetComponent<ConveyorBeltController>().speed, 3);
        Transform pie = game.levelManager.GetLevel(6).GetComponent<LevelController>().obstacles.transform.Find("Pie");
        // At this rank the pie has lost its fourth triangle.
        Assert.False(pie.Find("Pie Triangle 4").gameObject.activeSelf);
        Assert.Equal(40 * 1.08f * 1.08f, pie.GetComponent<HingeJoint2D>().motor.motorSpeed, 2);
    }

    // A hook 1 deep and 2 long, set up at a point of the belt's panel and an angle.
    static HookController Hook(Transform panel, float x, float y, float angle)
    {
        GameObject hook = new GameObject("Hook");
        hook.transform.SetParent(panel);
        hook.AddComponent<SpriteRenderer>().sprite = new Sprite();
        hook.transform.position = new Vector3(x, y, 0);
        hook.transform.localScale = new Vector3(1, 2, 1);
        hook.transform.eulerAngles = new Vector3(0, 0, angle);
        return hook.AddComponent<HookController>();
    }

    [Fact]
    public void HooksSetUpOnEachSideRideOutsideTheBeltFacingAsTheCornersTurnThem()
    {
        Fresh.Data();
        GameObject belt = new GameObject("Belt");
        belt.AddComponent<SpriteRenderer>().sprite = new Sprite();
        belt.transform.localScale = new Vector3(4, 6, 1);
        Transform panel = new GameObject("Hooks").transform;
        // Angles 0, 270 and 90 give the right, bottom and top sides, as the asserts below show for
        // the last two.
        HookController right = Hook(panel, 0, 2, 0), bottom = Hook(panel, 0, 0, 270), top = Hook(panel, 0, 0, 90);
        HookBeltController hooks = new GameObject("Hook Belt").AddComponent<HookBeltController>();
        hooks.hooksPanel = panel.gameObject;
        hooks.belt = belt;
        hooks.speed = 6;
        PlayerLoop.Step();
        // The belt spans -2 to 2 and -3 to 3; each hook rides half its depth outside it.
        Assert.Equal(2.5f, right.transform.position.x, 3);
        Assert.Equal(Side.bottom, bottom.Side);
        Assert.Equal(-3.5f, bottom.transform.position.y, 3);
        Assert.Equal(Side.top, top.Side);
        Assert.Equal(3.5f, top.transform.position.y, 3);
        // The first corner turns the right side's hook to the bottom's angle.
        PlayerLoop.Run(0.8f);
        Assert.Equal(Side.bottom, right.Side);
        Assert.Equal(270, right.transform.eulerAngles.z, 3);
    }
}
