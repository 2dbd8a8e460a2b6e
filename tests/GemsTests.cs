/*
 * Runs the gems panel in a new game for each test: free gems and then a paid video, the four
 * power-ups bought and their timers running out, the cap on stacking one, the money-ball reward
 * panel, and the ad services starting with a consent dialog where the culture's region asks for
 * one. Fresh.Data empties the save folder, the log and the player loop first, and results are read
 * from HUD texts, managers and Fresh.Log.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GemsTests
{
    /// <summary>
    /// Tests append "#n" to reach the nth row's element; row 0 is Free Gems and rows 1 to 4 are the
    /// power-ups, in the order LocalizationTests reads their titles.
    /// </summary>
    const string Row = "Panel Gems/Panel View/Viewport/Content/Row(Clone)/Button Container/";

    /// <summary>
    /// Lifetime gems are set along with the balance, so OpenGems(0) keeps the player under the 300
    /// lifetime gems past which the first row asks for a video instead of giving gems free.
    /// </summary>
    static GameManager OpenGems(int gems)
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.player.persistentData.Gems = gems;
        game.player.persistentData.GemsLifetime = gems;
        Commands.Click("Canvas/Panel UI/Button Powerups");
        return game;
    }

    [Fact]
    public void FreeGemsComeFirstThenAVideoAndTheRewardPanelCreditsThem()
    {
        GameManager game = OpenGems(0);
        Assert.Equal("Free", Fresh.Text(Row + "Panel Cost/Text Cost#0"));
        Commands.Click(Row + "Panel Cost#0");
        Assert.Equal("100", Fresh.Text("Panel Reward Gems/Panel View/Text Sub 2"));
        Commands.Click("Panel Reward Gems/Panel View/Button Collect");
        PlayerLoop.Run(1.5f);
        Assert.Equal(100, game.gemsManager.Get());
        Assert.Equal("100", Fresh.Text("Text Panel Gems/Text Gems"));

        // Past 300 lifetime gems, and within 480 minutes of the last free ones, a video pays.
        game.player.persistentData.GemsLifetime = 300;
        Commands.Click("Panel Gems/Panel View/Button Close");
        PlayerLoop.Run(0.5f);
        Commands.Click("Canvas/Panel UI/Button Powerups");
        // With 300 lifetime gems the row turns to a video, which shows "Loading..." first and
        // reads "Watch" only after 2.5 more seconds of frames.
        Assert.Equal("Loading...", Fresh.Text(Row + "Panel Cost/Text Cost#0"));
        PlayerLoop.Run(2.5f);
        Assert.Equal("Watch", Fresh.Text(Row + "Panel Cost/Text Cost#0"));
        Commands.Click(Row + "Panel Cost#0");
        PlayerLoop.Run(0.5f);
        Assert.Contains(Fresh.Log, l => l.StartsWith("[GM] RewardedAdWatched: gems"));
        Commands.Click("Panel Reward Gems/Panel View/Button Collect");
        PlayerLoop.Run(1.5f);
        // 100 free plus 100 from the video.
        Assert.Equal(200, game.gemsManager.Get());
    }

    [Fact]
    public void PowerUpsCostGemsTakeEffectAndTheirTimersEndThem()
    {
        GameManager game = OpenGems(450);
        PowerupManager powerups = PowerupManager.Instance();
        Assert.Equal(1, game.currency.GetRevenueMultiplier());
        // Not bought, gravity and "No Random Breaks" never act.
        Assert.True(Enumerable.Range(0, 1000).All(i => powerups.GetGravityModifier() == 1f && powerups.GetChanceDestroyModifier() == 1f));
        // Rows 1 to 4 cost 100 each, so 450 gems buy all four and leave 50.
        for (int row = 1; row <= 4; row++) Commands.Click(Row + "Panel Cost#" + row);
        Assert.Equal(50, game.gemsManager.Get());
        Assert.Equal(2, game.currency.GetRevenueMultiplier());
        Assert.Equal(0.75f, powerups.GetSpeedSpawnersModifier());
        Assert.Equal(0.9f, powerups.GetGravityModifier());
        Assert.Equal(0f, powerups.GetChanceDestroyModifier());
        // Double Income runs two hours, shown as hh:mm:ss, while the five minutes of Fast Spawners
        // show as m:ss; a second has gone by on each.
        Assert.Equal("01:59:59", Fresh.Text(Row + "Panel Additional Stats/Text Bonus#1"));
        Assert.Equal("4:59", Fresh.Text(Row + "Panel Additional Stats/Text Bonus#2"));
        // Too few gems: nothing is bought.
        Assert.False(Commands.Click(Row + "Panel Cost#2"));
        Assert.Equal(50, game.gemsManager.Get());

        // A timer that runs out ends its power-up.
        DateTime end = DateTime.Now.AddSeconds(2);
        // The gravity timer is set 2 s ahead of the wall clock, so it has not run out when the
        // restarted game checks it.
        game.player.data.Timers["powerupGravity"] = end;
        Fresh.Restart(1);
        Assert.Equal(0.9f, PowerupManager.Instance().GetGravityModifier());
        // The first tick after the end comes over a second late, as after a pause.
        Thread.Sleep(end - DateTime.Now + TimeSpan.FromMilliseconds(1500));
        PlayerLoop.Step();
        Assert.Equal(1f, PowerupManager.Instance().GetGravityModifier());
        Assert.Equal("0s", Fresh.Text(Row + "Panel Additional Stats/Text Bonus#3"));
    }

    [Fact]
    public void AMaxedPowerUpTakesNoGems()
    {
        GameManager game = OpenGems(1000);
        for (int i = 0; i < 5; i++) PowerupManager.Instance().TryToPurchase(PowerupType.speed_spawners, 100);
        // Four stacks of 5 minutes is the most; the fifth purchase is refused.
        Assert.Equal(600, game.gemsManager.Get());
        // Four 5-minute stacks end 20 minutes ahead; the 19.9 lower bound leaves room for time
        // passing during the test.
        Assert.InRange((PowerupManager.Instance().GetPowerupEndTime(PowerupType.speed_spawners) - DateTime.Now).TotalMinutes, 19.9, 20);
    }

    [Fact]
    public void AMoneyBallOpensItsPanelAndPaysOnceOrTenTimesForAVideo()
    {
        Fresh.Data();
        GameManager game = Fresh.Game(20);
        game.player.data.CurrencyRateDouble = 10;
        // Double Income is in the rate the reward is taken from, and is not applied again.
        game.player.persistentData.Gems = 100;
        PowerupManager.Instance().TryToPurchase(PowerupType.income, 100);
        BallSpawnerController spawner = SpawnManager.Instance().GetSpawner(0);
        Vector3 at = new Vector3(0, -10, 0);
        // The last argument true makes the ball a money ball, which shows its MoneyBallStar child.
        game.bm.SpawnBall(at, spawner.sprite, spawner.color, spawner.SplatterColor, 10, 0, true);
        BallController ball = Commands.Find("Balls").GetComponentInChildren<BallController>();
        Assert.True(ball.transform.Find("MoneyBallStar").gameObject.activeSelf);
        Vector3 screen = Camera.main.WorldToScreenPoint(at);
        Commands.Tap(screen.x, screen.y);
        Assert.True(MoneyBallPanelManager.Instance().IsActive);
        // 10 a second for 300 s, a tenth of it.
        Assert.Equal("300", Fresh.Text("Panel Money Ball/Panel View/Panel Content/Text Sub 2"));
        double before = game.currency.GetDouble();
        Commands.Click("Panel Money Ball/Panel View/Panel Content/Panel Buttons/Button Collect");
        // Collect adds exactly the shown 300, to three decimals, and closes the panel.
        Assert.Equal(before + 300, game.currency.GetDouble(), 3);
        Assert.False(MoneyBallPanelManager.Instance().IsActive);

        PlayerLoop.Run(0.5f);
        game.bm.SpawnBall(at, spawner.sprite, spawner.color, spawner.SplatterColor, 10, 0, true);
        Commands.Tap(screen.x, screen.y);
        PlayerLoop.Run(0.5f);
        // The reward is parsed from the panel text, so the check holds for whatever amount it
        // shows.
        Assert.Equal("Watch", Fresh.Text("Button Watch/Text"));
        double shown = double.Parse(Fresh.Text("Panel Money Ball/Panel View/Panel Content/Text Sub 2"));
        before = game.currency.GetDouble();
        Commands.Click("Button Watch");
        PlayerLoop.Run(0.5f);
        // Watching the video pays ten times the amount shown.
        Assert.Equal(before + 10 * shown, game.currency.GetDouble(), 3);
    }

    [Fact]
    public void AdsStartAppLovinAndMoPubAndShowMoPubsConsentDialogWhereGdprApplies()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // German culture puts the player in a region that needs consent, so the consent panel
            // is up at start.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Fresh.Data();
            GameManager game = Fresh.Game();
            Commands.Click("Panel First/Button Right");
            Commands.Click("Canvas/Panel UI/Button Powerups");
            PlayerLoop.Run(0.5f);
            Assert.Contains("[AppLovin] InitializeSdk", Fresh.Log);
            Assert.Contains(Fresh.Log, l => l.StartsWith("[MoPub] InitializeSdk"));
            Assert.Single(Fresh.Log, "[MoPub] ShowConsentDialog");
            // The stand-in's player declines; AppLovin and the save are told, and it is not asked again.
            Assert.Contains("OnConsetStatusChangedEvent: old=Unknown new=Denied personalInfoOk=False", Fresh.Log);
            Assert.Equal("[AppLovin] SetHasUserConsent false", Fresh.Log.Last(l => l.StartsWith("[AppLovin]")));
            Assert.False(game.GetMopubConsent());
            Commands.Click("Panel Gems/Panel View/Button Close");
            PlayerLoop.Run(0.5f);
            Commands.Click("Canvas/Panel UI/Button Powerups");
            PlayerLoop.Run(0.5f);
            Assert.Single(Fresh.Log, "[MoPub] ShowConsentDialog");

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // OpenGems calls Fresh.Data, which clears the log, so only the US run's lines are
            // searched.
            OpenGems(0);
            PlayerLoop.Run(0.5f);
            Assert.DoesNotContain("[MoPub] LoadConsentDialog", Fresh.Log);
        }
        finally
        {
            // CurrentCulture is shared by later tests, so it is restored even when an assertion
            // fails.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
