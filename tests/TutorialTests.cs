/*
 * Walks the tutorial through its stages in order, advancing each with the in-game action it asks
 * for and reading the stage back from saved persistent data, with a restart in the middle. It then
 * checks that the rate prompt appears once, when lifetime currency crosses 2^17, and stays away
 * after a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialManager.State Stage(GameManager game)
    {
        return game.player.persistentData.TutorialProgress;
    }

    [Fact]
    public void SixStagesGuideTheFirstPlayAndAreSavedAsTheyPass()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Assert.Equal(TutorialManager.State.Tutorial1, Stage(game));
        Assert.True(Commands.Find("Canvas/Panel Tutorial").activeSelf);
        // Stage 1 ends once the player has earned: a tapped ball pays at the stage.
        Commands.Tap(540, 960);
        PlayerLoop.Run(12);
        Assert.Equal(TutorialManager.State.Tutorial2, Stage(game));
        Commands.Click("Canvas/Panel UI/Button Menu");
        PlayerLoop.Run(1);
        // Opening the menu moves the tutorial on to stage 3.
        Assert.Equal(TutorialManager.State.Tutorial3, Stage(game));
        Commands.Click("Spawner Row(Clone)/Button Container/Panel Cost 1");
        Commands.Click("Canvas/Panel UI/Button Menu");
        PlayerLoop.Run(6);
        // Buying the spawner and closing the menu reaches stage 4.
        Assert.Equal(TutorialManager.State.Tutorial4, Stage(game));

        game = Fresh.Restart(12);
        // The stage was saved, so the restarted game carries on at stage 4.
        Assert.Equal(TutorialManager.State.Tutorial4, Stage(game));
        // 2^26 is past 2^17, so the rate prompt appears and is closed next.
        game.currency.Add(Math.Pow(2, 26), true);
        Commands.Click("Panel Rate/Panel View/Button Close");
        PlayerLoop.Run(10);
        Commands.Click("Canvas/Panel UI/Button Powerups");
        PlayerLoop.Run(1);
        Assert.Equal(TutorialManager.State.Tutorial5, Stage(game));
        Commands.Click("Panel Gems/Panel View/Button Close");
        PlayerLoop.Run(3);
        Commands.Click("Canvas/Panel UI/Button Prestige");
        // The tutorial looks again 10 s after stage 4.
        PlayerLoop.Run(10);
        Assert.Equal(TutorialManager.State.Tutorial6, Stage(game));
        Commands.Click("Panel Prestige/Panel View/Panel Buttons/Button Collect");
        Commands.Click("Panel Prestige Confirmation/Panel View/Panel Buttons/Button Collect");
        PlayerLoop.Run(4);
        // Prestige completes the last stage, and the tutorial panel closes.
        Assert.Equal(TutorialManager.State.End, Stage(game));
        Assert.False(game.tutorialManager.IsActive());
        Assert.False(Commands.Find("Canvas/Panel Tutorial").activeSelf);
    }

    [Fact]
    public void TheRatePromptComesOncePastTwoToTheSeventeenAndRatingOpensTheStore()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.currency.Add(Math.Pow(2, 17) - 20, true);
        // At 20 short of 2^17 no prompt appears; the last 20 bring it up.
        Assert.False(RateMenuManager.Instance().IsActive);
        game.currency.Add(20, true);
        Assert.True(RateMenuManager.Instance().IsActive);
        Assert.True(game.player.persistentData.AskedToRate);
        Commands.Click("Panel Rate/Panel View/Panel Content/Buttons/Panel Button Yes/Button Yes");
        // Rating opens the store page built from the application identifier.
        Assert.Equal("market://details?id=" + Application.identifier, Application.openedUrls[Application.openedUrls.Count - 1]);
        PlayerLoop.Run(0.5f);
        Assert.False(RateMenuManager.Instance().IsActive);

        game = Fresh.Restart();
        game.currency.Add(1000, true);
        // AskedToRate was saved, so the prompt stays away after the restart.
        Assert.False(RateMenuManager.Instance().IsActive);
    }
}
