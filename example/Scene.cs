/*
 * Builds the game's whole object tree in code: every object is found or created by a
 * slash-separated path of names, given components, and wired into the fields of the managers.
 * Build runs three stages in a fixed order. Managers creates the camera, the manager objects and
 * the twenty level templates. Ui creates the canvas panels and buttons, and Prefabs creates the
 * remaining templates. Build then activates the named roots. Because Go reuses any object already
 * at a path, later calls with the same path add components or fields to the same object instead of
 * making a twin. Each level template takes its obstacle layout from the Obstacles table at index
 * world*10+stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene the engine would load: the managers with their fields, the UI under
/// the names the scripts look up, the prefabs and the button wiring. Art is blank placeholders.
/// Everything is built under inactive roots and activated at the end, so that every field is
/// filled before the first Awake.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Maps the first segment of each path to its root object. Build clears it at the start, so a
    /// second build starts new roots instead of adding to those of the previous one.
    /// </summary>
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
    /// <summary>
    /// One shared sprite is given to every SpriteRenderer made through Sprite, and it is the
    /// splatter's only sprite.
    /// </summary>
    static readonly Sprite blank = new Sprite { name = "Blank" };
    /// <summary>
    /// GetComponent and AddComponent are generic, so Go turns each Type it is given into a closed
    /// method with MakeGenericMethod before invoking it.
    /// </summary>
    static readonly MethodInfo GetComponent = typeof(GameObject).GetMethod("GetComponent");
    static readonly MethodInfo AddComponent = typeof(GameObject).GetMethod("AddComponent");

    /// <summary>Builds the scene and starts it; the loop then runs the game.</summary>
    public static GameManager Build()
    {
        roots.Clear();
        // Registers the two layer names only if they are unknown, so that the NameToLayer calls in
        // Prefabs return a real layer instead of a negative one.
        foreach (string layer in new[] { "BallLayer", "ObstacleLayer" })
        {
            if (LayerMask.NameToLayer(layer) < 0) LayerMask.names.Add(layer);
        }
        // Managers has to run first, because Ui and Prefabs read manager fields it fills, such as
        // game.uiManager, game.bm, game.tm and game.introManager.
        GameManager game = Managers();
        Ui(game);
        Prefabs(game);
        // Activates the ten roots in this order, with Managers last. The Prefabs root is not in
        // the list, so every template stays under an inactive root.
        foreach (string root in new[] { "Main Camera", "Levels", "Intro", "Balls", "Splatters", "Taps", "Blockages", "Income Texts", "Canvas", "Managers" })
            Go(root).SetActive(true);
        return game;
    }

    // The object at a path of names, made with its parents as needed; roots start inactive.
    static GameObject Go(string path, params Type[] components)
    {
        // For example, "Managers/Ball Manager" splits into the root "Managers" and one child,
        // "Ball Manager".
        string[] names = path.Split('/');
        GameObject current;
        // A root is made only once per build. It starts inactive, and since every descendant hangs
        // under it, the whole branch stays inactive until Build switches the root on.
        if (!roots.TryGetValue(names[0], out current))
        {
            current = new GameObject(names[0]);
            current.SetActive(false);
            current.AddComponent<RectTransform>();
            roots[names[0]] = current;
        }
        // Transform.Find with a plain name looks only at direct children, so each segment is
        // matched one level at a time. A missing segment is created and parented, which makes any
        // intermediate objects along the way.
        foreach (string name in names.Skip(1))
        {
            Transform child = current.transform.Find(name);
            if (child == null)
            {
                GameObject made = new GameObject(name);
                made.AddComponent<RectTransform>();
                made.transform.SetParent(current.transform);
                child = made.transform;
            }
            current = child.gameObject;
        }
        // A component is added only if the object lacks one of that type. Calling Buttons on a
        // path and then Go on it again with typeof(Image) still leaves one Image.
        foreach (Type type in components)
        {
            if (GetComponent.MakeGenericMethod(type).Invoke(current, null) == null) AddComponent.MakeGenericMethod(type).Invoke(current, null);
        }
        return current;
    }

    /// <summary>
    /// Like Go, but it returns one component, reusing the one on the object when present. The
    /// repeated Get on "Main Camera" therefore reaches the same Camera and CameraController.
    /// </summary>
    static T Get<T>(string path) where T : Component
    {
        GameObject go = Go(path);
        T found = go.GetComponent<T>();
        return found != null ? found : go.AddComponent<T>();
    }

    /// <summary>
    /// Width and height are carried by localScale, not by the sprite. Sprite("Prefabs/Ball", 0, 0,
    /// 1.5f, 1.5f) gives a scale of (1.5, 1.5, 1) at the parent's origin.
    /// </summary>
    static GameObject Sprite(string path, float x, float y, float w, float h)
    {
        GameObject go = Go(path);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(w, h, 1);
        Get<SpriteRenderer>(path).sprite = blank;
        return go;
    }

    static GameManager Managers()
    {
        Camera camera = Get<Camera>("Main Camera");
        // Camera.main looks up the camera tagged MainCamera, and Show in the command code reads
        // its position through that lookup.
        camera.tag = "MainCamera";
        camera.orthographicSize = 64f / 3f;
        camera.transform.position = new Vector3(0, 0, -10);
        // The CameraController is given the ScrollController that sits on the same camera object.
        Get<CameraController>("Main Camera").scroll = Get<ScrollController>("Main Camera");

        // Each manager lives on its own child of "Managers", and GameManager holds a reference to
        // each one. Later stages reach the same objects through the same paths.
        GameManager game = Get<GameManager>("Managers/Game Manager");
        game.cameraController = Get<CameraController>("Main Camera");
        game.levelManager = Get<LevelManager>("Managers/Level Manager");
        game.tm = Get<TapManager>("Managers/Tap Manager");
        game.bm = Get<BallManager>("Managers/Ball Manager");
        game.uiManager = Get<UIManager>("Managers/UI Manager");
        game.currency = Get<CurrencyManager>("Managers/Currency Manager");
        game.upgradeManager = Get<UpgradeManager>("Managers/Upgrade Manager");
        game.adsManager = Get<AdsManager>("Managers/Ads Manager");
        game.prestigeManager = Get<PrestigeManager>("Managers/Prestige Manager");
        game.introManager = Get<IntroManager>("Managers/Intro Manager");
        game.tutorialManager = Get<TutorialManager>("Managers/Tutorial Manager");
        game.rewardGemsPanelManager = Get<RewardGemsPanelManager>("Managers/Reward Gems Panel Manager");
        game.worldManager = Get<WorldManager>("Managers/World Manager");
        game.localizationManager = Get<LocalizationManager>("Managers/Localization Manager");
        game.consentMenuManager = Get<ConsentMenuManager>("Managers/Consent Menu Manager");
        game.userInput = Get<UserInput>("Managers/User Input");
        game.audioManager = Get<AudioManager>("Managers/Audio Manager");
        // This creates the Canvas root and its overlay panel early. Ui later adds to the same
        // objects rather than making new ones.
        game.loadingText = Get<Text>("Canvas/Panel Overlay/Text Loading");

        // These five managers are named by their type name with no spaces, for example
        // "Managers/BlockageManager". The Get calls for BlockageManager, PowerupManager and
        // IndicatorsManager further down rely on that exact spelling to find them.
        foreach (Type type in new[] { typeof(PowerupManager), typeof(LevelUpgradeManager), typeof(AnalyticsManager), typeof(BlockageManager), typeof(IndicatorsManager) })
            Go("Managers/" + type.Name, type);
        game.currency.collectionManager = Get<CollectionManager>("Managers/Collection Manager");
        game.adsManager.almanger = Get<ALManager>("Managers/Ads Manager/AppLovin");
        game.adsManager.mopub = Get<MoPubMediation>("Managers/Ads Manager/MoPub");
        // Every public AudioSource field of AudioManager gets its own child object, named with the
        // field's name, that holds the source assigned to it.
        foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(game.audioManager, Get<AudioSource>("Managers/Audio Manager/" + field.Name));

        World0Levels world0 = Get<World0Levels>("Managers/World 0 Levels");
        World1Levels world1 = Get<World1Levels>("Managers/World 1 Levels");
        // The order of this list is world 0, then world 1. Each world gets ten templates, and
        // Level(w, i) picks Obstacles[w*10 + i], so the indices run from 0 to 19 across the two
        // worlds.
        game.worldManager.levels = new List<Levels> { world0, world1 };
        world0.level_prefabs = Enumerable.Range(0, 10).Select(i => Level(0, i)).ToList();
        world1.level_prefabs = Enumerable.Range(0, 10).Select(i => Level(1, i)).ToList();

        game.levelManager.levelsPanel = Go("Levels");
        // There are ten colours: red falls by 0.08 and green by 0.05 per step, while blue stays at
        // 0.8. For example, i = 5 gives (0.6, 0.65, 0.8, 1), and i = 9 gives (0.28, 0.45, 0.8, 1).
        game.levelManager.colors = Enumerable.Range(0, 10).Select(i => new Color(1f - i * 0.08f, 0.9f - i * 0.05f, 0.8f, 1f)).ToList();
        ThemeManager themes = Get<ThemeManager>("Managers/Theme Manager");
        // The theme list starts empty, with sixty sprites named "Sprite 0" to "Sprite 59".
        themes.themes = new List<Theme>();
        themes.sprites = Enumerable.Range(0, 60).Select(i => new Sprite { name = "Sprite " + i }).ToList();
        // The spawner list starts empty; the spawner template is assigned later, in Prefabs.
        Get<SpawnManager>("Managers/Spawn Manager").ballSpawnerControllers = new List<BallSpawnerController>();
        game.bm.ballsPanel = Go("Balls");
        game.bm.splatterPanel = Go("Splatters");
        game.tm.taps = Go("Taps");
        game.introManager.levelIntroTransform = Go("Intro").transform;
        game.blockageManager = Get<BlockageManager>("Managers/BlockageManager");
        game.blockageManager.blockagePanel = Go("Blockages");
        return game;
    }

    static void Ui(GameManager game)
    {
        UIManager ui = game.uiManager;
        // The canvas is sized to the screen dimensions read at build time.
        Get<RectTransform>("Canvas").sizeDelta = new Vector2(Screen.width, Screen.height);
        ui.panelUI = Go("Canvas/Panel UI", typeof(CanvasGroup));
        ui.panelOverlay = Go("Canvas/Panel Overlay", typeof(CanvasGroup));
        Go("Canvas/Panel Overlay/Image Background", typeof(Image));
        ui.bottomPanel = Go("Canvas/Panel UI/Panel Bottom");
        foreach (string side in new[] { "Left", "Center", "Right" }) Go("Canvas/Panel UI/Panel Bottom/Spacer Panel/Panel " + side);
        ui.currencyPanel = Go("Canvas/Panel UI/Panel Currency");
        // This makes four texts, for example ".../Text Panel Gems/Text Gems". The "Text Panel
        // Gems" parent is reused later as the income panel for prestige and reward gems.
        foreach (string stat in new[] { "Currency", "Currency Rate", "Prestige Value", "Gems" })
            Go("Canvas/Panel UI/Panel Currency/Panel Center/Text Panel " + stat + "/Text " + stat, typeof(Text));
        ui.speedImage = Go("Canvas/Panel UI/Speed Image", typeof(Image));
        Go("Canvas/Panel UI/Speed Image/Image Foreground Fill", typeof(Image));
        ui.incomeTexts = Go("Income Texts");
        ui.spriteManager = Get<SpriteManager>("Managers/Sprite Manager");
        ui.spriteManager.coin = new Sprite { name = "Coin" };
        ui.spriteManager.purple_gem = new Sprite { name = "Purple Gem" };
        ui.spriteManager.orange_gem = new Sprite { name = "Orange Gem" };
        ui.resizer = Get<Resizer>("Managers/Resizer");
        ui.resizer.canvas = Go("Canvas");
        // The header and footer objects are created here and given to the resizer together.
        ui.resizer.myUI = new UserInterface { header = Go("Canvas/Panel UI/Header"), footer = Go("Canvas/Panel UI/Footer") };

        // Main menu: the menu button, four tabs and their panels.
        MenusManager menus = ui.menus = Get<MenusManager>("Managers/Menus Manager");
        MenuManager menu = menus.mainMenu = Get<MenuManager>("Managers/Menu Manager");
        // The chained assignment gives the same button object to both the menu and the UI manager.
        menu.menuButton = ui.menuButton = Go("Canvas/Panel UI/Button Menu", typeof(Image), typeof(Button));
        Go("Canvas/Panel UI/Button Menu/Image Upgrade Available", typeof(Image));
        Go("Canvas/Panel UI/Button Menu/Image Foreground", typeof(Image));
        string main = "Canvas/Panel Main Menu";
        menu.mainMenuPanel = Go(main, typeof(Image));
        Buttons(main + "/Button Background", main + "/Panel Menu Container/Button Close");
        // Tabs Zero to Three each get an Image, a Button, a Text and an upgrade badge. Button Four
        // below gets only a Button and a Text.
        foreach (string tab in new[] { "Zero", "One", "Two", "Three" })
        {
            string path = main + "/Panel Menu Container/Panel Buttons/Button " + tab;
            Go(path, typeof(Image), typeof(Button));
            Go(path + "/Text", typeof(Text));
            Go(path + "/Image Upgrade Available", typeof(Image));
        }
        Go(main + "/Panel Menu Container/Panel Buttons/Button Four", typeof(Button));
        Go(main + "/Panel Menu Container/Panel Buttons/Button Four/Text", typeof(Text));
        string[] tabs = { "Spawners", "Levels", "Misc", "Themes" };
        // The array order follows tabs, so panels[0] is Spawners and panels[3] is Themes. Each
        // panel is 900 by 1200.
        menu.panels = tabs.Select(t => Get<RectTransform>(main + "/Panel Menu Container/Panel " + t)).ToArray();
        foreach (RectTransform panel in menu.panels) panel.sizeDelta = new Vector2(900, 1200);
        // The generic row template is shared by the Levels, Misc and Themes panels and by the gems
        // ads panel. The spawner panel gets a separate row with two cost buttons.
        GameObject row = Row("Prefabs/Row", false);
        menu.spawnerValuePanelManager = Panel<SpawnerValuePanelManager>(main + "/Panel Menu Container/Panel Spawners", Row("Prefabs/Spawner Row", true));
        menu.levelPanelManager = Panel<LevelPanelManager>(main + "/Panel Menu Container/Panel Levels", row);
        menu.miscUpgradePanelManager = Panel<MiscUpgradePanelManager>(main + "/Panel Menu Container/Panel Misc", row);
        menu.themePanelManager = Panel<ThemePanelManager>(main + "/Panel Menu Container/Panel Themes", row);

        // Gems and power-ups.
        GemsMenuManager gems = menus.gemsMenuManager = Get<GemsMenuManager>("Managers/Gems Menu Manager");
        // The same object serves as the gems reward button and the UI's power-up button.
        gems.rewardButton = ui.powerupButton = Go("Canvas/Panel UI/Button Powerups", typeof(Image), typeof(Button));
        gems.earningsPanelGameObject = Go("Canvas/Panel Gems", typeof(Image));
        Buttons("Canvas/Panel Gems/Panel View/Button Close", "Canvas/Panel Gems/Button Background");
        gems.text_gems = Get<Text>("Canvas/Panel Gems/Panel View/Text Gems");
        // Passing the Gems view path puts this panel's Viewport and Content under "Canvas/Panel
        // Gems/Panel View".
        gems.adsPanelManager = Panel<AdsPanelManager>("Canvas/Panel Gems/Panel View", row);
        menus.powerUpManager = Get<PowerupManager>("Managers/PowerupManager");

        // Away earnings.
        AwayEarningsManager away = menus.awayEarnings = Get<AwayEarningsManager>("Managers/Away Earnings Manager");
        away.panelEarnings = Go("Canvas/Panel Away Earnings", typeof(Image));
        // Both collect buttons get a label child named Text.
        foreach (string button in new[] { "Button Collect", "Button Collectx2" })
        {
            Buttons("Canvas/Panel Away Earnings/Panel View/Panel Buttons/" + button);
            Go("Canvas/Panel Away Earnings/Panel View/Panel Buttons/" + button + "/Text", typeof(Text));
        }
        foreach (string text in new[] { "Text Title", "Text Sub", "Text Currency" }) Go("Canvas/Panel Away Earnings/Panel View/" + text, typeof(Text));

        // Money ball.
        MoneyBallPanelManager moneyBall = menus.moneyBallPanelManager = Get<MoneyBallPanelManager>("Managers/Money Ball Panel Manager");
        string money = "Canvas/Panel Money Ball";
        moneyBall.menuPanel = Go(money, typeof(Image));
        Go(money + "/Panel View/Panel Content/Text Sub 2", typeof(Text));
        Buttons(money + "/Button Background", money + "/Panel View/Panel Content/Panel Buttons/Button Collect");
        // Buttons returns the object of its last path, so each single-path call like this one
        // hands back the button just made.
        moneyBall.closeButton = Buttons(money + "/Panel View/Button Close");
        moneyBall.watchButton = Buttons(money + "/Panel View/Panel Content/Panel Buttons/Button Watch");
        Go(money + "/Panel View/Panel Content/Panel Buttons/Button Watch/Text", typeof(Text));

        // Rate prompt.
        RateMenuManager rate = menus.rateMenuManager = Get<RateMenuManager>("Managers/Rate Menu Manager");
        rate.menuPanel = Go("Canvas/Panel Rate", typeof(Image));
        rate.closeButton = Buttons("Canvas/Panel Rate/Panel View/Button Close");
        // These three paths get Image and Button, but none of them is stored in a field.
        Buttons("Canvas/Panel Rate/Button Background", "Canvas/Panel Rate/Panel View/Panel Content/Buttons/Panel Button No/Button No",
            "Canvas/Panel Rate/Panel View/Panel Content/Buttons/Panel Button Yes/Button Yes");

        // Worlds: the menu button opens the panel, which nothing in the code binds.
        WorldPanelManager worlds = menus.worldPanelManager = Get<WorldPanelManager>("Managers/World Panel Manager");
        worlds.menuPanel = Go("Canvas/Panel Worlds", typeof(Image));
        worlds.closeButton = Buttons("Canvas/Panel Worlds/Panel View/Button Close");
        Buttons("Canvas/Panel Worlds/Panel View/Panel Content/Worlds/World 0", "Canvas/Panel Worlds/Panel View/Panel Content/Worlds/World 1");
        worlds.menuButton = Buttons("Canvas/Panel UI/Button Worlds");
        worlds.menuButton.GetComponent<Button>().onClick.AddListener(() => worlds.ShowMenuPanel(true));

        // Prestige: the menu button opens the panel until the code rebinds it.
        PrestigeManager prestige = menus.prestigeManager = game.prestigeManager;
        string p = "Canvas/Panel Prestige";
        prestige.panelPrestige = Go(p, typeof(Image));
        prestige.panelPrestigeConfirmation = Go("Canvas/Panel Prestige Confirmation", typeof(Image));
        Buttons(p + "/Panel View/Button Close", p + "/Button Background", "Canvas/Panel Prestige Confirmation/Panel View/Panel Buttons/Button Cancel",
            "Canvas/Panel Prestige Confirmation/Panel View/Panel Buttons/Button Collect");
        // This is the Collect button inside the prestige panel. The Button Collect under the
        // confirmation panel is a separate object, created in the call above.
        prestige.button = Buttons(p + "/Panel View/Panel Buttons/Button Collect").GetComponent<Button>();
        ui.prestigeButton = prestige.button.gameObject;
        prestige.textPointsCurr = Get<Text>(p + "/Panel View/Text Points Current");
        prestige.textPointsNew = Get<Text>(p + "/Panel View/Text Points New");
        prestige.textMultiplierCurr = Get<Text>(p + "/Panel View/Text Multiplier Current");
        prestige.textMultiplierNew = Get<Text>(p + "/Panel View/Text Multiplier New");
        prestige.textCurrencyLifetime = Get<Text>(p + "/Panel View/Text Currency Lifetime");
        prestige.menuButton = Buttons("Canvas/Panel UI/Button Prestige").GetComponent<Button>();
        ui.prestigeMenuButton = prestige.menuButton.gameObject;
        prestige.menuButton.onClick.AddListener(() => prestige.ShowPanel(true));
        prestige.incomePanel = Go("Canvas/Panel UI/Panel Currency/Panel Center/Text Panel Gems");

        RewardGemsPanelManager reward = game.rewardGemsPanelManager;
        reward.panel = Go("Canvas/Panel Reward Gems", typeof(Image));
        reward.textSub2 = Get<Text>("Canvas/Panel Reward Gems/Panel View/Text Sub 2");
        reward.collect = Buttons("Canvas/Panel Reward Gems/Panel View/Button Collect").GetComponent<Button>();
        reward.incomePanel = prestige.incomePanel;

        // Consent, in two panels.
        game.consentMenuManager.panel = Go("Canvas/Panel Consent");
        foreach (string panel in new[] { "Panel First", "Panel Second" })
        {
            // The same layout is built twice, once under Panel First and once under Panel Second,
            // and the paths differ only in that segment.
            string at = "Canvas/Panel Consent/Panel Foreground/" + panel + "/";
            foreach (string text in new[] { "Text Title", "Text Body", "Toggle Left Body", "Toggle Right Body" }) Go(at + text, typeof(Text));
            foreach (string button in new[] { "Button Left", "Button Right" })
            {
                Buttons(at + button);
                Go(at + button + "/Text", typeof(Text));
            }
            foreach (string toggle in new[] { "Toggle Left", "Toggle Right" })
            {
                // A new Toggle starts on, as in the engine's UI.
                Go(at + toggle, typeof(Toggle)).GetComponent<Toggle>().isOn = true;
                Go(at + toggle + "/Label", typeof(Text));
            }
        }

        TutorialManager tutorial = game.tutorialManager;
        tutorial.tutorialPanel = Go("Canvas/Panel Tutorial");
        tutorial.hand = Get<Image>("Canvas/Panel Tutorial/Hand");
        tutorial.highlight = Get<Image>("Canvas/Panel Tutorial/Highlight");

        // The arrows are created under Panel UI and then switched off, so they start hidden even
        // after the canvas is activated.
        IndicatorsManager indicators = Get<IndicatorsManager>("Managers/IndicatorsManager");
        indicators.upArrow = Go("Canvas/Panel UI/Arrow Up", typeof(Image));
        indicators.downArrow = Go("Canvas/Panel UI/Arrow Down", typeof(Image));
        indicators.upArrow.SetActive(false);
        indicators.downArrow.SetActive(false);

        // These eleven panels are switched off before Build activates Canvas, so only Panel UI and
        // Panel Overlay show at the start.
        foreach (string hidden in new[] { "Panel Main Menu", "Panel Gems", "Panel Away Earnings", "Panel Money Ball", "Panel Rate", "Panel Worlds",
            "Panel Prestige", "Panel Prestige Confirmation", "Panel Reward Gems", "Panel Consent", "Panel Tutorial" })
            Go("Canvas/" + hidden).SetActive(false);
    }

    static GameObject Buttons(params string[] paths)
    {
        // Every path gets an Image and a Button. Only the object for the last path is returned, or
        // null if no path is given.
        GameObject last = null;
        foreach (string path in paths) last = Go(path, typeof(Image), typeof(Button));
        return last;
    }

    // An upgrade panel: its manager, the row template, and the viewport shown while it is open.
    static T Panel<T>(string path, GameObject row) where T : UpgradeMenuPanelManager
    {
        // The manager sits at "Managers/" plus the type name; for example,
        // Panel<LevelPanelManager> uses "Managers/LevelPanelManager".
        T manager = Get<T>("Managers/" + typeof(T).Name);
        manager.buttonPanelPrefab = row;
        manager.viewportPanel = Go(path + "/Viewport");
        manager.contentPanel = Go(path + "/Viewport/Content");
        return manager;
    }

    // An upgrade row: the generic one, or the spawner's with a value and an interval button.
    static GameObject Row(string path, bool spawner)
    {
        // Every row is 900 by 200 under "Prefabs", so the row templates stay inactive.
        Get<RectTransform>(path).sizeDelta = new Vector2(900, 200);
        string c = path + "/Button Container/";
        Go(c + "Image Fill", typeof(Image));
        Go(c + "Panel Image/Image Feature", typeof(Image));
        Go(c + "Panel Image/Text Feature", typeof(Text));
        // A spawner row has two current-value texts, while a generic row has one text plus the two
        // bonus texts added below.
        string[] stats = spawner ? new[] { "Text Title", "Text Rank", "Text Curr Value 1", "Text Curr Value 2" } : new[] { "Text Title", "Text Rank", "Text Curr Value" };
        foreach (string stat in stats) Go(c + "Panel Stats/" + stat, typeof(Text));
        if (!spawner)
        {
            Go(c + "Panel Additional Stats/Text Bonus", typeof(Text));
            Go(c + "Panel Additional Stats/Text Bonus Subtitle", typeof(Text));
        }
        // A spawner row gets two cost buttons, each with its own Text Bonus, and a generic row
        // gets one. Each cost button also carries a cost text, a cost image and a currency image.
        foreach (string cost in spawner ? new[] { "Panel Cost 1", "Panel Cost 2" } : new[] { "Panel Cost" })
        {
            Buttons(c + cost);
            Go(c + cost + "/Text Cost", typeof(Text));
            Go(c + cost + "/Image Cost", typeof(Image));
            Go(c + cost + "/Image Currency", typeof(Image));
            if (spawner) Go(c + cost + "/Text Bonus", typeof(Text));
        }
        return Go(path);
    }

    static void Prefabs(GameManager game)
    {
        GameObject ball = Sprite("Prefabs/Ball", 0, 0, 1.5f, 1.5f);
        // The ball template gets its physics body, circle collider and controller on the sprite
        // object made above.
        Go("Prefabs/Ball", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BallController));
        ball.tag = "Ball";
        // This works because Build registered BallLayer before any stage ran.
        ball.layer = LayerMask.NameToLayer("BallLayer");
        // The star child is made with the ball but starts hidden.
        Sprite("Prefabs/Ball/MoneyBallStar", 0, 0, 1, 1).SetActive(false);
        game.bm.ballPrefab = ball;

        Sprite("Prefabs/Splatter", 0, 0, 2, 2);
        game.bm.splatterPrefab = Get<Splatter>("Prefabs/Splatter");
        // The splatter's sprite list holds only the shared blank sprite.
        game.bm.splatterPrefab.sprites = new List<Sprite> { blank };

        Sprite("Prefabs/Spawner", 0, 0, 2, 2);
        Get<BallSpawnerController>("Prefabs/Spawner");
        // The countdown Image sits on a Countdown child of the spawner, while the timer is on the
        // spawner itself.
        Get<BallSpawnerTimer>("Prefabs/Spawner").countdownCircle = Get<Image>("Prefabs/Spawner/Countdown");
        Go("Prefabs/Spawner/Ball Spawner Canvas/Poweredup", typeof(Image));
        Get<SpawnManager>("Managers/Spawn Manager").ballSpawnerPrefab = Go("Prefabs/Spawner");

        game.tm.tapPrefab = Go("Prefabs/Tap", typeof(TapController));
        game.uiManager.incomeText = Go("Prefabs/Income Text", typeof(Text));
        // Prestige and reward gems share one gem template.
        game.prestigeManager.gemPrefab = game.rewardGemsPanelManager.gemPrefab = Go("Prefabs/Gem", typeof(Image));

        GameObject blockage = Sprite("Prefabs/Blockage", 0, 0, 1, 1);
        Go("Prefabs/Blockage", typeof(CircleCollider2D), typeof(BlockageController));
        blockage.tag = "Blockage";
        blockage.layer = LayerMask.NameToLayer("ObstacleLayer");
        // This Get finds the BlockageManager object created in Managers through its type-named
        // path.
        Get<BlockageManager>("Managers/BlockageManager").blockagePrefab = blockage;

        // The intro stage: its title letters catch the intro balls.
        string intro = "Prefabs/Intro Level";
        IntroLevelController introLevel = Get<IntroLevelController>(intro);
        introLevel.background = Sprite(intro + "/Background", 0, 0, 24, 40);
        introLevel.triangles = Go(intro + "/Triangles");
        Sprite(intro + "/Triangles/Triangle", 0, -15, 4, 4);
        introLevel.levelCounter = Get<Text>(intro + "/Title");
        introLevel.obstacles = Go(intro + "/Obstacles");
        // Ten trigger boxes with x = -9 + 2i run from -9 to 9 at y = 3. Each box is 2 wide, so
        // neighbours meet edge to edge: the box at -9 spans -10 to -8. All ten start disabled.
        for (int i = 0; i < 10; i++)
        {
            GameObject letter = Go(intro + "/Intro Text Trigger/Letter " + i);
            letter.transform.localPosition = new Vector3(-9 + 2 * i, 3, 0);
            letter.tag = "IntroText";
            BoxCollider2D box = letter.AddComponent<BoxCollider2D>();
            box.size = new Vector2(2, 1);
            box.isTrigger = true;
            box.enabled = false;
        }
        game.introManager.level_intro_prefab = Go(intro);
    }

    // One stage of a world: background (child 0), obstacles, spawner parent, triangles, clouds,
    // counter, unlock canvas wired to UnlockLevel, and the EndOfLevel trigger that pays.
    static GameObject Level(int world, int index)
    {
        // For example, world 1 and index 3 give "Prefabs/World 1/Level 3", which takes its
        // obstacles from Obstacles[13], the trap doors.
        string at = "Prefabs/World " + world + "/Level " + index;
        LevelController level = Get<LevelController>(at);
        level.background = Sprite(at + "/Background", 0, 0, 24, 80);
        level.obstacles = Go(at + "/Obstacles");
        Go(at + "/BallSpawners");
        level.triangles = Go(at + "/Triangles");
        // The two triangles sit mirrored at x = -11 and x = 11, 36 below the level's origin.
        Sprite(at + "/Triangles/Triangle Left", -11, -36, 2, 4);
        Sprite(at + "/Triangles/Triangle Right", 11, -36, 2, 4);
        // The four clouds sit at x = -9, -3, 3 and 9 along y = 30.
        level.clouds = Enumerable.Range(0, 4).Select(i => Sprite(at + "/Clouds/Cloud " + i, -9 + 6 * i, 30, 4, 2)).ToList();
        level.levelCounter = Get<Text>(at + "/Level Counter");
        level.activeCanvas = Get<Canvas>(at + "/Unlock Canvas");
        // The unlock button calls UnlockLevel on this level's own controller.
        Buttons(at + "/Unlock Canvas/Panel/Button Unlock").GetComponent<Button>().onClick.AddListener(level.UnlockLevel);
        // The end trigger is 24 wide, the same width as the background, and is placed 30 below the
        // level's origin.
        GameObject end = Go(at + "/End Of Level");
        end.tag = "EndOfLevel";
        end.transform.localPosition = new Vector3(0, -30, 0);
        BoxCollider2D trigger = end.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(24, 2);
        trigger.isTrigger = true;
        // Each obstacle entry receives the path with a trailing slash, so its names become
        // children of Obstacles.
        Obstacles[world * 10 + index](at + "/Obstacles/");
        return Go(at);
    }

    /// <summary>
    /// A sprite with a box collider, shaped by the sprite's scale.
    /// </summary>
    static GameObject Block(string path, float x, float y, float w, float h)
    {
        GameObject go = Sprite(path, x, y, w, h);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>
    /// A 3 by 1 block driven by an ObstacleController of the given type and speed. Callers set any
    /// extra fields, such as direction or centerOrbit, on the controller it returns.
    /// </summary>
    static ObstacleController Mover(string path, ObstacleController.ObstacleType type, float x, float y, float speed)
    {
        Block(path, x, y, 3, 1);
        ObstacleController mover = Get<ObstacleController>(path);
        mover.type = type;
        mover.speed = speed;
        return mover;
    }

    /// <summary>
    /// A 4 by 1 block with a hinge whose motor has the given speed and torque. A speed of 0, as on
    /// the trap doors and the switch doors, gives a motor that holds the hinge still.
    /// </summary>
    static HingeJoint2D Hinge(string path, float x, float y, float speed, float torque)
    {
        Block(path, x, y, 4, 1);
        HingeJoint2D hinge = Get<HingeJoint2D>(path);
        hinge.motor = new JointMotor2D { motorSpeed = speed, maxMotorTorque = torque };
        return hinge;
    }

    static void Row(string path, int count, float y, float w, float h)
    {
        // For count 5, x = -8 + 16i/4 gives -8, -4, 0, 4 and 8, and the blocks are named "Peg 0"
        // to "Peg 4". Math.Max keeps count 1 from dividing by zero, which places a single block at
        // -8.
        for (int i = 0; i < count; i++) Block(path + " " + i, -8 + 16f * i / Math.Max(1, count - 1), y, w, h);
    }

    // What each stage's upgrade works on (LevelUpgradeManager, key world*10 + stage).
    static readonly Action<string>[] Obstacles =
    {
        o => Row(o + "Peg", 5, 0, 1, 1),
        o => { Block(o + "Block Left", -4, 0, 3, 2); Block(o + "Block Right", 4, 0, 3, 2); },
        o => { Block(o + "Ramp Left", -5, 5, 6, 1); Block(o + "Ramp Right", 5, -5, 6, 1); },
        o => { Block(o + "Bar Left", -3, 0, 4, 1); Block(o + "Bar Right", 3, -10, 4, 1); },
        o => Mover(o + "Slider", ObstacleController.ObstacleType.sideToSide, 0, 0, 5),
        o => Mover(o + "Spinner", ObstacleController.ObstacleType.rotate, 0, 0, 30),
        o => Mover(o + "Orbiter", ObstacleController.ObstacleType.orbit, 0, 0, 45).centerOrbit = new Vector3(2, 0, 0),
        o => Row(o + "Triangle", 4, 0, 2, 2),
        o => Mover(o + "Face", ObstacleController.ObstacleType.slam, 0, 0, 5),
        o => { Row(o + "Peg", 3, 5, 1, 1); Block(o + "Bar", 0, -5, 6, 1); },
        o => { Hinge(o + "Grinder Star", -4, 0, 100, 1000); Hinge(o + "Grinder", 4, 0, 100, 1000); },
        o =>
        {
            // The conveyor is a 16 by 2 trigger rather than a solid block, and its controller
            // moves things at speed 5.
            Block(o + "Conveyor", 0, 0, 16, 2).GetComponent<BoxCollider2D>().isTrigger = true;
            Get<ConveyorBeltController>(o + "Conveyor").speed = 5;
        },
        o => Hinge(o + "Water Wheel", 0, 0, 60, 1000),
        o => { Hinge(o + "Trap Door Left", -3, 0, 0, 1000); Hinge(o + "Trap Door Right", 3, 0, 0, 1000); },
        o =>
        {
            // The boulder starts at y 20 above the switch at y -10, both at x -6. The switch holds
            // the two doors at y -20.
            string weights = o + "Weight Switch/";
            // The tag is set on the object Sprite returns, and Go then adds the body, collider and
            // controller to that same object.
            Sprite(weights + "Boulder", -6, 20, 2, 2).tag = "Boulder";
            Go(weights + "Boulder", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BoulderController));
            Block(weights + "Switch", -6, -10, 4, 1).tag = "Switch";
            SwitchController doors = Get<SwitchController>(weights + "Switch");
            // The doors use a very high torque with a zero-speed motor, which makes them the
            // stiffest hinges in the table.
            doors.leftDoor = Hinge(weights + "Door Left", 2, -20, 0, 100000);
            doors.rightDoor = Hinge(weights + "Door Right", 7, -20, 0, 100000);
        },
        o =>
        {
            foreach (string side in new[] { "Left", "Right" })
            {
                // The launchers sit at x -6 and 6, each facing the other side: the left one points
                // right and the right one points left.
                ObstacleController launcher = Mover(o + "Launcher " + side, ObstacleController.ObstacleType.launcher, side == "Left" ? -6 : 6, 0, 0);
                launcher.direction = side == "Left" ? ObstacleController.Direction.right : ObstacleController.Direction.left;
                // Get adds a Rigidbody2D if the launcher lacks one, then makes it kinematic.
                Get<Rigidbody2D>(o + "Launcher " + side).bodyType = RigidbodyType2D.Kinematic;
            }
        },
        o =>
        {
            // The pie is a motorised hinge that also carries a ClosedWheelController.
            Hinge(o + "Pie", 0, 0, 40, 1000).gameObject.AddComponent<ClosedWheelController>();
            // Nine small sprites sit on a circle of radius 0.4 in the pie's local space at angles
            // of i·0.7 radians. For example, i = 1 gives about (0.31, 0.26).
            for (int i = 0; i < 9; i++)
                Sprite(o + "Pie/Pie Triangle " + i, (float)Math.Cos(i * 0.7) * 0.4f, (float)Math.Sin(i * 0.7) * 0.4f, 0.2f, 0.2f);
        },
        o =>
        {
            // The three popcorn movers sit at x -6, 0 and 6, between side walls at x -11 and 11
            // that are 20 tall.
            for (int i = 0; i < 3; i++) Mover(o + "Popcorn Triangle " + i, ObstacleController.ObstacleType.popcorn, -6 + 6 * i, 0, 0);
            Block(o + "Side Left", -11, 0, 1, 20);
            Block(o + "Side Right", 11, 0, 1, 20);
        },
        o => { Hinge(o + "Funnel Left", -5, 0, 30, 1000); Hinge(o + "Funnel Right", 5, 0, -30, 1000); },
        o => { Row(o + "Bouncy Triangle", 3, 0, 2, 2); Block(o + "Edge Left", -10, -10, 1, 6); Block(o + "Edge Right", 10, -10, 1, 6); },
    };
}
