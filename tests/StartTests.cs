/*
 * Plays the opening from a fresh save: the first spawner's value rank is bought through the menu,
 * and then balls earn for 30 simulated seconds.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void BuyingTheFirstSpawnerEarnsAsBallsPassTheStage()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Assert.True(game.start);
        Assert.Equal(10, game.currency.GetDouble());

        Commands.Click("Canvas/Panel UI/Button Menu");
        Assert.True(Commands.Click("Spawner Row(Clone)/Button Container/Panel Cost 1"));
        // The purchase is recorded as rank 1 under the spawner's upgrade key.
        Assert.Equal(1, game.player.data.UpgradeKeys["768bcbf50f0ba1a6"]);
        double afterPurchase = game.currency.GetDouble();
        Commands.Click("Canvas/Panel UI/Button Menu");

        UnityEngine.PlayerLoop.Run(30);
        Assert.True(game.currency.GetDouble() > afterPurchase + 20);
        // The on-screen currency matches the converter's text for the current amount.
        Assert.Contains("Text Currency: " + game.currencyConverter.ReturnNumber(game.currency.GetDouble()), Commands.Show());
    }
}
