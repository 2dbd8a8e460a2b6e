using System.Globalization;
using Xunit;

public class RulesTests
{
    [Fact]
    public void CurrencyConverterShortensEachBand()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        CurrencyConverter converter = new CurrencyConverter();
        Assert.Equal("9,999", converter.ReturnNumber(9999d));
        Assert.Equal("15k", converter.ReturnNumber(15000d));
        Assert.Equal("123.5k", converter.ReturnNumber(123456d));
        Assert.Equal("1.5M", converter.ReturnNumber(1500000d));
        Assert.Equal("123.5M", converter.ReturnNumber(123456789d));
        Assert.Equal("1.5T", converter.ReturnNumber(1.5e12));
        Assert.Equal("2.5FF", converter.ReturnNumber(2.5e30));
        Assert.Equal("1.5M", converter.ReturnNumber(1500000f));
        Assert.Equal("-5", converter.ReturnNumber(-5d));
    }

    [Fact]
    public void UpgradeCostGrowsPerRankAndWorthStepsAtTiers()
    {
        Fresh.Data();
        Fresh.Manager();
        Fresh.Upgrades();
        UpgradableObject spawner = new UpgradableObject(UpgradeType.spawnerValue, "First", 0, 2, 10000, 2f, 3f, 2f, 2f, 10f);
        Assert.Equal(25.92, spawner.GetUpgradeCost(), 2);
        Assert.Equal("768bcbf50f0ba1a6", spawner.upgradeKey);
        Assert.Equal(8, spawner.GetWorth());
        spawner.rank = 30;
        // Rank 30 is tier 3: 4 x 30 x (1 x 21 x 14).
        Assert.Equal(35280, spawner.GetWorth());
        Assert.Equal(5, spawner.GetRankMinusTier());

        UpgradableObject interval = new UpgradableObject(UpgradeType.spawnerInterval, "First", 0, 2, 100, 2f, 4f, 3f, 0.97f, 10f);
        Assert.Equal(3 * 0.97f * 0.97f, interval.GetWorthFloatDecreasing(), 4);
        Assert.Equal("768bcbf50f0ba1a6_1", interval.upgradeKey);

        UpgradableObject theme = new UpgradableObject(UpgradeType.theme, "Theme", 0, 1, 1, 2f, 1f, 2f, 2f, 10f);
        Assert.True(theme.HasMoreRanks());
        interval.rank = 100;
        Assert.False(interval.HasMoreRanks());
    }
}
