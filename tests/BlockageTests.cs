using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BlockageTests
{
    static bool Arrow(string name)
    {
        return Commands.Find("Arrow " + name).activeSelf;
    }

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

        // In view no arrow shows; scrolled down past it, the up arrow points to it.
        blockage.transform.position = new Vector3(2, -4, 0);
        PlayerLoop.Step();
        Assert.False(Arrow("Up") || Arrow("Down"));
        Commands.Drag(540, 200, 1700);
        Commands.Drag(540, 200, 1200);
        PlayerLoop.Run(1);
        Assert.True(Arrow("Up"));
        Assert.False(Arrow("Down"));

        // A reload (a resume after more than 3 minutes away) keeps the saved blockage alone, and one
        // generation loop: one more comes in the next minute.
        Commands.Run("pause");
        game.player.data.TimeLastSaved = DateTime.Now.AddMinutes(-3.1);
        Commands.Run("resume");
        PlayerLoop.Run(1);
        Assert.Equal(new Vector3(2, -4, 0), game.blockageManager.Blockages.Single().transform.position);
        Assert.Single(Commands.Find("Blockages").GetComponentsInChildren<BlockageController>());
        PlayerLoop.Run(61);
        Assert.Equal(2, game.blockageManager.Blockages.Count);

        // Taps destroy one in view; the other, below the view, is pointed at until it is destroyed.
        Camera.main.transform.position = new Vector3(0, 15, -10);
        blockage = game.blockageManager.Blockages[0];
        blockage.transform.position = new Vector3(2, 10, 0);
        game.blockageManager.Blockages[1].transform.position = new Vector3(2, -30, 0);
        PlayerLoop.Step();
        Vector3 screen = Camera.main.WorldToScreenPoint(blockage.transform.position);
        for (int i = 0; i < 20 && blockage; i++)
        {
            Commands.Tap(screen.x, screen.y);
            PlayerLoop.Run(0.5f);
        }
        Assert.False(blockage);
        Assert.True(Arrow("Down"));
        game.blockageManager.Blockages.Single().DamageBlockage(100);
        PlayerLoop.Step();
        Assert.False(Arrow("Up") || Arrow("Down"));

        game = Fresh.Restart(1);
        Assert.Empty(game.blockageManager.Blockages);
    }
}
