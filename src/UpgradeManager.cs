/*
 * Acts as the scene-wide hub for upgrades: a cached lookup of the single component, construction
 * of each upgrade group and the tier tables, persistence keys for every upgrade type, and a
 * per-category flag for whether anything is affordable. Setup must run before the other members,
 * because it creates the flag dictionary and the groups they read. CheckUpgradesAvailable
 * refreshes the flags from current currency; UpgradeAvailable and AnyUpgradeAvailable only read
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    private static UpgradeManager   upgradeManager;

    public TapUpgrades              tapUpgrades;
    public ThemeUpgrades            themeUpgrades;
    public SpawnerUpgrades          spawnerUpgrades;
    public LevelUpgrades            levelUpgrades;
    public IncomeUpgrades           incomeUpgrades;
    public UpgradeTiers             upgradeTiers;
    private Dictionary<UpgradeTypes, bool>upgradeAvailable;

	public static UpgradeManager Instance() {
        // Unity's overloaded bool test means a destroyed component also triggers a new search;
        // when none is found, the error is logged and null is returned.
        if (!upgradeManager) {
            upgradeManager = FindObjectOfType(typeof(UpgradeManager)) as UpgradeManager;
            if (!upgradeManager)
                Debug.LogError ("There needs to be one active UpgradeManager script on a GameObject in your scene.");
        }

        return upgradeManager;
    }

    public void Setup() {
        upgradeAvailable    = new Dictionary<UpgradeTypes, bool>();

        tapUpgrades         = new TapUpgrades();
        tapUpgrades.Setup();

        themeUpgrades       = new ThemeUpgrades();
        themeUpgrades.Setup();

        spawnerUpgrades     = new SpawnerUpgrades();
        spawnerUpgrades.Setup();

        levelUpgrades       = new LevelUpgrades();
        levelUpgrades.Setup();

        incomeUpgrades      = new IncomeUpgrades();
        incomeUpgrades.Setup();

        // Worth formulas read upgradeTiers, so worth queries made before Setup hit a null
        // reference.
        upgradeTiers        = new UpgradeTiers();
        upgradeTiers.Setup();
    }

    /// <summary>
    /// Empties the five groups' lists but keeps upgradeTiers and the availability flags.
    /// </summary>
    public void Reset() {
        tapUpgrades.Reset();
        themeUpgrades.Reset();
        spawnerUpgrades.Reset();
        levelUpgrades.Reset();
        incomeUpgrades.Reset();
    }

    /// <summary>
    /// Keys are fixed strings per type. Indexed types look up the tables below, and unknown types
    /// or indexes past a table give "0", which Upgrades skips when saving.
    /// </summary>
    public string GetHex(UpgradeType type, int index) {
        switch (type)
        {
            case UpgradeType.earningCap:            return "74ec120dac0f0c99";
            case UpgradeType.earningRate:           return "9975c401702cccfd";
            case UpgradeType.level:                 return GetLevelHex(index);
            case UpgradeType.randomDoubleBallWorth: return "8c2beb71465cdce7";
            case UpgradeType.randomSpawnExtraBall:  return "6403671c111b6c53";
            case UpgradeType.spawnerValue:          return GetSpawnerHex(index);
            // The suffix gives a spawner's interval a key distinct from its value key at the same
            // index.
            case UpgradeType.spawnerInterval:       return GetSpawnerHex(index) + "_1";
            case UpgradeType.playerSpawner:         return "732ad9234c8a87fz";
            case UpgradeType.tapSize:               return "764ad9786c8a87fd";
            case UpgradeType.tapDuration:           return "99ccd21f35339059";
            case UpgradeType.theme:                 return GetThemeHex(index);

            default:                                return "0";
        }
    }   

    #region Upgrade Available
    public bool UpgradeAvailable(UpgradeTypes type) {
        // Unknown categories log a message and report false rather than throwing.
        if (upgradeAvailable.ContainsKey(type))
            return upgradeAvailable[type];
        else {
            Debug.Log("[UpgradeManager] Checking if upgrade available for Type that doesn't exist.");
            return false;
        }
    }

    public bool AnyUpgradeAvailable() {
        foreach (KeyValuePair<UpgradeTypes, bool> entry in upgradeAvailable)
            if (entry.Value)
                return true;
        return false;
    }

    public void CheckUpgradesAvailable() {
        // Clearing first guarantees an entry for every category, including themes, which this
        // method does not set to true.
        ResetUpradesAvailable();
        double currency = GameManager.manager.currency.GetDouble();

        // Spawners use the base single-argument check, which tests only the value objects.
        upgradeAvailable[UpgradeTypes.spawners] = spawnerUpgrades.CheckUpgradeAvailable(currency);
        upgradeAvailable[UpgradeTypes.levels]   = levelUpgrades.CheckUpgradeAvailable(currency);
        upgradeAvailable[UpgradeTypes.incomes]  = incomeUpgrades.CheckUpgradeAvailable(currency);
        upgradeAvailable[UpgradeTypes.taps]     = tapUpgrades.CheckUpgradeAvailable(currency);
    }

    private void ResetUpradesAvailable() {
        upgradeAvailable[UpgradeTypes.spawners] = false;
        upgradeAvailable[UpgradeTypes.levels]   = false;
        upgradeAvailable[UpgradeTypes.incomes]  = false;
        upgradeAvailable[UpgradeTypes.taps]     = false;
        upgradeAvailable[UpgradeTypes.themes]   = false;
    }
    #endregion

    #region HEX
    private string GetThemeHex(int index) {
        // The table is rebuilt on each call, and an entry's position is the upgrade index.
        List<string> themes = new List<string>()
            {
                "1ad326cb14e3f929",
                "b02859411b4f0a2d",
                "29bcb884fc616288",
                "e357ac31df5f81d7",
                "3cd2abf4e1aff9ff"
            };

        if (index < themes.Count)
            return themes[index];
        return "0";
    }

    private string GetLevelHex(int index) {
        List<string> levels = new List<string>()
            {
                "5d49267b59707bc8",
                "a0104339ac866d8a",
                "cc5ac045f55b34f9",
                "9488bf0bec0e0aa5",
                "57b0c4e0f8dbd9b0",
                "14d673023bdc007f",
                "c9ce3dadc235d5f9",
                "801ffcd0dd0bcc67",
                "7f0ada6903087a87",
                "c70b3da8b196a881",
                "fe5854a4e8aadb71"
            };
        if (index < levels.Count)
            return levels[index];
        return "0";
    }

    private string GetSpawnerHex(int index) {
        List<string> spawners = new List<string>()
        {
            "768bcbf50f0ba1a6",
            "726654110a98ef40",
            "8a13780b74c5a965",
            "4344d87bbc88165b",
            "b27f86d635403469",
            "afb68117130fad24",
            "d524b77b0413ce67",
            "e8f0e4178adf958f",
            "6fcc5908cac9069a",
            "9d06b66a50e4e373",
            "60ba97413b00ae13"
        };

        if (index < spawners.Count)
            return spawners[index];
        return "0";
    }
    #endregion
}
