/*
 * Loads and saves a player's state in two parts: per-world PlayerData and world-independent
 * PersistentPlayerData. Each part is written as a JSON file, a JSON backup refreshed at most about
 * once a day, and a BinaryFormatter file. Load must handle the persistent part first, because the
 * per-world file names include persistentData.CurrentWorld and that step also sets the flag that
 * asks the player step to port an old single-file save. Each load reads the primary JSON if it
 * exists, with its backup as fallback, or otherwise the binary file, or otherwise defaults.
 * Progress goes to GameManager.manager.SetLoadingText throughout.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using DG.Tweening;


// represents a person who saves data about playing our game
public class Player
{
    /// <summary>
    /// Each load or default reset replaces this with a new instance, so references held elsewhere
    /// can go stale.
    /// </summary>
    public PlayerData data;
    public PersistentPlayerData persistentData;

    /// <summary>
    /// This is created only in Load and Reset. The JSON save and load methods dereference it, so
    /// one of those two must run first.
    /// </summary>
    JSONLoader loader;

    /// <summary>
    /// LoadPersistentData sets this when only the old binary player file exists, and
    /// LoadPlayerData's binary branch reads it to trigger PortData.
    /// </summary>
    bool _portPersistentSaveData;
    bool _playerDataLoaded;
    bool _persistentPlayerDataLoaded;

    /// <summary>
    /// These are base paths. For example, world 2 uses data_2.json, data_backup_2.json and
    /// wf_playerInfo_2.dat, while persistent data uses data_persistentData.json,
    /// data_backup_persistentData.json and wf_playerInfo_persistentData.dat.
    /// </summary>
    string _filePathBinary = Application.persistentDataPath + "/wf_playerInfo";
    string _filePathJson = Application.persistentDataPath + "/data";
    string _filePathJsonBackup = Application.persistentDataPath + "/data_backup";
    string _fileExtensionBinary = ".dat";
    string _fileExtensionJson = ".json";

    /// <summary>
    /// This is true only after both load steps have finished, including when they fell back to
    /// defaults.
    /// </summary>
    public bool isDataLoaded()
    {
        return isPlayerDataLoaded() && isPersistentPlayerDataLoaded();
    }
    public bool isPlayerDataLoaded()
    {
        return _playerDataLoaded;
    }
    public bool isPersistentPlayerDataLoaded()
    {
        return _persistentPlayerDataLoaded;
    }

    #region Load/Reset/Save
    /// <summary>
    /// The persistent data must load before the player data, because GetDataFilePath reads
    /// persistentData.CurrentWorld and the port flag must be set before the player step checks it.
    /// </summary>
    public void Load()
    {
        Debug.Log("[Player] Load");
        loader = new JSONLoader();
        GameManager.manager.SetLoadingText("Player: Existing");
        LoadPersistentData();
        LoadPlayerData();

        Debug.Log("[Player] Load Done");
    }

    /// <summary>
    /// The fresh persistent defaults contain one unlocked world, so SetAllDefaults writes new files
    /// for world 0 only. Only the player-data loaded flag is set here.
    /// </summary>
    public void Reset()
    {
        loader = new JSONLoader();
        GameManager.manager.SetLoadingText("Player: New");
            HandleLoadDefaultPersistentData();
            SetAllDefaults();
    }

    /// <summary>
    /// This needs data to be loaded already. It writes both parts at once, so the prestige reset is
    /// persisted straight away.
    /// </summary>
    public void ResetForPrestige()
    {
        data.SetDefaultsForPrestige();

       
        Save();
    }

    /// <summary>
    /// data must not be null, because UpdateTimeLastSaved writes to it even when only persistent
    /// data is being saved.
    /// </summary>
    public void Save()
    {
        Debug.Log("[Player] Saving");
        UpdateTimeLastSaved();
        SavePlayerData();
        SavePersistentPlayerData();
    }

    public void SavePlayerData()
    {
        Debug.Log("[Player] Saving Data");
        UpdateTimeLastSaved();
        // The JSON file and its backup go first, then the binary file. Errors from the binary
        // write are not caught here.
        SaveData(GetDataFilePath(), GetDataFilePathBackup(), data);
        SaveBinaryData<PlayerData>(GetDataFilePathBinary(), data);
    }

    public void SavePersistentPlayerData()
    {
        Debug.Log("[Player] Saving Persistent Data");
        UpdateTimeLastSaved();
        SaveData(GetPersistentDataFilePath(), GetPersistentDataFilePathBackup(), persistentData);
        SaveBinaryData<PersistentPlayerData>(GetPersistentDataFilePathBinary(), persistentData);
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Returns true when the backup is missing or older than a day. For example, a backup written
    /// 30 hours ago gives 108000 seconds, which exceeds 86400, so it is rewritten, while one
    /// written 2 hours ago is left alone.
    /// </summary>
    bool CheckSaveBackup(string filePath)
    {
        TimeSpan saveBackupDelay = TimeSpan.FromDays(1.0);
        if (File.Exists(filePath))
        {
            DateTime backupLastWriteTime = File.GetLastWriteTime(filePath);
            if ((DateTime.Now - backupLastWriteTime).TotalSeconds > saveBackupDelay.TotalSeconds)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    void UpdateTimeLastSaved()
    {
        data.TimeLastSaved = System.DateTime.Now;
    }

    string GetOldDataFilePath()
    {
        return _filePathBinary + _fileExtensionBinary;
    }

    string GetDataFilePathBinary()
    {
        string filePathFinal;
        string underScore = "_";
        // World 0, or no persistent data yet, maps to the suffix-free wf_playerInfo.dat. That is
        // the same file the old single-world save used, which is why porting can read it through
        // this path.
        if (persistentData == null || persistentData.CurrentWorld == 0)
        {
            filePathFinal = GetOldDataFilePath();
        }
        else
        {
            filePathFinal = _filePathBinary + underScore + persistentData.CurrentWorld + _fileExtensionBinary;
        }

        return filePathFinal;
    }
    /// <summary>
    /// persistentData must be set before calling this. Unlike the binary path, world 0 still gets a
    /// suffix here, giving data_0.json.
    /// </summary>
    string GetDataFilePath()
    {
        string underScore = "_";
        return _filePathJson + underScore + persistentData.CurrentWorld + _fileExtensionJson;
    }

    string GetDataFilePathBackup()
    {
        string underScore = "_";
        return _filePathJsonBackup + underScore + persistentData.CurrentWorld + _fileExtensionJson;
    }

    /// <summary>
    /// Persistent files carry no world number, so there is one set per device regardless of
    /// CurrentWorld.
    /// </summary>
    string GetPersistentDataFilePathBinary()
    {
        string persistantDataString = "_persistentData";
        return _filePathBinary + persistantDataString + _fileExtensionBinary;
    }

    string GetPersistentDataFilePath()
    {
        string persistantDataString = "_persistentData";
        return _filePathJson + persistantDataString + _fileExtensionJson;
    }

    string GetPersistentDataFilePathBackup()
    {
        string persistantDataString = "_persistentData";
        return _filePathJsonBackup + persistantDataString + _fileExtensionJson;
    }

    /// <summary>
    /// Both JSON writes sit inside the try block, so a failure is shown on the loading text and
    /// logged, but it is not rethrown and the caller goes on to the binary write.
    /// </summary>
    public void SaveData(string dataFilePath, string dataFilePathBackup, PersistentPlayerData dataToSave)
    {
        UpdateTimeLastSaved();
        try
        {
            loader.Save(dataFilePath, loader.ToJson<PersistentPlayerData>(dataToSave));
            if (CheckSaveBackup(dataFilePathBackup))
            {
                loader.Save(dataFilePathBackup, loader.ToJson<PersistentPlayerData>(dataToSave));
            }
        }
        catch (Exception e)
        {
            GameManager.manager.SetLoadingText("Player Data: Save Error " + e.GetType() + " " + e.Message);
            Debug.LogWarning("Player Data: Save ERROR " + e.GetBaseException() + " " + e.GetType() + " " + e.Message);
        }
    }

    public void SaveData(string dataFilePath, string dataFilePathBackup, PlayerData dataToSave)
    {
        UpdateTimeLastSaved();
        try
        {
            loader.Save(dataFilePath, loader.ToJson<PlayerData>(dataToSave));
            if (CheckSaveBackup(dataFilePathBackup))
            {
                // The backup is written without the balls; the live list is put back after.
                List<BallSaveDataSimple> balls = dataToSave.BallsDataSimple;
                dataToSave.BallsDataSimple = new List<BallSaveDataSimple>();
                loader.Save(dataFilePathBackup, loader.ToJson<PlayerData>(dataToSave));
                dataToSave.BallsDataSimple = balls;
            }
        }
        catch (Exception e)
        {
            GameManager.manager.SetLoadingText("Player Data: Save Error " + e.GetType() + " " + e.Message);
            Debug.LogWarning("Player Data: Save ERROR " + e.GetBaseException() + " " + e.GetType() + " " + e.Message);
        }
    }

    /// <summary>
    /// File.Create overwrites any existing file. Exceptions are not caught, so they reach the Save
    /// caller.
    /// </summary>
    void SaveBinaryData<T>(string filePathBinary, T binaryData)
    {
        using (FileStream binaryFile = File.Create(filePathBinary))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(binaryFile, binaryData);
        }
    }

    /// <summary>
    /// This builds a new instance rather than resetting the old one, so other holders of the
    /// previous PlayerData keep the old state.
    /// </summary>
    void SetDefaults()
    {
        Debug.Log("[Player] Setting Default Player Data");
        data = new PlayerData();
        data.SetDefaults();
        Debug.Log("[Player] Player Data Set");
    }

    void SetPersistentDefaults()
    {
        Debug.Log("[Player] Setting Default Persistent Player Data");
        persistentData = new PersistentPlayerData();
        persistentData.SetDefaults();
    }

    /// <summary>
    /// This writes a full set of default files for every unlocked world. With three entries, worlds
    /// 0, 1 and 2 are saved in turn, which leaves CurrentWorld at 2 and data holding world 2's
    /// defaults.
    /// </summary>
    void SetAllDefaults()
    {
        Debug.Log("[Player] SETTING ALL DEFAULTS");
        Debug.Log(persistentData.UnlockedWorlds);
        for (int i = 0; i < persistentData.UnlockedWorlds.Count; i++)
        {
            persistentData.CurrentWorld = i;
            SetDefaults();
            Save();
        }
        SavePersistentPlayerData();
        SetPlayerDataLoaded(true);
    }

    /// <summary>
    /// This starts from full defaults and then overrides both gem counters. Nothing is saved here;
    /// the values reach disk on the next save.
    /// </summary>
    void SetPersistentDataDefaultsError()
    {
        Debug.Log("[Player] SetPersistentDataDefaultsError");
        GameManager.manager.SetLoadingText("Persistent Data: Load Failed - Default");
        SetPersistentDefaults();
        persistentData.Gems = 4096;
        persistentData.GemsLifetime = 4096;
    }

    void SetPlayerDataDefaultsError()
    {
        Debug.Log("[Player] SetPlayerDataDefaultsError");
        GameManager.manager.SetLoadingText("Data: Load Failed - Default");

        // Only the world that failed to load starts over; the other worlds' saves stay.
        SetDefaults();
        // The save runs before PrestigeValue is changed, so the files hold the plain defaults and
        // the new value stays in memory until the next save.
        Save();
        data.PrestigeValue = 262144;
    }

    /// <summary>
    /// Any failure, including a missing file from FileMode.Open or a bad cast, returns default(T).
    /// That is null for these class types, and callers treat null as a failed load.
    /// </summary>
    T GetDataBinary<T>(string dataFilePath)
    {
        try
        {
            using (FileStream binaryFile = File.Open(dataFilePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                return (T)binaryFormatter.Deserialize(binaryFile);
            }
        }
        catch (Exception e)
        {
            GameManager.manager.SetLoadingText("Load Error " + e.GetBaseException() + " -- " + e.GetType() + " -- " + e.Message);
            Debug.LogWarning("Load ERROR " + e.GetBaseException() + " -- " + e.GetType() + " -- " + e.Message);
            return default(T);
        }
    }

    /// <summary>
    /// As with the binary reader, errors are reported and turned into default(T), so a null result
    /// tells the caller that this file could not be used.
    /// </summary>
    T GetData<T>(string dataFilePath)
    {
        try
        {
            return loader.LoadData<T>(dataFilePath);
        }
        catch (Exception e)
        {
            GameManager.manager.SetLoadingText("Load Error " + e.GetBaseException() + " -- " + e.GetType() + " -- " + e.Message);
            Debug.LogWarning("Load ERROR " + e.GetBaseException() + " -- " + e.GetType() + " -- " + e.Message);
            return default(T);
        }
    }

    /// <summary>
    /// This moves the fields that used to live in the single per-world save into persistentData,
    /// and resets the world state to world 0 with only that world unlocked. Settings is shared by
    /// reference with data afterwards. The result is not saved here.
    /// </summary>
    void PortData()
    {
        Debug.Log("[Player] Porting Data from PlayerData to PersistentPlayerData");
        GameManager.manager.SetLoadingText("Persistent Data: Porting");
        persistentData.SetDefaults();
        persistentData.AppVersion = data.AppVersion;
        persistentData.AskedToRate = data.AskedToRate;
        persistentData.Gems = data.Gems;
        persistentData.GemsLifetime = data.GemsLifetime;
        persistentData.Settings = data.Settings;
        persistentData.UserConsent = data.UserConsent;
        persistentData.TutorialProgress = data.TutorialProgress;
        persistentData.CurrentTheme = data.CurrentTheme;
        persistentData.CurrentWorld = 0;
        persistentData.UnlockedWorlds = new List<bool>();
        persistentData.UnlockedWorlds.Add(true);
        persistentData.WorldsMenuUnlocked = false;
        GameManager.manager.SetLoadingText("Persistent Data: Ported");
    }

    void CheckPortPersistentData()
    {
        if (_portPersistentSaveData)
        {
            GameManager.manager.SetLoadingText("Persistent Data: Port");
            PortData();
        }
    }

    /// <summary>
    /// persistentData must already be loaded, because the file paths come from its CurrentWorld.
    /// </summary>
    void LoadPlayerData()
    {
        GameManager.manager.SetLoadingText("Data: Load");
        SetPlayerDataLoaded(false);
        Debug.Log("[Player] Loading Data");
        data = new PlayerData();
        string dataFilePath = GetDataFilePath();
        string dataFilePathBackup = GetDataFilePathBackup();
        string dataFilePathBinary = GetDataFilePathBinary();
        // if new json file exists, load it
        bool loadDataJson = File.Exists(dataFilePath);
        bool loadDataJsonBackup = File.Exists(dataFilePathBackup);
        bool loadDataFromPlayerInfoBinary = File.Exists(dataFilePathBinary);

        if (loadDataJson)
        {
            Debug.Log("[Player] Load Json");
            GameManager.manager.SetLoadingText("Data: Load Primary");

            PlayerData playerDataPlaceholder = GetData<PlayerData>(dataFilePath);
            if (playerDataPlaceholder == null)
            {
                if (loadDataJsonBackup)
                {
                    GameManager.manager.SetLoadingText("Data: Load Backup");
                    // This is reached only when the primary JSON exists but could not be read.
                    playerDataPlaceholder = GetData<PlayerData>(dataFilePathBackup);

                    if (playerDataPlaceholder == null)
                    {
                        SetPlayerDataDefaultsError();
                    }
                    data.LoadData(playerDataPlaceholder);
                }
                else
                {
                    SetPlayerDataDefaultsError();
                }
            }
            else
            {
                GameManager.manager.SetLoadingText("Data: Load Primary Success");
                data.LoadData(playerDataPlaceholder);
            }
        }
        // if not, but old binary file exists, load that
        else if (loadDataFromPlayerInfoBinary)
        {
            Debug.Log("[Player] Load Binary");
            GameManager.manager.SetLoadingText("Data: Load Binary");
            PlayerData playerDataBinaryPlaceholder = GetDataBinary<PlayerData>(dataFilePathBinary);

            if (playerDataBinaryPlaceholder == null)
            {
                SetPlayerDataDefaultsError();
            }
            else
            {
                GameManager.manager.SetLoadingText("Data: Load Binary Success");
                data.LoadData(playerDataBinaryPlaceholder);
            }

            // Porting runs only on this branch. When the flag is set, persistentData is a fresh
            // instance with CurrentWorld 0, so the binary path here is the old wf_playerInfo.dat
            // whose existence set the flag.
            CheckPortPersistentData();

        }
        // if neither exists, load defaults
        else
        {
            Debug.Log("[Player] Load Default");
            // No world file exists, so this world starts from defaults without writing anything to
            // disk.
            HandleLoadDefaultData();
        }
        GameManager.manager.SetLoadingText("Data: Loaded");
        // The flag turns true whichever branch ran, including the default fallbacks.
        SetPlayerDataLoaded(true);
    }

    void LoadPersistentData()
    {

        GameManager.manager.SetLoadingText("Persistent Data: Load");
        SetPersistentPlayerDataLoaded(false);
        persistentData = new PersistentPlayerData();

        string dataFilePath = GetPersistentDataFilePath();
        string dataFilePathBackup = GetPersistentDataFilePathBackup();
        string dataFilePathBinary = GetPersistentDataFilePathBinary();
        bool loadDataJson = File.Exists(dataFilePath);
        bool loadDataJsonBackup = File.Exists(dataFilePathBackup);
        bool loadDataFromPlayerInfoBinary = File.Exists(dataFilePathBinary);


        if (loadDataJson)
        {
            GameManager.manager.SetLoadingText("Persistent Data: Load Primary");

            PersistentPlayerData persistentPlayerDataPlaceholder = GetData<PersistentPlayerData>(dataFilePath);
            if (persistentPlayerDataPlaceholder == null)
            {
                if (loadDataJsonBackup)
                {
                    GameManager.manager.SetLoadingText("Persistent Data: Load Backup");

                    persistentPlayerDataPlaceholder = GetData<PersistentPlayerData>(dataFilePathBackup);
                    if (persistentPlayerDataPlaceholder == null)
                    {
                        SetPersistentDataDefaultsError();
                    }
                    // After a failed backup, the defaults from SetPersistentDataDefaultsError stay
                    // in place, because PersistentPlayerData.LoadData ignores a null argument.
                    persistentData.LoadData(persistentPlayerDataPlaceholder);
                }
                else
                {
                    SetPersistentDataDefaultsError();
                }
            }
            else
            {
                GameManager.manager.SetLoadingText("Data: Load Primary Success");
                persistentData.LoadData(persistentPlayerDataPlaceholder);
            }
        }
        // if not, but old binary file exists, load that
        else if (loadDataFromPlayerInfoBinary)
        {
            GameManager.manager.SetLoadingText("Persistent Data: Load Binary");

            PersistentPlayerData persistentPlayerDataBinaryPlaceholder = GetDataBinary<PersistentPlayerData>(dataFilePathBinary);
            if (persistentPlayerDataBinaryPlaceholder == null)
            {
                SetPersistentDataDefaultsError();
            }
            else
            {
                GameManager.manager.SetLoadingText("Data: Load Binary Success");

                persistentData.LoadData(persistentPlayerDataBinaryPlaceholder);
            }

        }
        else
        {
             // No persistent files exist. An old-style binary player file means porting is
             // deferred to LoadPlayerData, and until then persistentData keeps its constructor
             // state with null collections and CurrentWorld 0.
             if (File.Exists(GetOldDataFilePath()))
            {
                // old save is ported once the player data has been loaded
                GameManager.manager.SetLoadingText("Persistent Data: Loading Port");
                
                _portPersistentSaveData = true;
            }
            else
            {
                GameManager.manager.SetLoadingText("Persistent Data: Loading Defaults");
                HandleLoadDefaultPersistentData();
            }

        }

        GameManager.manager.SetLoadingText("Persistent Data: Loaded");
        SetPersistentPlayerDataLoaded(true);
        
    }

    void HandleLoadDefaultData()
    {
        GameManager.manager.SetLoadingText("Player Data: Load Defaults");
        Debug.Log("[Player] playerInfo.dat does not exist for world: " + persistentData.CurrentWorld);
        SetDefaults();
    }

    /// <summary>
    /// This replaces persistentData with a new defaulted instance that has one unlocked world and
    /// CurrentWorld 0.
    /// </summary>
    void HandleLoadDefaultPersistentData()
    {
        GameManager.manager.SetLoadingText("Persistent Data: Default");

        // no saved data - give default stuff
        Debug.Log("[Player] No old save data - set defaults");
        SetPersistentDefaults();
    }
    #endregion
    /// <summary>
    /// This is set to false at the start of LoadPlayerData and to true when it ends, and
    /// SetAllDefaults also sets it.
    /// </summary>
    void SetPlayerDataLoaded(bool done)
    {
        _playerDataLoaded = done;
    }
    void SetPersistentPlayerDataLoaded(bool done)
    {
        _persistentPlayerDataLoaded = done;
    }
}
