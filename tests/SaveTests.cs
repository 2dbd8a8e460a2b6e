using System.IO;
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
        Assert.DoesNotContain("CurrencyDouble", json);
        Assert.Contains("CurrencyDouble", SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(json));
        Assert.True(File.Exists(Path.Combine(folder, "data_backup_0.json")));
        Assert.True(File.Exists(Path.Combine(folder, "data_backup_persistentData.json")));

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
}
