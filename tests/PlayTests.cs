/*
 * Drives a full game through simulated taps, drags and frame steps, and checks what the player
 * sees: spawner countdowns and drops, balls paying at a stage and being removed, the tap circle,
 * splat colours and camera scrolling. Each test starts from Fresh.Data and Fresh.Game and then
 * advances time only through PlayerLoop.Run or PlayerLoop.Step, so every timing assertion counts
 * simulated seconds from that start. Ball counts are read from the children of the "Balls" object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Converts a world position to screen pixels, so a tap can be aimed at an object rather than
    /// at fixed screen coordinates.
    /// </summary>
    static Vector3 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive children by default, so a ball that has been
    /// deactivated drops out of this count.
    /// </summary>
    static int Balls()
    {
        return Commands.Find("Balls").GetComponentsInChildren<BallController>().Length;
    }

    [Fact]
    public void AnUnlockedSpawnerDropsABallEachIntervalWithItsCountdownCircle()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        BallSpawnerController spawner = SpawnManager.Instance().GetSpawner(0);
        Image circle = spawner.GetComponent<BallSpawnerTimer>().countdownCircle;
        // The countdown circle stays hidden until the spawner is bought.
        Assert.False(circle.gameObject.activeSelf);

        Fresh.BuyFirstSpawner();
        Assert.True(circle.gameObject.activeSelf);
        PlayerLoop.Run(1.5f);
        // Half of the 3 s first interval has passed, so the fill sits near 0.5.
        Assert.InRange(circle.fillAmount, 0.4f, 0.6f);
        Assert.Equal(0, Balls());
        // The first interval is 3 s; a ball takes about 4 s down the open stage.
        PlayerLoop.Run(1.6f);
        Assert.Equal(1, Balls());
        // Three seconds later, at 6.1 s, a second ball drops while the first is still on its way
        // down, so both are counted.
        PlayerLoop.Run(3);
        Assert.Equal(2, Balls());
    }

    [Fact]
    public void ABallPaysOnceAtTheOpenStageShowsItsAwardAndIsKilledThere()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        // Down to the end of stage 0, where its trigger sits at y -55.
        Commands.Drag(540, 200, 1700);
        Commands.Drag(540, 200, 1200);
        PlayerLoop.Run(1);
        Assert.InRange(Camera.main.transform.position.y, -70f, -40f);

        Commands.Tap(540, 960);
        Assert.Equal(1, Balls());
        BallController ball = Commands.Find("Balls").GetComponentInChildren<BallController>();
        Assert.Equal(10, ball.GetWorth());
        // Steps frame by frame until the payment lands, stopping at 600 steps so that a missing
        // payment fails the next assert instead of looping forever.
        for (int i = 0; i < 600 && game.currency.GetDouble() < 11; i++) PlayerLoop.Step();
        // Worth 10 times the stage's 1.05 times the revenue multiplier 1.
        Assert.Equal(20.5, game.currency.GetDouble(), 3);
        // The floating text shows the ball's worth of 10, not the 10.5 that was actually added.
        Assert.Contains("Income Texts/Income Text(Clone): +10", Commands.Show());
        PlayerLoop.Run(1.5f);
        Assert.False(ball.gameObject.activeSelf);
        // Currency is still 20.5 after the ball is gone, so it paid exactly once.
        Assert.Equal(20.5, game.currency.GetDouble(), 3);
    }

    [Fact]
    public void ATapSpawnsWhileTheFirstSpawnerIsLockedSpeedsSpawningAndKillsBallsInItsCircleForHalf()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Vector3 spawner = SpawnManager.Instance().GetSpawner(0).transform.position;
        // A tap on the spawner: its ball drops into the tap's circle and pays half its worth.
        Vector3 onSpawner = Screen(spawner);
        // The first spawner is still locked, yet the tap spawns a ball.
        Commands.Tap(onSpawner.x, onSpawner.y);
        Assert.Equal(1, Balls());
        // A second tap, while the first boost wears off, shows on the speed bar.
        Commands.Tap(900, 960);
        Assert.True(Commands.Find("Speed Image/Image Foreground Fill").GetComponent<Image>().fillAmount > 0);
        PlayerLoop.Run(1);
        Assert.Equal(0, Balls());
        // The starting 10 plus half of the ball's worth of 10 gives 15.
        Assert.Equal(15, game.currency.GetDouble(), 3);
        Assert.True(SpawnManager.Instance().GetSpeedModifier() < 1);

        Fresh.BuyFirstSpawner();
        Commands.Tap(540, 960);
        // Once the spawner is bought, the same tap no longer spawns a ball.
        Assert.Equal(0, Balls());

        // With two spawners unlocked, a random unlocked ball comes from either.
        SpawnManager.Instance().GetSpawner(1).SetRank(1);
        // Twenty draws give spawner 1 repeated chances; the assert needs only one ball from it.
        for (int i = 0; i < 20; i++) SpawnManager.Instance().SpawnRandomUnlockedBall();
        Assert.Contains(Commands.Find("Balls").GetComponentsInChildren<BallController>(), b => b.SpawnerNumber == 1);
    }

    [Fact]
    public void ARandomlyColouredSplatKeepsItsColourAsItFades()
    {
        Fresh.Data();
        Fresh.Game();
        Splatter splat = Object.Instantiate(BallManager.Instance().splatterPrefab, BallManager.Instance().splatterPanel.transform);
        splat.Setup(Vector3.zero, Color.red, true);
        PlayerLoop.Run(1);
        Color color = splat.GetComponent<SpriteRenderer>().color;
        // A pure red has zero green and blue, so either being above zero shows that the random
        // colour replaced the red passed to Setup and lasted through the fade.
        Assert.True(color.g > 0 || color.b > 0);
        Assert.InRange(color.a, 0.8f, 0.95f);
    }

    [Fact]
    public void DraggingScrollsTheStagesWithInertiaSpringsBackAtTheTopAndSetsTheBackground()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Camera camera = Camera.main;
        // Dragging from y 1700 to 100 pulls the camera above the top at y 0.
        Commands.Drag(540, 1700, 100);
        Assert.True(camera.transform.position.y > 0);
        PlayerLoop.Run(1);
        // One second later it has sprung back to exactly 0.
        Assert.Equal(0, camera.transform.position.y, 3);

        Commands.Drag(540, 300, 1500);
        float released = camera.transform.position.y;
        Assert.True(released < -10);
        PlayerLoop.Run(1);
        // Released below −10, the camera keeps moving down during the next second, which is the
        // inertia.
        Assert.True(camera.transform.position.y < released);
        Assert.Equal(game.cameraController.UpperColor, camera.backgroundColor);

        // Placing the camera deep at y −500, then dragging and waiting half a second, switches the
        // background to the lower colour.
        camera.transform.position = new Vector3(0, -500, -10);
        Commands.Drag(540, 800, 1200);
        PlayerLoop.Run(0.5f);
        Assert.Equal(game.cameraController.LowerColor, camera.backgroundColor);
    }
}
