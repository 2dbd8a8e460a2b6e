using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and an empty save folder for each test.</summary>
static class Fresh
{
    public static string Data()
    {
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

    public static UpgradeManager Upgrades()
    {
        UpgradeManager upgrades = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        upgrades.Setup();
        return upgrades;
    }
}
