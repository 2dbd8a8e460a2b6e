/*
 * Checks the texts of the menu tabs and power-up rows: the built-in English ones, and those read
 * from a Localizations.csv in the resources folder for the UI culture, with English filling gaps.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void MenuTabsAndPowerUpRowsShowTheirEnglishTextsAndOnlyTheAdRowIsTheAdRow()
    {
        Fresh.Data();
        Fresh.Game();
        string tabs = "Panel Menu Container/Panel Buttons/Button ";
        Assert.Equal(new[] { "Spawners", "Stages", "Upgrades", "Themes" },
            new[] { "Zero", "One", "Two", "Three" }.Select(tab => Fresh.Text(tabs + tab + "/Text")));

        Commands.Click("Canvas/Panel UI/Button Powerups");
        string row = "Panel Gems/Panel View/Viewport/Content/Row(Clone)";
        string[] titles = Enumerable.Range(0, 5).Select(i => Fresh.Text(row + "/Button Container/Panel Stats/Text Title#" + i)).ToArray();
        string[] costs = Enumerable.Range(0, 5).Select(i => Fresh.Text(row + "/Button Container/Panel Cost/Text Cost#" + i)).ToArray();
        Assert.Equal(new[] { "Free Gems", "Double Income", "Fast Spawners", "Low Gravity", "No Random Breaks" }, titles);
        Assert.Equal("Free", costs[0]);
        // The four paid rows all cost 100 gems; the free row gives +100.
        Assert.Equal(new[] { "100", "100", "100", "100" }, costs.Skip(1));
        Assert.Equal("+100", Fresh.Text(row + "/Button Container/Panel Additional Stats/Text Bonus#0"));
    }

    [Fact]
    public void TextsComeInTheDeviceLanguageWithEnglishWhereMissing()
    {
        string folder = Fresh.Data();
        string resources = Resources.folder;
        CultureInfo language = CultureInfo.CurrentUICulture;
        try
        {
            // Columns are the key, then one per language; a row may stop early, as menu_title_2
            // does, leaving the rest empty.
            File.WriteAllLines(Path.Combine(folder, "Localizations.csv"), new[]
            {
                "key,en,jp,kr,de",
                "menu_title_1,Spawners,,,Erzeuger",
                "menu_title_2,Stages",
                "menu_title_3,Upgrades;  more,,,Verbesserungen; mehr",
            });
            Resources.folder = folder;
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Fresh.Game();
            string tabs = "Panel Menu Container/Panel Buttons/Button ";
            // Under de-DE the de column is used; menu_title_2 has none and falls back to en; a
            // semicolon in a cell shows as a comma ("Verbesserungen; mehr" becomes
            // "Verbesserungen, mehr"); the fourth tab's key is not in the file and gives
            // "text_not_found".
            Assert.Equal(new[] { "Erzeuger", "Stages", "Verbesserungen, mehr", "text_not_found" },
                new[] { "Zero", "One", "Two", "Three" }.Select(tab => Fresh.Text(tabs + tab + "/Text")));
        }
        finally
        {
            // Resources.folder and CurrentUICulture are static, so both are put back for later
            // tests.
            Resources.folder = resources;
            CultureInfo.CurrentUICulture = language;
        }
    }
}
