using System.Linq;
using UnityEngine;
using Xunit;

public class BlockageTests
{
    [Fact]
    public void ABlockageSpawnsInTheOpenStagesIsSavedPointedAtAndDestroyedByTaps()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Assert.Empty(game.blockageManager.Blockages);
        PlayerLoop.Run(46);
        BlockageController blockage = game.blockageManager.Blockages.Single();
        Vector3 position = blockage.transform.position;
        Assert.InRange(position.y, game.levelManager.BottomEdge, game.levelManager.TopEdge);
        Assert.InRange(position.x, game.levelManager.LeftEdge, game.levelManager.RightEdge);

        blockage.transform.position = new Vector3(2, 10, 0);
        // The intro camera looks at y 39 to 81, so a blockage at y 10 is below it.
        game = Fresh.Restart(1);
        blockage = game.blockageManager.Blockages.Single();
        Assert.Equal(new Vector3(2, 10, 0), blockage.transform.position);
        Assert.True(Commands.Find("Arrow Down").activeSelf);
        Assert.False(Commands.Find("Arrow Up").activeSelf);

        PlayerLoop.Run(14);
        Camera.main.transform.position = new Vector3(0, 10, -10);
        Vector3 screen = Camera.main.WorldToScreenPoint(blockage.transform.position);
        Commands.Tap(screen.x, screen.y);
        PlayerLoop.Run(0.5f);
        Assert.Empty(game.blockageManager.Blockages);
        Assert.False(blockage);
    }
}
