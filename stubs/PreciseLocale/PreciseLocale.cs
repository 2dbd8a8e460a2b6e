// Stand-in for the PreciseLocale device-locale plugin: the region of this machine's culture.
using System.Globalization;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (string.IsNullOrEmpty(culture.Name)) return string.Empty;
        try
        {
            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
        catch (System.ArgumentException)
        {
            return string.Empty;
        }
    }
}
