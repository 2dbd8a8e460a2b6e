/*
 * Buys upgrades through the menu UI and checks both the charge and the effect on the game: spawner
 * value and interval, stage unlocks and ranks, income and tap upgrades, and themes. Rich builds
 * most of the starting states, and the constant path prefixes point at the rows that the menu
 * creates as clones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    const string Levels = "Panel Levels/Viewport/Content/Row(Clone)/Button Container/";
    const string Misc = "Panel Misc/Viewport/Content/Row(Clone)/Button Container/";
    const string Spawners = "Spawner Row(Clone)/Button Container/";

    /// <summary>
    /// Starts a fresh game, adds the amount on top of the starting 10 and opens the menu, so
    /// Rich(990) leaves exactly 1000.
    /// </summary>
    static GameManager Rich(double currency)
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.currency.Add(currency, true);
        Commands.Click("Canvas/Panel UI/Button Menu");
        return game;
    }

    [Fact]
    public void TheMenuOpensSwitchesTabsAndCloses()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Commands.Click("Canvas/Panel UI/Button Menu");
        Assert.True(game.uiManager.menus.IsMenuActive());
        Assert.True(Commands.Find("Panel Spawners/Viewport").activeInHierarchy);
        // Button Two switches to the misc tab.
        Commands.Click("Panel Buttons/Button Two");
        PlayerLoop.Run(0.5f);
        Assert.True(Commands.Find("Panel Misc/Viewport").activeInHierarchy);
        Assert.False(Commands.Find("Panel Spawners/Viewport").activeSelf);
        Commands.Click("Panel Menu Container/Button Close");
        PlayerLoop.Run(0.3f);
        Assert.False(game.uiManager.menus.IsMenuActive());
        Assert.False(Commands.Find("Canvas/Panel Main Menu").activeSelf);
        Commands.Click("Canvas/Panel UI/Button Menu");
        // The menu reopens on the tab it was closed on.
        Assert.True(Commands.Find("Panel Misc/Viewport").activeInHierarchy);
    }

    [Fact]
    public void SpawnerValueAndIntervalRanksChargeTheirCostAndChangeTheSpawner()
    {
        GameManager game = Rich(990);
        Button interval = Commands.Find(Spawners + "Panel Cost 2").GetComponent<Button>();
        // The interval upgrade is locked at first and becomes buyable after the two value ranks
        // bought below.
        Assert.False(interval.interactable);
        Commands.Click(Spawners + "Panel Cost 1");
        Commands.Click(Spawners + "Panel Cost 1");
        // 8 for the first rank, 8 x 1.8 for the second.
        Assert.Equal(1000 - 8 - 14.4, game.currency.GetDouble(), 3);
        Assert.Equal("Rank 2", Fresh.Text(Spawners + "Panel Stats/Text Rank"));
        Assert.Equal("8", Fresh.Text(Spawners + "Panel Stats/Text Title"));
        BallSpawnerController spawner = SpawnManager.Instance().GetSpawner(0);
        // The spawner's ball worth follows its rank 2 value of 8.
        Assert.Equal(8, spawner.GetBallWorth());

        Assert.True(interval.interactable);
        Commands.Click(Spawners + "Panel Cost 2");
        Assert.Equal(1000 - 8 - 14.4 - 16, game.currency.GetDouble(), 3);
        // One interval rank takes 3 s down to 3 × 0.97 = 2.91 s, and that rank cost 16.
        Assert.Equal("2.91s", Fresh.Text(Spawners + "Panel Stats/Text Curr Value 1"));
        Assert.Equal(2, game.player.data.UpgradeKeys["768bcbf50f0ba1a6"]);
        Assert.Equal(1, game.player.data.UpgradeKeys["768bcbf50f0ba1a6_1"]);
    }

    [Fact]
    public void BuyingAStageOpensItAndLaterRanksRaiseItsValueAndChangeItsObstacles()
    {
        GameManager game = Rich(10000);
        LevelController stage1 = game.levelManager.GetLevel(1).GetComponent<LevelController>();
        Assert.False(stage1.Active);
        // No stage is bought while the one before it is not.
        LevelUpgrades stages = UpgradeManager.Instance().levelUpgrades;
        // Stage 0 is set back to rank 0, so the Upgrade(1) call must do nothing.
        stages.Get(0).upgradableObject.rank = 0;
        stages.Upgrade(1);
        Assert.False(stage1.Active);
        stages.Get(0).upgradableObject.rank = 1;
        Commands.Click("Canvas/Panel UI/Button Menu");
        // The unlock button checks every 5 s whether the stage is affordable.
        PlayerLoop.Run(5);
        Commands.Click("Levels/Level 1(Clone)/Unlock Canvas/Panel/Button Unlock");
        Assert.True(stage1.Active);
        Assert.False(stage1.activeCanvas.gameObject.activeSelf);
        Assert.Equal(1, game.levelManager.MaxActiveLevel);
        // The unlock cost 4096 out of the 10010 held.
        Assert.Equal(10000 - 4096 + 10, game.currency.GetDouble(), 3);

        Commands.Click("Canvas/Panel UI/Button Menu");
        Commands.Click("Panel Buttons/Button One");
        LevelController stage0 = game.levelManager.GetLevel(0).GetComponent<LevelController>();
        // At rank 1, stage 0 is worth 1 + 1/25 + 0.01 = 1.05.
        Assert.Equal(1.05f, stage0.GetBallValue(), 3);
        Commands.Click(Levels + "Panel Cost#0");
        // Rank 2 of the first stage: its value grows by 1/25 and its pegs shrink.
        Assert.Equal(1.09f, stage0.GetBallValue(), 3);
        Assert.All(stage0.obstacles.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Peg")),
            peg => Assert.Equal(0.98f, peg.localScale.x, 3));
        Assert.Equal("Rank 2", Fresh.Text(Levels + "Panel Stats/Text Rank#0"));
    }

    [Fact]
    public void IncomeAndTapUpgradesRaiseTheirValues()
    {
        GameManager game = Rich(1e13);
        Commands.Click("Panel Buttons/Button Two");
        Assert.Equal(0, game.currency.collectionManager.GetRandomSpawnExtraBall());
        // Buys one rank in each of the six misc rows.
        for (int row = 0; row < 6; row++) Commands.Click(Misc + "Panel Cost#" + row);
        Incomes(game, UpgradeType.earningCap, 1);
        Assert.True(game.currency.collectionManager.GetRandomSpawnExtraBall() > 0);
        Assert.True(game.currency.collectionManager.GetRandomDoubleBallWorth() > 0);
        Assert.Equal(2, UpgradeManager.Instance().tapUpgrades.Get(UpgradeType.tapSize).upgradableObject.rank);
        Assert.Equal("0.15u", Fresh.Text(Misc + "Panel Stats/Text Curr Value#4"));

        Commands.Click("Panel Menu Container/Button Close");
        // Past 2^17 lifetime currency the rate prompt came up; it is closed too.
        Commands.Click("Panel Rate/Panel View/Button Close");
        PlayerLoop.Run(0.5f);
        Commands.Tap(900, 500);
        TapController tap = Commands.Find("Taps").GetComponentInChildren<TapController>();
        // Tap size rank 2 scales the tap circle to 0.15, which matches the row's text.
        Assert.Equal(0.15f, tap.transform.localScale.x, 3);
        // Tap duration rank 1: 0.4 s.
        PlayerLoop.Run(0.35f);
        // A destroyed Unity object converts to false, so the tap is still there at 0.35 s and gone
        // by 0.45 s.
        Assert.True(tap);
        PlayerLoop.Run(0.1f);
        Assert.False(tap);
    }

    /// <summary>
    /// Asserts the rank of the named income upgrade.
    /// </summary>
    static void Incomes(GameManager game, UpgradeType type, int rank)
    {
        Assert.Equal(rank, UpgradeManager.Instance().incomeUpgrades.Get(type).upgradableObject.rank);
    }

    [Fact]
    public void AThemeUnlockedByPrestigeRecoloursTheSpawners()
    {
        GameManager game = Rich(0);
        Commands.Click("Panel Buttons/Button Three");
        const string row = "Panel Themes/Viewport/Content/Row(Clone)/Button Container/Panel Cost";
        // Theme 1 cannot be bought at first.
        Assert.False(Commands.Find(row + "#1").GetComponent<Button>().interactable);
        game.player.data.PrestigeValue = 600;
        // Switching to another tab and back shows the rows again, this time with the prestige
        // value of 600.
        Commands.Click("Panel Buttons/Button Zero");
        Commands.Click("Panel Buttons/Button Three");
        Assert.True(Commands.Click(row + "#1"));
        Assert.Equal(1, game.player.persistentData.CurrentTheme);
        ColorManager colors = new ColorManager();
        colors.Setup();
        // A newly set up ColorManager supplies the expected colour to compare with spawner 0's.
        Assert.Equal(colors.GetColor(ValidColor.neon_teal), SpawnManager.Instance().GetSpawner(0).color);
        Assert.Equal("Active", Fresh.Text("Panel Themes/Viewport/Content/Row(Clone)/Button Container/Panel Cost/Text Cost#1"));
    }
}
