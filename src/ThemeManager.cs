/*
 * Builds a fixed set of visual themes and applies a chosen one to the running game. SetupThemes
 * must run first. It prepares a ColorManager, then each builder registers an UpgradableObject with
 * UpgradeManager and appends a Theme to themes. A Theme holds ball sprites, ball colors, splatter
 * colors, background colors and an obstacle color, and its index is its order of addition.
 * SetTheme then takes an index into themes and pushes that theme's values to the camera gradient,
 * the spawner controllers, the level spawner data, the live balls and the level backgrounds. Each
 * per-item lookup takes the item's position modulo the length of the list it reads, so short lists
 * wrap around instead of running out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene component reached through the static Instance() accessor; it holds both the built theme
/// data and the code that applies it to other managers.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    /// <summary>
    /// Number of copies AddToList appends when a theme uses one background color for every entry;
    /// themes with hand-built background lists hold eight entries instead.
    /// </summary>
    private static int _LevelsCount = 10;
    /// <summary>
    /// Number of copies AddToList appends when a theme repeats one sprite or one ball or splatter
    /// color; the hand-built sprite and splatter lists also hold ten entries each.
    /// </summary>
    private static int _SpawnersCount = 10;
    /// <summary>
    /// Appended to by SetupThemes in call order; the index given to SetTheme and the GetThemeFirst
    /// methods is a position in this list, so any entries already present before SetupThemes shift
    /// every built theme's position.
    /// </summary>
    public List<Theme> themes;
    /// <summary>
    /// Source sprites that the builders pick by fixed position; the highest position read is 59, so
    /// SetupThemes needs at least sixty entries or the indexer throws ArgumentOutOfRangeException
    /// after earlier themes and upgrades were already added.
    /// </summary>
    public List<Sprite> sprites;
    /// <summary>
    /// Cache filled by Instance(); being public and static, other code can also read or replace it
    /// directly.
    /// </summary>
    public static ThemeManager themeManager;
    /// <summary>
    /// Created anew on every SetupThemes call; every builder reads its colors through it.
    /// </summary>
    private ColorManager colorManager;

    /// <summary>
    /// Lazily finds and caches the scene's ThemeManager. UnityEngine.Object's bool conversion is
    /// false for a destroyed object as well as for null, so a destroyed cached instance causes a
    /// fresh search. When no instance is found it logs an error and returns null, and callers must
    /// cope with that.
    /// </summary>
    public static ThemeManager Instance()
    {
        if (!themeManager)
        {
            // FindObjectOfType searches loaded, active objects only; an inactive ThemeManager is
            // not found.
            themeManager = FindObjectOfType(typeof(ThemeManager)) as ThemeManager;
            if (!themeManager)
            {
                Debug.LogError("There needs to be one active ThemeManager script on a GameObject in your scene.");
            }
        }

        return themeManager;
    }

    /// <summary>
    /// Must run before SetTheme or the GetThemeFirst methods. It appends eight themes and eight
    /// theme upgrades. A second call appends another full set to both lists instead of replacing
    /// them.
    /// </summary>
    public void SetupThemes()
    {
        // Setup runs before any builder calls GetColor.
        colorManager = new ColorManager();
        colorManager.Setup();
        // Fetched once and shared by all builders for their title lookups.
        var localizationManager = LocalizationManager.Instance();
        // Call order fixes each theme's position in themes: starting from an empty list, One is 0,
        // Two through Seven are 1 to 6, and Seasonal is 7.
        SetThemeOne(localizationManager);
        SetThemeTwo(localizationManager);
        SetThemeThree(localizationManager);
        SetThemeFour(localizationManager);
        SetThemeFive(localizationManager);
        SetThemeSix(localizationManager);
        SetThemeSeven(localizationManager);
        SetThemeSeasonal(localizationManager);
    }

    /// <summary>
    /// Applies themes[index] to cameras, spawners, balls and backgrounds in that order. An index
    /// outside themes makes SetThemeCameras throw on its first lookup, before any target is
    /// changed.
    /// </summary>
    public void SetTheme(int index)
    {
        Debug.Log("Set Theme");
        SetThemeCameras(index);
        SetThemeSpawners(index);
        SetThemeBalls(index);
        SetThemeBackgrounds(index);
    }

    /// <summary>
    /// Both getters read entry 0 of the theme's lists, which every builder fills; an index outside
    /// themes throws ArgumentOutOfRangeException.
    /// </summary>
    public Sprite GetThemeFirstImageSprite(int index)
    {
        return themes[index].ballSprites[0];
    }

    public Color GetThemeFirstImageColor(int index)
    {
        return themes[index].ballColors[0];
    }

    /// <summary>
    /// Theme at position 0: one sprite for all spawners, ten distinct ball colors that double as
    /// splatter colors, eight default backgrounds and the dark obstacle color.
    /// </summary>
    private void SetThemeOne(LocalizationManager localizationManager)
    {
        // The upgrade is registered with UpgradeManager here and also handed to the Theme
        // constructor below.
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_1"), 0, 1, 1,
                                 2f, 1f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        // Ten copies of sprites[0], so every spawner gets the same sprite and only the colors tell
        // them apart.
        spriteList = AddToList(spriteList, sprites[0], _SpawnersCount);
        var ballColorList = new List<Color>();
        ballColorList.Add(colorManager.GetColor(ValidColor.orange));
        ballColorList.Add(colorManager.GetColor(ValidColor.yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.purple));
        ballColorList.Add(colorManager.GetColor(ValidColor.teal));
        ballColorList.Add(colorManager.GetColor(ValidColor.green));
        ballColorList.Add(colorManager.GetColor(ValidColor.fuscia));
        ballColorList.Add(colorManager.GetColor(ValidColor.red));
        ballColorList.Add(colorManager.GetColor(ValidColor.gray_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.light_yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.seafoam));
        // Refers to the same list object as ballColorList, so the Theme receives one list in both
        // color slots and splatter position n matches ball position n.
        var splatterColorList = ballColorList;

        // Eight backgrounds against ten level slots: SetTheme wraps by modulo, so level position 8
        // reuses default1 and position 9 reuses default2.
        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default1));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default2));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default3));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default4));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default5));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default6));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default7));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default8));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 1: the single sprite again, ten neon ball colors shared with the
    /// splatters, and black for every background.
    /// </summary>
    private void SetThemeTwo(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_2"), 1, 0, 1,
                                 2f, 9f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList = AddToList(spriteList, sprites[0], _SpawnersCount);
        var ballColorList = new List<Color>();
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_teal));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_purple));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_blue));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_red));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_fuscia));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_gold));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_dark_purple));
        ballColorList.Add(colorManager.GetColor(ValidColor.neon_orange));
        // Same list object as ballColorList, as in theme one.
        var splatterColorList = ballColorList;

        var backgroundColorList = new List<Color>();
        // Ten identical black entries, so every modulo lookup in SetTheme yields black.
        backgroundColorList = AddToList(backgroundColorList, colorManager.GetColor(ValidColor.black), _LevelsCount);
        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 2: ten separate sprites (positions 1 to 5 and 35 to 39), white for every
    /// ball, one emoji splatter color for all spawners, black backgrounds and the light obstacle
    /// color.
    /// </summary>
    private void SetThemeThree(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_3"), 2, 0, 1,
                                 2f, 21f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        // Position in this list is the spawner's slot: spawner 5 gets sprites[35], and spawner 10
        // wraps back to sprites[1].
        var spriteList = new List<Sprite>();
        spriteList.Add(sprites[1]);
        spriteList.Add(sprites[2]);
        spriteList.Add(sprites[3]);
        spriteList.Add(sprites[4]);
        spriteList.Add(sprites[5]);
        spriteList.Add(sprites[35]);
        spriteList.Add(sprites[36]);
        spriteList.Add(sprites[37]);
        spriteList.Add(sprites[38]);
        spriteList.Add(sprites[39]);

        var ballColorList = new List<Color>();
        ballColorList = AddToList(ballColorList, colorManager.GetColor(ValidColor.white), _SpawnersCount);
        var splatterColorList = new List<Color>();
        splatterColorList = AddToList(splatterColorList, colorManager.GetColor(ValidColor.emoji), _SpawnersCount);
        var backgroundColorList = new List<Color>();
        backgroundColorList = AddToList(backgroundColorList, colorManager.GetColor(ValidColor.black), _LevelsCount);

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_light);
        var theme =
            new Theme(upgrade, spriteList, ballColorList, splatterColorList, backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 3: spawner slots pair sprite and splatter by position. For example, slot 2
    /// gets sprites[11] with kiwi, and slot 4 gets sprites[10] with grapefruit.
    /// </summary>
    private void SetThemeFour(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_4"), 3, 0, 1,
                                 2f, 12f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList.Add(sprites[13]);
        spriteList.Add(sprites[12]);
        spriteList.Add(sprites[11]);
        spriteList.Add(sprites[14]);
        spriteList.Add(sprites[10]);
        spriteList.Add(sprites[9]);
        spriteList.Add(sprites[8]);
        spriteList.Add(sprites[7]);
        // sprites[6] appears twice, and the splatter list below repeats apple at the same two
        // positions, so both lists keep ten entries and slots 8 and 9 match.
        spriteList.Add(sprites[6]);
        spriteList.Add(sprites[6]);

        var ballColorList = new List<Color>();
        ballColorList = AddToList(ballColorList, colorManager.GetColor(ValidColor.white), _SpawnersCount);
        var splatterColorList = new List<Color>();
        splatterColorList.Add(colorManager.GetColor(ValidColor.orange_fruit));
        splatterColorList.Add(colorManager.GetColor(ValidColor.melon));
        splatterColorList.Add(colorManager.GetColor(ValidColor.kiwi));
        splatterColorList.Add(colorManager.GetColor(ValidColor.pomegranate));
        splatterColorList.Add(colorManager.GetColor(ValidColor.grapefruit));
        splatterColorList.Add(colorManager.GetColor(ValidColor.grape));
        splatterColorList.Add(colorManager.GetColor(ValidColor.blueberry));
        splatterColorList.Add(colorManager.GetColor(ValidColor.blackberry));
        splatterColorList.Add(colorManager.GetColor(ValidColor.apple));
        splatterColorList.Add(colorManager.GetColor(ValidColor.apple));

        // Eight sunset backgrounds, wrapped by modulo across level positions like the default set.
        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset1));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset2));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset3));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset4));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset5));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset6));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset7));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset8));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme =
            new Theme(upgrade, spriteList, ballColorList, splatterColorList, backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 4: the ball colors of theme one reused as splatters, now on sunset
    /// backgrounds with the light obstacle color.
    /// </summary>
    private void SetThemeFive(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_5"), 4, 0, 1,
                                 2f, 6f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList = AddToList(spriteList, sprites[0], _SpawnersCount);
        var ballColorList = new List<Color>();
        ballColorList.Add(colorManager.GetColor(ValidColor.orange));
        ballColorList.Add(colorManager.GetColor(ValidColor.yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.purple));
        ballColorList.Add(colorManager.GetColor(ValidColor.teal));
        ballColorList.Add(colorManager.GetColor(ValidColor.green));
        ballColorList.Add(colorManager.GetColor(ValidColor.fuscia));
        ballColorList.Add(colorManager.GetColor(ValidColor.red));
        ballColorList.Add(colorManager.GetColor(ValidColor.gray_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.light_yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.seafoam));
        var splatterColorList = new List<Color>();
        // The list created on the previous line is replaced, so splatter colors are the ball color
        // list object itself.
        splatterColorList = ballColorList;

        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset1));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset2));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset3));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset4));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset5));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset6));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset7));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset8));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_light);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 5: sprites 25 to 34 each paired by slot with planet1 to planet10 splatter
    /// colors, white balls and black backgrounds.
    /// </summary>
    private void SetThemeSix(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_6"), 5, 0, 1,
                                 2f, 15f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList.Add(sprites[25]);
        spriteList.Add(sprites[26]);
        spriteList.Add(sprites[27]);
        spriteList.Add(sprites[28]);
        spriteList.Add(sprites[29]);
        spriteList.Add(sprites[30]);
        spriteList.Add(sprites[31]);
        spriteList.Add(sprites[32]);
        spriteList.Add(sprites[33]);
        spriteList.Add(sprites[34]);

        var ballColorList = new List<Color>();
        ballColorList = AddToList(ballColorList, colorManager.GetColor(ValidColor.white), _SpawnersCount);
        var splatterColorList = new List<Color>();
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet1));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet2));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet3));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet4));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet5));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet6));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet7));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet8));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet9));
        splatterColorList.Add(colorManager.GetColor(ValidColor.planet10));

        var backgroundColorList = new List<Color>();
        backgroundColorList = AddToList(backgroundColorList, colorManager.GetColor(ValidColor.black), _LevelsCount);

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 6: sprites 40 to 49 paired by slot with the named splatter colors in order
    /// (slot 0 sprites[40] with clownFish, slot 9 sprites[49] with seal), on sunset backgrounds.
    /// </summary>
    private void SetThemeSeven(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_7"), 6, 0, 1,
                                 2f, 18f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList.Add(sprites[40]);
        spriteList.Add(sprites[41]);
        spriteList.Add(sprites[42]);
        spriteList.Add(sprites[43]);
        spriteList.Add(sprites[44]);
        spriteList.Add(sprites[45]);
        spriteList.Add(sprites[46]);
        spriteList.Add(sprites[47]);
        spriteList.Add(sprites[48]);
        spriteList.Add(sprites[49]);

        var ballColorList = new List<Color>();
        ballColorList = AddToList(ballColorList, colorManager.GetColor(ValidColor.white), _SpawnersCount);
        var splatterColorList = new List<Color>();
        splatterColorList.Add(colorManager.GetColor(ValidColor.clownFish));
        splatterColorList.Add(colorManager.GetColor(ValidColor.seashell1));
        splatterColorList.Add(colorManager.GetColor(ValidColor.otter));
        splatterColorList.Add(colorManager.GetColor(ValidColor.star));
        splatterColorList.Add(colorManager.GetColor(ValidColor.urchin));
        splatterColorList.Add(colorManager.GetColor(ValidColor.turtle));
        splatterColorList.Add(colorManager.GetColor(ValidColor.seashell2));
        splatterColorList.Add(colorManager.GetColor(ValidColor.fish2));
        splatterColorList.Add(colorManager.GetColor(ValidColor.crab));
        splatterColorList.Add(colorManager.GetColor(ValidColor.seal));

        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset1));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset2));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset3));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset4));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset5));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset6));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset7));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.sunset8));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Builds a theme laid out like theme one, with zen ball colors doubling as splatters and
    /// default backgrounds; like every builder, it registers its own upgrade and appends to themes
    /// when called.
    /// </summary>
    private void SetThemeEight(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_8"), 7, 1, 1,
                                 2f, 1f, 2f, 2f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();
        spriteList = AddToList(spriteList, sprites[0], _SpawnersCount);
        var ballColorList = new List<Color>();
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_pink));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_turquoise));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_blue));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_wine));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_dark_blue));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_dark_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_yellow));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_light_green));
        ballColorList.Add(colorManager.GetColor(ValidColor.zen_dark_pink));
        // Same list object as ballColorList, so splatters match ball colors by position.
        var splatterColorList = ballColorList;

        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default1));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default2));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default3));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default4));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default5));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default6));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default7));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.default8));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Theme at position 7: sprites 50 to 59 in a fixed non-sequential order, paired by slot with
    /// the splatter list. For example, slot 0 is sprites[59] with neon_blue and slot 7 is
    /// sprites[53] with black. Balls are white and every background is white.
    /// </summary>
    private void SetThemeSeasonal(LocalizationManager localizationManager)
    {
        var upgrade =
            new UpgradableObject(UpgradeType.theme, localizationManager.GetLocalizedValue("theme_title_1_8"), 7, 1, 1,
                                 1f, 1f, 1f, 1f, 10f);
        UpgradeManager.Instance().themeUpgrades.Add(upgrade);
        var spriteList = new List<Sprite>();

        // Slot order here must stay in step with the splatter list below, because both are read
        // with the same spawner position.
        spriteList.Add(sprites[59]);
        spriteList.Add(sprites[57]);
        spriteList.Add(sprites[50]);
        spriteList.Add(sprites[54]);
        spriteList.Add(sprites[55]);
        spriteList.Add(sprites[52]);
        spriteList.Add(sprites[51]);
        spriteList.Add(sprites[53]);
        spriteList.Add(sprites[56]);
        spriteList.Add(sprites[58]);

        var ballColorList = new List<Color>();
        ballColorList = AddToList(ballColorList, colorManager.GetColor(ValidColor.white), _SpawnersCount);
        var splatterColorList = new List<Color>();

        // Colors repeat across slots; slots 0, 6 and 8 all splatter neon_blue.
        splatterColorList.Add(colorManager.GetColor(ValidColor.neon_blue));
        splatterColorList.Add(colorManager.GetColor(ValidColor.zen_dark_green));
        splatterColorList.Add(colorManager.GetColor(ValidColor.red));
        splatterColorList.Add(colorManager.GetColor(ValidColor.zen_blue));
        splatterColorList.Add(colorManager.GetColor(ValidColor.zen_dark_green));
        splatterColorList.Add(colorManager.GetColor(ValidColor.orange));
        splatterColorList.Add(colorManager.GetColor(ValidColor.neon_blue));
        splatterColorList.Add(colorManager.GetColor(ValidColor.black));
        splatterColorList.Add(colorManager.GetColor(ValidColor.neon_blue));
        splatterColorList.Add(colorManager.GetColor(ValidColor.zen_dark_green));

        // Eight white entries, wrapped across levels like the other eight-entry lists, so every
        // level ends up white.
        var backgroundColorList = new List<Color>();
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));
        backgroundColorList.Add(colorManager.GetColor(ValidColor.white));

        var obstacleColor = colorManager.GetColor(ValidColor.obstacles_dark);
        var theme = new Theme(upgrade, spriteList, ballColorList, splatterColorList,
            backgroundColorList, obstacleColor, true);
        themes.Add(theme);
    }

    /// <summary>
    /// Appends obj to list times times and returns the same list it was given, so the assignment at
    /// each call site does not swap in a new list. A zero or negative times leaves the list
    /// unchanged. Value types such as Color are copied into each slot, while reference types such
    /// as Sprite add the same object repeatedly.
    /// </summary>
    private List<T> AddToList<T>(List<T> list, T obj, int times)
    {
        for (var i = 0; i < times; i++)
        {
            list.Add(obj);
        }

        return list;
    }

    /// <summary>
    /// The upper camera color is always the theme's first background entry. The lower color follows
    /// the active level count minus one, wrapped by the list length. For example, with 10 active
    /// levels and eight sunset colors, (10 - 1) % 8 = 1, so sunset2 is used; with a ten-entry
    /// all-black list it is black regardless.
    /// </summary>
    private void SetThemeCameras(int index)
    {
        GameManager.manager.cameraController.UpperColor = themes[index].backgroundColors[0];
        GameManager.manager.cameraController.LowerColor =
            themes[index]
                .backgroundColors[(LevelManager.Instance().GetCurrLevelsActive() - 1) % themes[index].backgroundColors.Count];
    }

    /// <summary>
    /// Colors the spawner controllers by their order in SpawnManager's list. Ball color, splatter
    /// color and sprite are each taken at that position modulo their own list length, so a twelfth
    /// controller (position 11) reads entry 1 of each ten-entry list.
    /// </summary>
    private void SetThemeSpawners(int index)
    {
        var spawnerIndex = 0;
        foreach (var ballSpawnerController in SpawnManager.Instance().ballSpawnerControllers)
        {
            ballSpawnerController.SetColors(themes[index].ballColors[spawnerIndex % themes[index].ballColors.Count],
                                            themes[index].splatterColors[spawnerIndex % themes[index].splatterColors.Count]);
            ballSpawnerController.SetSprite(themes[index].ballSprites[spawnerIndex % themes[index].ballSprites.Count]);
            spawnerIndex = spawnerIndex + 1;
        }

        // Level spawner data gets the same assignments with one running counter shared across all
        // levels, not reset per level. If level 0 holds three spawners, the first spawner of level
        // 1 takes entry 3 of each list.
        var levels = LevelManager.Instance().levels;
        var numSpawners = 0;
        for (var i = 0; i < levels.Count(); i++)
        {
            // Levels whose ballSpawners is null are skipped without advancing numSpawners.
            if (levels.Get(i).ballSpawners != null)
            {
                foreach (var ballSpawner in levels.Get(i).ballSpawners)
                {
                    ballSpawner.color = themes[index].ballColors[numSpawners % themes[index].ballColors.Count];
                    ballSpawner.sprite = themes[index].ballSprites[numSpawners % themes[index].ballSprites.Count];
                    ballSpawner.splatterColor = themes[index].splatterColors[numSpawners % themes[index].splatterColors.Count];
                    numSpawners = numSpawners + 1;
                }
            }
        }
    }

    /// <summary>
    /// Recolors balls already in play, keyed by each ball's SpawnerNumber and wrapped per list.
    /// With ten-entry lists, a ball with SpawnerNumber 13 reads entry 3 of each list.
    /// </summary>
    private void SetThemeBalls(int index)
    {
        // GetComponentsInChildren without includeInactive returns only components on active
        // GameObjects, so inactive balls keep their old look until recolored elsewhere.
        var balls = GameManager.manager.bm.ballsPanel.GetComponentsInChildren<BallController>();
        foreach (var ball in balls)
        {
            ball.SetColor(themes[index].ballColors[ball.SpawnerNumber % themes[index].ballColors.Count]);
            ball.SetSprite(themes[index].ballSprites[ball.SpawnerNumber % themes[index].ballSprites.Count]);
            ball.SplatterColor = themes[index].splatterColors[ball.SpawnerNumber % themes[index].splatterColors.Count];
        }
    }

    /// <summary>
    /// Recolors the intro screen, every active LevelController under the levels panel, and
    /// LevelManager's color list. It uses background entries by position with wraparound and the
    /// single obstacle color throughout.
    /// </summary>
    private void SetThemeBackgrounds(int index)
    {
        var i = 0;
        var tf = LevelManager.Instance().levelsPanel.gameObject.transform;
        // i is still 0 here, so the intro always gets the theme's first background color.
        GameManager.manager.introManager.SetColors(themes[index].backgroundColors[i], themes[index].obstacles);
        // Background index follows child order from GetComponentsInChildren; with eight colors,
        // the ninth controller (i = 8) gets entry 0 again.
        var levelControllers = tf.GetComponentsInChildren<LevelController>();
        foreach (var levelController in levelControllers)
        {
            levelController.SetBackgroundColor(themes[index].backgroundColors[i % themes[index].backgroundColors.Count]);
            levelController.SetObstaclesColor(themes[index].obstacles);
            i++;
        }

        // Overwrites LevelManager's existing color entries in place, wrapped the same way; the
        // count of entries stays unchanged, and an empty list is left as it is.
        for (var i2 = 0; i2 < LevelManager.Instance().colors.Count; i2++)
        {
            LevelManager.Instance().colors[i2] = themes[index].backgroundColors[i2 % themes[index].backgroundColors.Count];
        }
    }
}
