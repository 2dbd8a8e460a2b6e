/*
 * Checks the menu's upgrade badges against what the player can afford, and that the menu survives
 * fast open-close-open clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static bool Active(string path)
    {
        return Commands.Find(path).activeInHierarchy;
    }

    [Fact]
    public void BadgesShowWhenASpawnerRankIsAffordableAndNotOtherwise()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        // 10 at the start buys the first spawner's rank at 8.
        PlayerLoop.Run(0.5f);
        // With a rank affordable, the menu button shows the badge and its foreground at full
        // alpha.
        Assert.True(Active("Button Menu/Image Upgrade Available"));
        Assert.Equal(1f, Commands.Find("Button Menu/Image Foreground").GetComponent<Image>().color.a);
        Commands.Click("Canvas/Panel UI/Button Menu");
        Commands.Click("Panel Buttons/Button One");
        PlayerLoop.Run(0.5f);
        Assert.True(Active("Panel Buttons/Button Zero/Image Upgrade Available"));

        // Spending all but 1 leaves less than the 8 the rank costs.
        game.currency.Purchase(game.currency.GetDouble() - 1);
        PlayerLoop.Run(0.5f);
        Assert.False(Active("Panel Buttons/Button Zero/Image Upgrade Available"));
        Commands.Click("Canvas/Panel UI/Button Menu");
        PlayerLoop.Run(0.5f);
        Assert.False(Active("Button Menu/Image Upgrade Available"));
        // With nothing affordable the foreground dims to alpha 120/255, about 0.47.
        Assert.Equal(120 / 255f, Commands.Find("Button Menu/Image Foreground").GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void AMenuClosedAndReopenedQuicklyStaysOpen()
    {
        Fresh.Data();
        Fresh.Game();
        // Open, close and open again within the 0.2 s the closing takes.
        for (int i = 0; i < 3; i++) Commands.Click("Canvas/Panel UI/Button Menu");
        PlayerLoop.Run(0.5f);
        // The third click's open must outlast the second click's pending close.
        Assert.True(MenuManager.Instance().IsActive);
        Assert.True(MenuManager.Instance().mainMenuPanel.activeSelf);
    }
}
