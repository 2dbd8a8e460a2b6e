/*
 * Checks the loops that outlast a run: prestige turning session currency into points and resetting
 * the run, away earnings worked out from a saved rate and last-collected time, and switching
 * between worlds that each keep their own save. Restarts go through Fresh.Restart, or
 * PlayerLoop.Reset followed by Fresh.Game, so these tests also show that the values involved are
 * saved and loaded back.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void PrestigeTradesSessionCurrencyForPointsAndRestartsTheRun()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Fresh.BuyFirstSpawner();
        // 2^20 this session gives sqrt(2^20 / 2^18) = 2 points.
        game.currency.Add(Math.Pow(2, 20) - game.currency.GetCurrencySession(), true);
        Commands.Click("Panel Rate/Panel View/Button Close");
        Commands.Click("Canvas/Panel UI/Button Prestige");
        Assert.Equal("+ 2", Fresh.Text("Panel Prestige/Panel View/Text Points New"));
        double lifetime = game.currency.GetCurrencyLifetime();
        // Collect on the prestige panel opens a confirmation panel, and that panel's own Collect
        // does the prestige.
        Commands.Click("Panel Prestige/Panel View/Panel Buttons/Button Collect");
        // A second confirm while the panels close awards nothing more.
        Commands.Click("Panel Prestige Confirmation/Panel View/Panel Buttons/Button Collect");
        Commands.Click("Panel Prestige Confirmation/Panel View/Panel Buttons/Button Collect");
        PlayerLoop.Run(3);
        // Prestige leaves lifetime currency untouched.
        Assert.Equal(lifetime, game.currency.GetCurrencyLifetime());
        Assert.Equal(2, game.player.data.PrestigeValue);
        // The run restarts at the starting currency of 10, and the spawner bought above is back at
        // rank 0.
        Assert.Equal(10, game.currency.GetDouble());
        Assert.Equal(0, UpgradeManager.Instance().spawnerUpgrades.Get(0).upgradableObject.rank);
        // Each point adds 2% to the revenue multiplier.
        Assert.Equal(1.04, game.GetRevenueMultiplier(), 6);
        Assert.Equal("2", Fresh.Text("Text Panel Prestige Value/Text Prestige Value"));

        // The points survive a restart.
        game = Fresh.Restart();
        Assert.Equal(2, game.player.data.PrestigeValue);

        // A session past the float range still gives a finite award.
        game.currency.Add(1e50, true);
        Commands.Click("Canvas/Panel UI/Button Prestige");
        Commands.Click("Panel Prestige/Panel View/Panel Buttons/Button Collect");
        Commands.Click("Panel Prestige Confirmation/Panel View/Panel Buttons/Button Collect");
        PlayerLoop.Run(3);
        // sqrt(1e50 / 2^18) = 1e25 / 512 ≈ 1.953e22, which the two earlier points do not move.
        // Since 1e50 is beyond the largest float, this holds only if the award is worked out in
        // double.
        Assert.InRange(game.player.data.PrestigeValue, 1.95e22, 1.96e22);
    }

    [Fact]
    public void AwayEarningsAreOfferedAfterAMinuteAndPayOnceOrTwiceForGems()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.player.data.CurrencyRateDouble = 2;
        game.player.data.TimeLastCollected = DateTime.Now.AddMinutes(-10);
        game.Save();
        // Reset followed by Fresh.Game loads the game again from the saved rate and time, as a new
        // launch would.
        PlayerLoop.Reset();
        game = Fresh.Game();
        // 2 a second at the 2% offline rate for 10 minutes.
        Assert.True(game.uiManager.menus.awayEarnings.IsActiveMenu);
        // 2 × 0.02 × 600 s = 24, and the doubled offer is 48.
        Assert.Equal("24", Fresh.Text("Button Collect/Text"));
        Assert.Equal("48", Fresh.Text("Button Collectx2/Text"));
        // With no gems the doubled collect is refused and returns false.
        Assert.False(Commands.Click("Button Collectx2"));
        Assert.True(Commands.Click("Button Collect"));
        // The starting 10 plus the 24 collected.
        Assert.Equal(34, game.currency.GetDouble(), 1);
        PlayerLoop.Run(0.5f);
        Assert.False(game.uiManager.menus.awayEarnings.IsActiveMenu);

        game.player.persistentData.Gems = 150;
        game.player.data.TimeLastCollected = DateTime.Now.AddMinutes(-10);
        game.Save();
        PlayerLoop.Reset();
        game = Fresh.Game();
        Assert.True(Commands.Click("Button Collectx2"));
        // The doubled collect left 50 of the 150 gems, so it costs 100.
        Assert.Equal(50, game.gemsManager.Get());
    }

    [Fact]
    public void TheWorldMenuAppearsPastATrillionAndEachWorldKeepsItsOwnSave()
    {
        string folder = Fresh.Data();
        GameManager game = Fresh.Game();
        // The worlds button stays hidden until the trillion is added.
        Assert.False(Commands.Find("Button Worlds").activeSelf);
        game.currency.Add(1e12, true);
        Commands.Click("Panel Rate/Panel View/Button Close");
        Assert.True(Commands.Find("Button Worlds").activeSelf);
        Commands.Click("Button Worlds");
        Commands.Click("Worlds/World 1");
        PlayerLoop.Run(1);
        Assert.Equal(1, game.player.persistentData.CurrentWorld);
        // World 1 starts its own run at 10 currency, with its own first stage.
        Assert.Equal(10, game.currency.GetDouble());
        Assert.Equal("Grinder", UpgradeManager.Instance().levelUpgrades.Get(0).upgradableObject.name);

        Commands.Click("Button Worlds");
        Commands.Click("Worlds/World 0");
        PlayerLoop.Run(1);
        Assert.Equal(0, game.player.persistentData.CurrentWorld);
        // Leaving world 1 wrote its save to data_1.json, and world 0 comes back with its trillion.
        Assert.True(File.Exists(Path.Combine(folder, "data_1.json")));
        Assert.Equal(1e12 + 10, game.currency.GetDouble(), 0);
        Assert.Equal("Pachinko", UpgradeManager.Instance().levelUpgrades.Get(0).upgradableObject.name);
    }
}
