/*
 * Holds player state that is not tied to one world: app version, gem counters, rating and consent
 * flags, settings and data-consent dictionaries, theme, current world, unlocked worlds, tutorial
 * step and a worlds-menu flag. A new instance has CLR-default fields until SetDefaults or LoadData
 * fills them. SetDefaults sends each DataType through SetDefault, which holds the default value
 * for every field. LoadData copies fields from another instance through typed Load helpers, and
 * the collection helpers fall back to SetDefault when a collection is null. CheckSettings then
 * adds any settings keys that an older save lacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable is what lets BinaryFormatter write and read this type, and Player's binary save and
/// load paths depend on it.
/// </summary>
[Serializable]
public class PersistentPlayerData
{

    /// <summary>
    /// Fields stay at CLR defaults here: null string and collections, zero ints, false bools and
    /// the enum's zero value. Call SetDefaults or LoadData before reading Settings, DataConsent or
    /// UnlockedWorlds.
    /// </summary>
    public PersistentPlayerData()
    {

    }

    /// <summary>
    /// Scalars are copied by value, but the dictionaries and the list are taken by reference, so
    /// this instance shares them with data afterwards. A null data leaves every field unchanged.
    /// </summary>
    public void LoadData(PersistentPlayerData data)
    {

        if (data != null)
        {
            // The int, string, bool and State helpers assign whatever the source holds, so a zero
            // or null value from the source is kept as is and is not replaced by a default.
            LoadInt(DataType.gems, data.Gems, ref gems);
            LoadInt(DataType.gemsLifetime, data.GemsLifetime, ref gemsLifetime);
            LoadInt(DataType.currentTheme, data.CurrentTheme, ref currentTheme);
            LoadInt(DataType.currentWorld, data.CurrentWorld, ref currentWorld);

            LoadString(DataType.appVersion, data.AppVersion, ref appVersion);
            LoadBool(DataType.askedToRate, data.AskedToRate, ref askedToRate);
            LoadBool(DataType.userConsent, data.UserConsent, ref userConsent);
            LoadBool(DataType.worldsMenuUnlocked, data.WorldsMenuUnlocked, ref worldsMenuUnlocked);

            // A null Settings or DataConsent in the source is replaced by the full default
            // dictionary from SetDefault.
            LoadDict(DataType.settings, data.Settings, ref settings);
            LoadDict(DataType.dataConsent, data.DataConsent, ref dataConsent);
            // This must follow the settings load because it reads settings. That field is never
            // null here because LoadDict has either taken a non-null dictionary or rebuilt the
            // defaults.
            CheckSettings();

            LoadList(DataType.unlockedWorlds, data.UnlockedWorlds, ref unlockedWorlds);
            LoadState(DataType.tutorialProgress, data.TutorialProgress, ref tutorialProgress);
        }
        else
        {

        }
    }

    /// <summary>
    /// Each call writes only its own field, so the order of these calls does not change the result.
    /// </summary>
    public void SetDefaults()
    {
        SetDefault(DataType.appVersion);
        SetDefault(DataType.settings);
        SetDefault(DataType.askedToRate);
        SetDefault(DataType.gems);
        SetDefault(DataType.gemsLifetime);
        SetDefault(DataType.userConsent);
        SetDefault(DataType.tutorialProgress);
        SetDefault(DataType.currentTheme);
        SetDefault(DataType.currentWorld);
        SetDefault(DataType.unlockedWorlds);
        SetDefault(DataType.worldsMenuUnlocked);
        SetDefault(DataType.dataConsent);

    }


    /// <summary>
    /// This is the single source of default values, both for a full reset and for the Load helpers'
    /// fallbacks. Collections get new instances, so earlier references obtained through the
    /// properties no longer point at this object's data. A type with no case here leaves its field
    /// unchanged.
    /// </summary>
    void SetDefault(DataType myDataType)
    {
        switch (myDataType)
        {
            case DataType.appVersion:
                appVersion = "0";
                break;
            case DataType.settings:
                // These four keys must stay in step with the list in CheckSettings, which uses the
                // same keys and values to fill gaps in loaded saves.
                settings = new Dictionary<string, bool>();
                settings["sfx"] = true;
                settings["music"] = true;
                settings["fbConnected"] = false;
                settings["notifications"] = false;
                break;
            case DataType.askedToRate:
                askedToRate = false;
                break;
            case DataType.gems:
                gems = 0;
                break;
            case DataType.gemsLifetime:
                gemsLifetime = 0;
                break;
            case DataType.userConsent:
                userConsent = false;
                break;
            case DataType.dataConsent:
                dataConsent = new Dictionary<string, bool>();
                dataConsent["required"] = true;
                dataConsent["asked"] = false;
                dataConsent["analytics"] = false;
                dataConsent["advertising"] = false;
                dataConsent["mopub"] = false;
                break;
            case DataType.tutorialProgress:
                tutorialProgress = TutorialManager.State.Tutorial1;
                break;
            case DataType.currentTheme:
                currentTheme = 0;
                break;
            case DataType.currentWorld:
                currentWorld = 0;
                break;
            case DataType.unlockedWorlds:
                // The list is indexed by world number. A single true entry means only world 0 is
                // unlocked, and Player.SetAllDefaults writes one set of world files per entry.
                unlockedWorlds = new List<bool>();
                unlockedWorlds.Add(true);
                break;
            case DataType.worldsMenuUnlocked:
                worldsMenuUnlocked = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Either the saved dictionary itself becomes the field, with no copy made, or a null one is
    /// replaced by that type's default dictionary.
    /// </summary>
    void LoadDict<TKey,TValue>(DataType myType, Dictionary<TKey,TValue> data, ref Dictionary<TKey, TValue> myData)
    {
        try
        {
            if (data == null)
            {
                SetDefault(myType);
            }
            else
            {
                myData = data;
            }
        }
        catch
        {
            SetDefault(myType);
        }
    }

    void LoadInt(DataType myType,int data, ref int myData)
    {
        try
        {
            myData = data;
        }
        catch
        {
            SetDefault(myType);
        }
    }

    /// <summary>
    /// NaN counts as a missing value, so the field gets its default instead.
    /// </summary>
    void LoadFloat(DataType myType, float data, ref float myData)
    {
        try
        {
            if(float.IsNaN(data))
            {
                SetDefault(myType);
            }
            else
            {
                myData = data;
            }
        }
        catch
        {
            SetDefault(myType);
        }
    }

    /// <summary>
    /// As with floats, a NaN double counts as missing and falls back to the default.
    /// </summary>
    void LoadDouble(DataType myType, double data, ref double myData)
    {
        try
        {
            if (Double.IsNaN(data))
            {
                SetDefault(myType);
            }
            else
            {
                myData = data;
            }
        }
        catch
        {
            SetDefault(myType);
        }
    }

    void LoadLong(DataType myType, long data, ref long myData)
    {
        try
        {
            myData = data;
        }
        catch
        {
            SetDefault(myType);
        }
    }

    void LoadBool(DataType myType, bool data, ref bool myData)
    {
        try
        {
            myData = data;
        }
        catch
        {
            SetDefault(myType);
        }
    }

    /// <summary>
    /// DateTime.MinValue, which is also default(DateTime), counts as never set, so the field falls
    /// back to its default.
    /// </summary>
    void LoadDateTime(DataType myType, DateTime data, ref DateTime myData)
    {
        try
        {
            if (data == DateTime.MinValue)
            {
                SetDefault(myType);
            }
            else
            {
                myData = data;
            }
        }
        catch
        {
            SetDefault(myType);
        }
    }

    /// <summary>
    /// A null list becomes the default list for the type, such as the single-world list for
    /// unlockedWorlds. Otherwise the saved list is shared by reference.
    /// </summary>
    void LoadList<T>(DataType myType, List<T> data, ref List<T> myData)
    {
        try
        {
            if (data == null)
            {
                SetDefault(myType);
            }
            else
            {
                myData = data;
            }
        }
        catch
        {
            SetDefault(myType);
        }
    }

    void LoadState(DataType myType, TutorialManager.State data, ref TutorialManager.State myData)
    {
        try
        {

            myData = data;

        }
        catch
        {
            SetDefault(myType);
        }
    }

    void LoadString(DataType myType, string data, ref string myData)
    {
        try
        {

            myData = data;

        }
        catch
        {
            SetDefault(myType);
        }
    }

    /// <summary>
    /// Only missing keys are added, so saved values and unknown extra keys survive. For example, a
    /// saved {sfx:false, music:true} becomes {sfx:false, music:true, fbConnected:false,
    /// notifications:false}.
    /// </summary>
    void CheckSettings()
    {
        Dictionary<string, bool> _defaultSettings = new Dictionary<string, bool>() 
        { 
            {"sfx", true },
            {"music",true },
            {"fbConnected",false },
            {"notifications", false },
        };
        foreach (KeyValuePair<string,bool> entry in _defaultSettings)
        {
            if (!settings.ContainsKey(entry.Key))
            {
                settings[entry.Key] = entry.Value;
            }
        }
    }

    /// <summary>
    /// There is one member per field. The members pick the SetDefault case, and the Load helpers
    /// pass them along for their fallback.
    /// </summary>
    enum DataType
    {
        appVersion,
        settings,
        askedToRate,
        gems,
        gemsLifetime,
        userConsent,
        tutorialProgress,
        currentTheme,
        currentWorld,
        unlockedWorlds,
        worldsMenuUnlocked,
        dataConsent
    }

    #region Member Variables

    string appVersion;

    bool askedToRate;

    int gems;
    int gemsLifetime;

    bool userConsent;
    /// <summary>
    /// The keys read by the code here are sfx, music, fbConnected and notifications, each stored as
    /// a bool.
    /// </summary>
    Dictionary<string, bool> settings;
    /// <summary>
    /// Defaults cover the required, asked, analytics, advertising and mopub keys, but CheckSettings
    /// does not top these up when a loaded dictionary lacks them.
    /// </summary>
    Dictionary<string, bool> dataConsent;

    int currentTheme;
    int currentWorld;

    List<bool> unlockedWorlds;

    TutorialManager.State tutorialProgress;

    bool worldsMenuUnlocked;

    #endregion

    #region Properties

    public string AppVersion
    {
        get
        {
            return appVersion;
        }
        set
        {
            appVersion = value;
        }
    }

    public bool AskedToRate
    {
        get
        {
            return askedToRate;
        }
        set
        {
            askedToRate = value;
        }
    }

    public int Gems
    {
        get
        {
            return gems;
        }
        set
        {
            gems = value;
        }
    }

    public int GemsLifetime
    {
        get
        {
            return gemsLifetime;
        }
        set
        {
            gemsLifetime = value;
        }
    }

    public bool UserConsent
    {
        get
        {
            return userConsent;
        }
        set
        {
            userConsent = value;
        }
    }

    /// <summary>
    /// The getter returns the live dictionary, so callers that change it change this object's state
    /// directly.
    /// </summary>
    public Dictionary<string, bool> Settings
    {
        get
        {
            return settings;
        }
        set
        {
            settings = value;

        }
    }

    public Dictionary<string, bool> DataConsent
    {
        get
        {
            return dataConsent;
        }
        set
        {
            dataConsent = value;

        }
    }

    public int CurrentTheme
    {
        get
        {
            return currentTheme;
        }
        set
        {
            currentTheme = value;

        }
    }

    public int CurrentWorld
    {
        get
        {
            return currentWorld;
        }
        set
        {
            currentWorld = value;

        }
    }

    /// <summary>
    /// The getter returns the live list, and its Count is how many worlds the save process loops
    /// over.
    /// </summary>
    public List<bool> UnlockedWorlds
    {
        get
        {
            return unlockedWorlds;
        }
        set
        {
            unlockedWorlds = value;

        }
    }

    public TutorialManager.State TutorialProgress
    {
        get
        {
            return tutorialProgress;
        }
        set
        {
            tutorialProgress = value;

        }
    }

    public bool WorldsMenuUnlocked
    {
        get
        {
            return worldsMenuUnlocked;
        }
        set
        {
            worldsMenuUnlocked = value;

        }
    }



    #endregion
}
