/*
 * Exercises Player save and load on the files in the folder that Fresh.Data returns: the
 * XOR-encoded JSON, its backup, the binary copies and the separate persistent data. Each test
 * damages or deletes some of these files and then checks which copy a new Player loads. In these
 * tests the main JSON is read first, then the backup, and the binary copies once the JSON is gone.
 * Data for the current world and data shared by all worlds are saved to separate files.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedPlayerLoadsBackFromJsonAndFromTheBinaryCopy()
    {
        string folder = Fresh.Data();
        Player player = Fresh.Manager().player;
        player.data.CurrencyDouble = 1234.5;
        player.data.Levels.Add(3);
        player.persistentData.Gems = 77;
        player.Save();

        string json = File.ReadAllText(Path.Combine(folder, "data_0.json"));
        // The file on disk is not plain JSON; running the same XOR routine again decodes it, so
        // the field names appear only after decoding.
        Assert.DoesNotContain("CurrencyDouble", json);
        Assert.Contains("CurrencyDouble", SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(json));
        Assert.True(File.Exists(Path.Combine(folder, "data_backup_0.json")));
        Assert.True(File.Exists(Path.Combine(folder, "data_backup_persistentData.json")));

        // A new Player has to read the values from disk, since it does not share the object that
        // was saved.
        Player loaded = new Player();
        loaded.Load();
        Assert.Equal(1234.5, loaded.data.CurrencyDouble);
        Assert.Equal(new[] { 3 }, loaded.data.Levels);
        Assert.Equal(77, loaded.persistentData.Gems);

        // With the JSON files gone, the binary copies are read.
        foreach (string file in Directory.GetFiles(folder, "*.json")) File.Delete(file);
        Player fromBinary = new Player();
        fromBinary.Load();
        Assert.Equal(1234.5, fromBinary.data.CurrencyDouble);
        Assert.Equal(77, fromBinary.persistentData.Gems);
    }

    [Fact]
    public void ADamagedSaveIsReadFromItsBackupAndBothDamagedStartOnDefaults()
    {
        string folder = Fresh.Data();
        Player player = Fresh.Manager().player;
        player.data.CurrencyDouble = 500;
        player.persistentData.Gems = 9;
        player.Save();
        // Overwriting both main files with text that cannot be decoded makes Load fall back to the
        // backups.
        File.WriteAllText(Path.Combine(folder, "data_0.json"), "damaged");
        File.WriteAllText(Path.Combine(folder, "data_persistentData.json"), "damaged");

        Player loaded = new Player();
        loaded.Load();
        Assert.Equal(500, loaded.data.CurrencyDouble);
        Assert.Equal(9, loaded.persistentData.Gems);

        // Only the damaged world starts over; another world's save and the current world stay.
        player.persistentData.UnlockedWorlds.Add(true);
        player.persistentData.CurrentWorld = 1;
        player.data.CurrencyDouble = 300;
        player.Save();
        // Saving again with world 0 current makes the persistent data point at world 0, while
        // world 1 keeps its 300 in data_1.json.
        player.persistentData.CurrentWorld = 0;
        player.Save();
        File.WriteAllText(Path.Combine(folder, "data_0.json"), "damaged");
        File.WriteAllText(Path.Combine(folder, "data_backup_0.json"), "damaged");
        loaded = new Player();
        loaded.Load();
        Assert.Equal(0, loaded.persistentData.CurrentWorld);
        // With both of world 0's files damaged, that world is back on its default currency of 10.
        Assert.Equal(10, loaded.data.CurrencyDouble);
        Assert.Equal(300, new JSONLoader().LoadData<PlayerData>(Path.Combine(folder, "data_1.json")).CurrencyDouble);

        foreach (string file in Directory.GetFiles(folder, "*.json")) File.WriteAllText(file, "damaged");
        PlayerLoop.Reset();
        // With every JSON file damaged, the game still starts, on defaults.
        GameManager game = Fresh.Game();
        Assert.True(game.start);
        Assert.Equal(10, game.currency.GetDouble());
        Assert.Equal(4096, game.player.persistentData.Gems);
    }

    [Fact]
    public void TheBackupIsRewrittenOnceItIsOverADayOld()
    {
        string folder = Fresh.Data();
        Player player = Fresh.Manager().player;
        player.Save();
        string backup = Path.Combine(folder, "data_backup_0.json");
        // A backup only two hours old is too recent to be replaced.
        File.SetLastWriteTime(backup, DateTime.Now.AddHours(-2));
        player.data.CurrencyDouble = 700;
        player.Save();
        Assert.True(File.GetLastWriteTime(backup) < DateTime.Now.AddHours(-1));

        // At two days old it is over a day, so this save rewrites it.
        File.SetLastWriteTime(backup, DateTime.Now.AddDays(-2));
        player.data.BallsDataSimple.Add(new BallSaveDataSimple());
        player.Save();
        Assert.True(File.GetLastWriteTime(backup) > DateTime.Now.AddHours(-1));
        // The backup leaves the balls out; the live data keeps them.
        Assert.Single(player.data.BallsDataSimple);
        File.Delete(Path.Combine(folder, "data_0.json"));
        // Loading the backup in place of the main file still gives the 700 saved with it.
        File.Copy(backup, Path.Combine(folder, "data_0.json"));
        Player loaded = new Player();
        loaded.Load();
        Assert.Equal(700, loaded.data.CurrencyDouble);
    }

    [Fact]
    public void EachWorldSavesToItsOwnFiles()
    {
        string folder = Fresh.Data();
        Player player = Fresh.Manager().player;
        player.Save();
        player.persistentData.CurrentWorld = 1;
        player.Save();
        // Ordinal sorting fixes the order for the comparison. Each world gets its own JSON, backup
        // and .dat file, with world 0's .dat carrying no suffix, while the persistent data is
        // written once.
        Assert.Equal(new[] { "data_0.json", "data_1.json", "data_backup_0.json", "data_backup_1.json",
                "data_backup_persistentData.json", "data_persistentData.json",
                "wf_playerInfo.dat", "wf_playerInfo_1.dat", "wf_playerInfo_persistentData.dat" },
            Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
    }
}
