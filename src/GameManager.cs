/*
 * Acts as the scene-wide hub: a static manager reference plus fields that hold every other
 * manager, so other code reaches them through GameManager.manager. Awake claims the singleton and
 * loads the player. Start fixes the app version and reload period, then runs DelayedStart, which
 * waits briefly for player data, starts consent handling, starts the third-party SDKs, sets up
 * audio and settings, and finally calls LoadGame. LoadGame sets the run flags and calls
 * SetupManagers, which initialises the managers in a fixed order. It then starts or skips the
 * intro, readies tutorial and input, and refreshes the camera a little later. Pause and resume
 * only act once the start flag is set, and they save, or reload the game when the version changed
 * or the app was away too long.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager manager = null;
    public CameraController cameraController;
    public LevelManager levelManager;
    FBManager myFB = null;
    AFManager myAF = null;
    public TapManager tm;
    public BallManager bm;
    public BlockageManager blockageManager;
    public UIManager uiManager;
    public MenuManager menuManager;
    public Player player;
    public CurrencyManager currency;
    public CurrencyConverter currencyConverter;
    public UpgradeManager upgradeManager;
    public ThemeManager themeManager;
    public AdsManager adsManager;
    public PrestigeManager prestigeManager;
    public GemsManager gemsManager;
    public IntroManager introManager;
    public TutorialManager tutorialManager;
    public RewardGemsPanelManager rewardGemsPanelManager;
    public WorldManager worldManager;
    public LocalizationManager localizationManager;
    public ConsentMenuManager consentMenuManager;
    public UserInput userInput;
    public SettingsManager settingsManager;
    public AudioManager audioManager;
    public Text loadingText;
    private Notifications notify;
    
    private string appVersion;
    [Header("Reload Info")]
    private float reloadAfterXMinutes;

    [Header("Script Variables")]
    public bool reset;

    public bool adminSkipIntro;
    public bool start;

    bool gameActive;
    bool continued;
    bool paused;

    public bool Continued {
        get {
            return continued;
        }
        set {
            continued = value;
        }
    }

    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            paused = value;
        }
    }
    public void SetGameActive(bool active) {
        gameActive = active;
    }

    public bool IsGameActive() {
        return gameActive;
    }

    public void StartGame()
    {
    }

    public void ReloadGame(bool intro)
    {
        ResetGame();
        LoadGame(intro);
        
    }

    /// <summary>
    /// A rank is raised only when the level index is below the last index of the saved list and at
    /// most one past MaxActiveLevel. With 10 entries and MaxActiveLevel 3, index 4 qualifies but
    /// index 5 and index 9 do not.
    /// </summary>
    public bool IncreaseLevelRank(int level) {
        if(player.data.Levels.Count - 1 > level) {
            if (level <= levelManager.MaxActiveLevel + 1) {
                player.data.Levels[level]++;
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }

    public int GetLevelRank(int level) {
        // The bound matches IncreaseLevelRank, so any index it refuses to raise reads back as rank
        // 0.
        if(player.data.Levels.Count - 1 > level) {
            return player.data.Levels[level];
        } else {
            return 0;
        }
    }

    public double GetRevenueMultiplier() {
        // Prestige adds on top of a base of 1. A currency multiplier of 2 with a prestige
        // multiplier of 0.5 gives 2 × 1.5 = 3.
        return currency.GetRevenueMultiplier() * (prestigeManager.GetPrestigeMultiplier() + 1);
    }

    public void AddCurrency(double increase, Vector3 position)
    {
        currency.Add(increase, false); // Adds to the wallet, but not the player.
        uiManager.ShowAwardCurrency(increase, position);
    }

    public int GetNumLevels() {
        return player.data.Levels.Count;
    }

    public int GetNumSpawners() {
        return player.data.BallSpawners.Count;
    }

    public void RewardedAdWatched(RewardType rewardType) 
    {
        Debug.Log("[GM] RewardedAdWatched: " + rewardType);
        // The fixed 100 is used both for the gems panel and for the default case. The speed
        // rewards do nothing in this method, but every case still falls through to the UI text
        // refresh.
        int reward = 100;
        switch (rewardType)
        {
            case RewardType.bonusBall:
                MoneyBallPanelManager.Instance().RewardUser(true);
                break;
            case RewardType.gems:
                rewardGemsPanelManager.SetActive(reward);
                break;
            case RewardType.income_passive:
                int incomeMultiplier = 2;
                currency.collectionManager.CollectEarnings(incomeMultiplier);
                break;
            case RewardType.speed_game:
                break;
            case RewardType.speed_spawners:
                break;
            default:
                gemsManager.Add(reward);
                break;
        }
        UIManager.Instance().UpdateText();
    }

    public int GetCurrSpawnerUnlocked() {
        int unlocked = -1; // -1 is the default -- no balls unlocked
        // This returns one past the index of the last spawner with a rank above zero, not a count
        // of spawners. Ranks [3,1,0,2] give 4, ranks [0,5,0] give 2, and all zeros give −1.
        for (int i = 0; i < player.data.BallSpawners.Count; i++) {
            if (player.data.BallSpawners[i] > 0) {
                unlocked = i + 1;
            }
        }
        return unlocked;
    }

    public bool PastThirdSpawner() {
        return player.data.BallSpawners[2] > 1;
    }

    public void RequestReview()
    {
        uiManager.RequestReview();
    }

    public float GetReloadPeriod() {
        return reloadAfterXMinutes;
    }

    public void UpdateTimeLastCollected() {
        player.data.TimeLastCollected = System.DateTime.Now;
    }
    public void SetMopubConsent(bool consent) {
        player.persistentData.DataConsent["mopub"] = consent;
    }
    public bool GetMopubConsent() {
        return player.persistentData.DataConsent["mopub"];
    }
    /// <summary>
    /// A missing "required" key means no advertising consent. If consent is not required, the
    /// answer is true. If it is required, the "advertising" flag decides, and a missing flag means
    /// false.
    /// </summary>
    public bool ConsentAdvertising()
    {
        if (player.persistentData.DataConsent.ContainsKey("required"))
        {
            if (player.persistentData.DataConsent["required"])
            {
                if (player.persistentData.DataConsent.ContainsKey("advertising"))
                {
                    return player.persistentData.DataConsent["advertising"];
                }
                else
                {
                    Debug.Log("[GM] ERROR: DataConsent does not have advertising.");
                    return false;
                }
            } else {
                return true;
            }
        }
        else
        {
            Debug.Log("[GM] ERROR: DataConsent does not have required key.");
            return false;
        }
    }
    
    /**
     * * * * * * * * * * * * *
     * GAME SETUP
     * * * * * * * * * * * * */
    
    /** * * PAUSE HANDLING * * */
    
    private void HandleApplicationPaused() {
        // Before saving, the collection time is stamped, so the saved record carries the moment
        // the app left the foreground. Notifications are scheduled even when there is no player.
        Debug.Log("[GameManager] OnApplicationPause (true) ... saving data.");

        if (player != null) {
            UpdateTimeLastCollected();
            Save();
        }
        notify.ScheduleNotifications();
    }
    private void HandleApplicationResumed() {
        Debug.Log("[GameManager] OnApplicationPause (false) ... loading if necessary.");
        // This measures time since the last save, not since the last collection. A version change
        // wins and reloads with the intro. Otherwise a gap longer than reloadAfterXMinutes (3, set
        // in Start) reloads without the intro, so 4 minutes away triggers a reload and 2 minutes
        // does not.
        TimeSpan diffTimeLastSaved = System.DateTime.Now - manager.player.data.TimeLastSaved;

        // Need to hotload the world if the app version was updated, and reset tutorial.
        if (player.persistentData.AppVersion != appVersion) {
            Debug.Log("[GameManager] New version available... reloading");
            ReloadGame(true);
        }
        else if (diffTimeLastSaved.TotalMinutes > reloadAfterXMinutes)
        {
            Debug.Log("[GameManager] It's been... " + diffTimeLastSaved.TotalMinutes + "... reloading");
            ReloadGame(false);
        }
    }

    private void OnApplicationPause(bool paused)
    {
        Debug.Log("[GameManager] OnApplicationPause (" + paused + ")");
        // The start flag is set only by RestOfStart, so pause and resume are ignored until consent
        // handling has finished.
        if (start) {
            if (paused)
            {
                HandleApplicationPaused();
            } else
            {
                HandleApplicationResumed();
            }
        }
    }
    
    /** * * LOADING TEXT HANDLING * * */
    public void SetLoadingText(string text) {
        Debug.Log(text);
        loadingText.text += "\n" + text;
    }

    public void ResetLoadingText() {
        loadingText.text = string.Empty;
    }

    private void Awake()
    {
        // The first instance becomes the shared manager. Any later instance destroys its own
        // GameObject.
        if (manager == null)
            manager = this;
        else if (manager != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
        LoadPlayer();
    }
    
    private void CheckForReset() {
        player = new Player();
		if (reset) {
			player.Reset();
		}
    }

    private void SetupNotifications()
    {
        notify = new Notifications();
        StartCoroutine(CheckForNotifications());
    }
    private void SetupManagers() {
        // Order matters here: notifications and a fresh GemsManager come first, and the saved app
        // version is updated before currency is set up from the saved double value. Blockages are
        // set up last, through a coroutine.
        SetupNotifications();
        gemsManager = new GemsManager();
        SetLoadingText("Upgrades...");
		upgradeManager.Setup();

        SetLoadingText("UI...");
        uiManager.Setup();

        SetLoadingText("Worlds...");
        worldManager.Setup();

        SetLoadingText("Levels...");
        levelManager.Setup();

        SetLoadingText("Taps...");
        tm.Setup();

        SetLoadingText("Currency...");
        if (player.persistentData.AppVersion != appVersion) {
            player.persistentData.AppVersion = appVersion;
        }

        currency.Setup(player.data.CurrencyDouble);
        
        rewardGemsPanelManager.Setup();
        
        SetLoadingText("Prestige...");
        prestigeManager.Setup();

        SetLoadingText("Balls...");
        bm.Setup();
        // Blockage setup is deferred by 0.1 s, so it runs after the frame in which the ball
        // manager was set up.
        StartCoroutine(DelayedBlockageSetup());
    }

    private void UpdateAppVersion()
    {
        if (player.persistentData.AppVersion != appVersion) {
            player.persistentData.AppVersion = appVersion;
        }
    }

    private void TransitionCurrency()
    {
        // The currency value is copied into the double field, and the stored app version is then
        // brought up to date.
        player.data.CurrencyDouble = player.data.Currency;
        UpdateAppVersion();
    }

    IEnumerator DelayedBlockageSetup() {
        yield return new WaitForSeconds(0.1f);
        blockageManager.Setup();
    }

    IEnumerator DelayedSetup() {
        yield return new WaitForSeconds(0.1f);
        // The 0.1 s delay lets the managers finish loading before the camera is resized and the
        // scroll bounds are recomputed.
        cameraController.UpdateCam(); // After things load, ready camera.
    }

    private void SetVariables()
    {
        gameActive = true;
        continued = false;
        paused = false;
        currencyConverter = new CurrencyConverter();
    }
    
    /**
     * * * * * * * * * * * * *
     * GAME START
     * * * * * * * * * * * * */
     
    private void ResetGame()
    {
        Debug.Log("[GM] Resetting Game");
        SpawnManager.Instance().Reset();
        BallManager.Instance().Reset();
        levelManager.Reset();
    }

    private void LoadGame(bool loadWithIntro)
    {
        SetLoadingText("Loading: UI");
        if (uiManager != null)
        {
            uiManager.ShowOverlay(true);
        }

        SetLoadingText("Loading: Localizatons");
        if (localizationManager != null)
        {
            localizationManager.LoadLocalizedText("Localizations");
        }

        SetLoadingText("Loading: Intro");
        // The intro is set up only when it is requested and not skipped by the admin flag. When it
        // is set up, the panel UI is hidden until the intro's transition turns it back on.
        if (!adminSkipIntro && loadWithIntro) {
            introManager.Setup();
            uiManager.SetPanelUIActive(false);
        }

        /*********
         * LOAD GAME SEQUENCE
         ********/
        SetLoadingText("Loading: Variables");
        SetVariables();
        SetLoadingText("Loading: Managers");
        SetupManagers();
        SetLoadingText("Loading: Done!");
        StartCoroutine(uiManager.HideOverlay());
        // Either branch moves the intro forward: a full load hands over to the intro, and a
        // skipped intro is ended immediately.
        if (!adminSkipIntro && loadWithIntro)
        {
            introManager.GameLoaded();
        } else
        {
            introManager.IntroOver();
        }

        tutorialManager.Setup();
        userInput.Setup();
        ResetLoadingText();
        StartCoroutine(DelayedSetup());
    }

    IEnumerator WaitForConsent()
    {
        consentMenuManager.Show();
        // The check polls every 0.25 s until the consent menu records that the user has been
        // asked. Only then is the start flag released.
        while (!player.persistentData.DataConsent["asked"])
        {
            Debug.Log("[GM] Waiting for Consent Status");
            yield return new WaitForSeconds(0.25f);
        }
        RestOfStart();
        
    }
    private void HandleUserConsent()
    {
        // The consent menu is shown only when the user has not been asked, consent is required,
        // and the menu reports that it needs consent. Every other combination sets the start flag
        // immediately. The wait coroutine does not block the caller, so loading carries on while
        // the menu is open.
        if (!player.persistentData.DataConsent["asked"])
        {
            if (player.persistentData.DataConsent["required"])
            {
                if (consentMenuManager.NeedConsent())
                {
                    consentMenuManager.Setup();
                    StartCoroutine(WaitForConsent());
                } else {
                    RestOfStart();                    
                }
            } else {
                RestOfStart();
            }
        } else {
            RestOfStart();
        }
    }

    void RestOfStart() {
        start = true;
    }

    IEnumerator DelayedStart() {
        
        // The player-data poll runs at most 30 times, 0.01 s apart, so roughly 0.3 s or a few
        // frames. It then moves on whether or not the data has loaded.
        int count = 0;
        int count_limit = 30;
        float waitSeconds = 0.01f;
        
        SetLoadingText("Loading: Player");
        while (!player.isDataLoaded() && count < count_limit) {
            SetLoadingText("Loading: Player " + count);
            Debug.Log("Loading: Player " + count);
            yield return new WaitForSeconds(waitSeconds);
            count++;
        }
        if (count >= count_limit) {
            // Failure is only logged and shown. Loading continues with whatever state the player
            // holds.
            Debug.Log("Loading: Player Failed");
            SetLoadingText("Loading: Player Failed");
        }
        
        HandleUserConsent();
        
        SetLoadingText("Loading: Third Parties");
        StartCoroutine(SetupThirdParties());
        // The SDK coroutine itself waits 0.5 s before starting, so this 0.25 s pause does not wait
        // for it to finish. Settings and the game load continue alongside it.
        yield return new WaitForSeconds(0.25f); // allows Facebook and AppsFlyer some time to setup

        SetLoadingText("Loading: Settings");
        audioManager.Setup(player.persistentData.Settings);
        settingsManager = new SettingsManager();
        settingsManager.Setup(audioManager);

        SetLoadingText("Loading: Game");
        LoadGame(true);
    }
    
    // Use this for initialization
    void Start()
    {
        start = false;
        Debug.Log("Application Version : " + Application.version);
        appVersion = "1.5.9";
        // These values are assigned here rather than in the inspector, so any inspector value for
        // the reload period or the admin and reset flags is overwritten at start.
        reloadAfterXMinutes = 3.0f;
        
        reset = false;
        adminSkipIntro = false;
        StartCoroutine(DelayedStart());
    }

    public void LoadPlayer()
    {
        player = new Player();
        player.Load();
    }

    public void SaveWorld()
    {
        currency.Save();
        bm.SaveBallDataSimple();
        blockageManager.SaveBlockages();
        // World state is flushed into the player data first: currency, ball summary, then
        // blockages. Any per-ball save list is replaced with an empty one before writing. Save
        // below follows the same steps but finishes with player.Save.
        if (player.data.BallsData.Count > 0) {
            player.data.BallsData = new System.Collections.Generic.List<BallSaveData>();
        }
        player.SavePlayerData();
    }

    public void SavePersistent()
    {
        player.SavePersistentPlayerData();
    }

    public void Save()
    {
        print("[GM] Saving");
        currency.Save();
        bm.SaveBallDataSimple();
        blockageManager.SaveBlockages();
        if (player.data.BallsData.Count > 0) {
            player.data.BallsData = new System.Collections.Generic.List<BallSaveData>();
        }
        player.Save();
    }

    public void LogFBEvent(FBEvent app_event, string content_id, string description, string success){
        myFB.LogEvent (app_event, content_id, description, success);
    }
    
    private IEnumerator SetupThirdParties(){
        yield return new WaitForSeconds(0.5f);
        myAF = new AFManager ();
        myAF.SetupAppsflyer ();
        myFB = new FBManager ();
        myFB.SetupFacebook ();
        adsManager.Init ();
        yield return null;
    }

    private IEnumerator CheckForNotifications() {
        // On the first run the notifications setting is false, so the app registers and marks it
        // true. It then waits 10 s before checking the status and resetting notifications. Later
        // runs only reset them.
        if (!player.persistentData.Settings["notifications"]) {
            notify.RegisterForNotifications();
            player.persistentData.Settings["notifications"] = true;
            yield return new WaitForSeconds(10f);
            notify.NotificationStatus();
            notify.ResetNotifications();
        } else {
            notify.ResetNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        Debug.Log("[GM] OnApplicationQuit");
        // The collection time is stamped before saving, the same way pause handling does it, so
        // the quit time is stored with the data.
        UpdateTimeLastCollected();
        Save();
    }
}
