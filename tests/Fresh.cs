using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty save folder for each test.</summary>
static class Fresh
{
    public static readonly List<string> Log = new List<string>();

    public static string Data()
    {
        Log.Clear();
        UnityEngine.Debug.output = Log.Add;
        PlayerLoop.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;
        return folder;
    }

    // A GameManager alone: its Awake loads the player from the save folder.
    public static GameManager Manager()
    {
        GameObject go = new GameObject("GameManager");
        go.SetActive(false);
        GameManager manager = go.AddComponent<GameManager>();
        manager.loadingText = new GameObject("Loading").AddComponent<Text>();
        go.SetActive(true);
        return manager;
    }

    /// <summary>Starts the game in the scene the host builds, past loading and the intro.</summary>
    public static GameManager Game(float seconds = 15)
    {
        GameManager game = Scene.Build();
        PlayerLoop.Run(seconds);
        return game;
    }

    /// <summary>Quits the running game (it saves) and starts it again on the same save.</summary>
    public static GameManager Restart(float seconds = 15)
    {
        PlayerLoop.SendApplicationQuit();
        PlayerLoop.Reset();
        return Game(seconds);
    }

    /// <summary>Opens the menu, buys the first spawner's first rank and closes the menu.</summary>
    public static void BuyFirstSpawner()
    {
        Commands.Click("Canvas/Panel UI/Button Menu");
        Commands.Click("Spawner Row(Clone)/Button Container/Panel Cost 1");
        Commands.Click("Canvas/Panel UI/Button Menu");
    }

    /// <summary>The text of the Text at that path (as Commands.Find takes it).</summary>
    public static string Text(string path)
    {
        return Commands.Find(path).GetComponent<Text>().text;
    }

    public static UpgradeManager Upgrades()
    {
        UpgradeManager upgrades = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        upgrades.Setup();
        return upgrades;
    }
}
