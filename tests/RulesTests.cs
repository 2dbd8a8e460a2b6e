/*
 * Checks game rules directly rather than through play: number shortening, upgrade cost and worth
 * formulas, the income multiplier of each stage, the reach of the tap circle and the cap on away
 * earnings. Where a scene is needed, the tests call the Fresh helpers first and then call the rule
 * itself, so each expected number can be traced by hand.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void CurrencyConverterShortensEachBand()
    {
        // Fixing the invariant culture makes the thousands comma and the decimal point in the
        // expected strings the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        CurrencyConverter converter = new CurrencyConverter();
        Assert.Equal("9,999", converter.ReturnNumber(9999d));
        Assert.Equal("15k", converter.ReturnNumber(15000d));
        // Values inside a band keep one decimal, rounded, so 123456 becomes 123.5k.
        Assert.Equal("123.5k", converter.ReturnNumber(123456d));
        Assert.Equal("1.5M", converter.ReturnNumber(1500000d));
        Assert.Equal("123.5M", converter.ReturnNumber(123456789d));
        Assert.Equal("1.5T", converter.ReturnNumber(1.5e12));
        Assert.Equal("2.5FF", converter.ReturnNumber(2.5e30));
        // The float overload gives the same text as the double one.
        Assert.Equal("1.5M", converter.ReturnNumber(1500000f));
        Assert.Equal("-5", converter.ReturnNumber(-5d));
    }

    [Fact]
    public void UpgradeCostGrowsPerRankAndWorthStepsAtTiers()
    {
        Fresh.Data();
        Fresh.Manager();
        Fresh.Upgrades();
        UpgradableObject spawner = new UpgradableObject(UpgradeType.spawnerValue, "First", 0, 2, 10000, 2f, 3f, 2f, 2f, 10f);
        // At rank 2 the next rank costs 8 × 1.8² = 25.92, the same growth that the spawner menu
        // charges in UpgradeTests.
        Assert.Equal(25.92, spawner.GetUpgradeCost(), 2);
        Assert.Equal("768bcbf50f0ba1a6", spawner.upgradeKey);
        // A worth of 8 matches the spawner after its two bought ranks in UpgradeTests.
        Assert.Equal(8, spawner.GetWorth());
        spawner.rank = 30;
        // Rank 30 is tier 3: 4 x 30 x (1 x 21 x 14).
        Assert.Equal(35280, spawner.GetWorth());
        Assert.Equal(5, spawner.GetRankMinusTier());

        UpgradableObject interval = new UpgradableObject(UpgradeType.spawnerInterval, "First", 0, 2, 100, 2f, 4f, 3f, 0.97f, 10f);
        // 3 × 0.97² ≈ 2.823 s, since the interval shrinks by the 0.97 factor with each rank.
        Assert.Equal(3 * 0.97f * 0.97f, interval.GetWorthFloatDecreasing(), 4);
        // A second upgrade with the same name gets the first one's key with "_1" appended.
        Assert.Equal("768bcbf50f0ba1a6_1", interval.upgradeKey);

        UpgradableObject theme = new UpgradableObject(UpgradeType.theme, "Theme", 0, 1, 1, 2f, 1f, 2f, 2f, 10f);
        Assert.True(theme.HasMoreRanks());
        interval.rank = 100;
        // At rank 100, the third constructor argument here, no ranks remain.
        Assert.False(interval.HasMoreRanks());
    }

    [Fact]
    public void EachOpenStagePaysItsMultiplierAndOnlyTheLastOpenStageKillsWhileBreaksAreOff()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.currency.Add(5000, true);
        UpgradeManager.Instance().levelUpgrades.Upgrade(1);
        // The timer is set five minutes ahead, so it is still running through the whole 12 s
        // below.
        game.player.data.Timers["powerupChanceDestroy"] = DateTime.Now.AddMinutes(5);
        double before = game.currency.GetDouble();
        Commands.Tap(540, 960);
        BallController ball = Commands.Find("Balls").GetComponentInChildren<BallController>();
        PlayerLoop.Run(12);
        // Worth 10 at stage 0 (1 + 1/25 + 0.01) and at stage 1 (0.2 + 1/25).
        Assert.Equal(10 * 1.05 + 10 * 0.24, game.currency.GetDouble() - before, 3);
        Assert.False(ball.gameObject.activeSelf);
        // A stage at rank 50 is worth 1 + 50/25 + 0.01 = 3.01, the same formula that gives 1.05 at
        // rank 1 and 1.09 at rank 2.
        Assert.Equal(3.01f, new UpgradableObject(UpgradeType.level, "Stage", 0, 50, 30, 2f, 5f, 1.01f, 1f, 20f).GetWorthLevel(), 3);
    }

    [Fact]
    public void TheTapCircleReachesTwiceItsSizeBeyondTheBallsEdge()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        BallSpawnerController spawner = SpawnManager.Instance().GetSpawner(0);
        Vector3 at = new Vector3(0, -10, 0);
        // Tap size 0.1 reaches 0.2, and a ball's radius is 0.75.
        spawner.SpawnAtPos(at + new Vector3(0.9f, 0, 0));
        spawner.SpawnAtPos(at + new Vector3(-1.0f, 0, 0));
        BallController[] balls = Commands.Find("Balls").GetComponentsInChildren<BallController>();
        Vector3 screen = Camera.main.WorldToScreenPoint(at);
        Commands.Tap(screen.x, screen.y);
        // The ball 0.9 away lies within 0.2 + 0.75 = 0.95 and is killed; the ball 1.0 away lies
        // outside that reach and lives.
        Assert.False(Array.Find(balls, b => b.transform.position.x > 0).IsAlive());
        Assert.True(Array.Find(balls, b => b.transform.position.x < 0).IsAlive());
    }

    [Fact]
    public void AwayEarningsStopAtTheOfflineTimeCap()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.player.data.CurrencyRateDouble = 2;
        // Offline time rank 0 caps at 2^6 = 64 minutes; the offline rate is 2%.
        game.currency.collectionManager.CalcEarnings(TimeSpan.FromHours(3));
        double before = game.currency.GetDouble();
        game.currency.collectionManager.Collect(false);
        Assert.Equal(2 * 0.02 * 60 * 64, game.currency.GetDouble() - before, 3);
    }
}
