/*
 * Holds one player's serializable save state: currency in long and double forms, gems, levels,
 * upgrade keys, settings, timers, ball and blockage data, tutorial progress and prestige value.
 * LoadData copies each field from a deserialized instance through typed helpers, which fall back
 * to that field's SetDefault value when the incoming value is null, NaN or DateTime.MinValue, or
 * when the copy throws. SetDefaults fills every field for a fresh player, while
 * SetDefaultsForPrestige resets only a subset, keeping, among others, settings, gems, levels, ball
 * spawners, timers, lifetime currency and prestige value. Properties expose each field directly.
 */
using System;
using System.Security.Principal;
using System.Diagnostics.Tracing;
using System.Net.Mime;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
	string appVersion;
	bool askedToRate;

	List<int> ballSpawners;
	
	/// <summary>
	/// The long and double forms of currency and its rate are separate fields with separate
	/// defaults, e.g. currency starts at 0 but currencyDouble at 10; loading and resetting handle
	/// each on its own.
	/// </summary>
	long currency;
	double currencyDouble;
	double currencySession;
	double currencyLifetime;

	long currencyRate;
	double currencyRateDouble;
	List<long> currencyRates;
	List<double> currencyRatesDouble;

	int gems;
	int gemsLifetime;

	List<int> levels;

	bool tutorialCompleted;
	bool userConsent;

	Dictionary<string, int> upgradeKeys;
	Dictionary<string, bool> settings;

	DateTime timeLastSaved;
	DateTime timeLastCollected;
	DateTime revenueTimer;

	Dictionary<string, DateTime> timers;

	List<BallSaveData> ballsData;
	List<BallSaveDataSimple> ballsDataSimple;

	int currentTheme;

	List<Blockage> blockages;

	TutorialManager.State tutorialProgress;

	/// <summary>
	/// Accumulated prestige points; PrestigeManager adds to it and multiplies it by its per-point
	/// increase, and only SetDefaults clears it.
	/// </summary>
	double prestigeValue;

	/// <summary>
	/// Fields stay at their language defaults (null collections, zero numbers, DateTime.MinValue)
	/// until SetDefaults or LoadData assigns them.
	/// </summary>
	public PlayerData()
	{

	}
	
	/// <summary>
	/// Takes each value from data unless it is missing or invalid; lists and dictionaries are
	/// stored by reference, so this instance and data share them afterwards. When data is null
	/// nothing is assigned and every field keeps its current value.
	/// </summary>
	public void LoadData(PlayerData data)
	{

		if(data != null)
		{
			LoadInt(DataType.currentTheme, data.CurrentTheme, ref currentTheme);
			LoadInt(DataType.gems, data.Gems, ref gems);
			LoadInt(DataType.gemsLifetime, data.GemsLifetime, ref gemsLifetime);
			LoadLong(DataType.currency, data.Currency, ref currency);
			LoadLong(DataType.currencyRate, data.CurrencyRate, ref currencyRate);
			LoadDouble(DataType.currencyDouble, data.CurrencyDouble, ref currencyDouble);
			LoadDouble(DataType.currencySession, data.CurrencySession, ref currencySession);
			LoadDouble(DataType.currencyLifetime, data.CurrencyLifetime, ref currencyLifetime);
			LoadDouble(DataType.currencyRateDouble, data.CurrencyRateDouble, ref currencyRateDouble);
			LoadDouble(DataType.prestigeValue, data.PrestigeValue, ref prestigeValue);
			LoadString(DataType.appVersion, data.AppVersion, ref appVersion);
			LoadBool(DataType.askedToRate, data.AskedToRate, ref askedToRate);
			LoadBool(DataType.tutorialCompleted, data.TutorialCompleted, ref tutorialCompleted);
			LoadBool(DataType.userConsent, data.UserConsent, ref userConsent);
			LoadDict(DataType.settings, data.Settings, ref settings);
			LoadDict(DataType.upgradeKeys, data.UpgradeKeys, ref upgradeKeys);
			LoadDict(DataType.timers, data.Timers, ref timers);

			// Must follow LoadDict for settings: CheckSettings reads settings, which is non-null
			// by then because a null dictionary was replaced by the default one.
			CheckSettings();

			LoadList(DataType.levels, data.Levels, ref levels);
			LoadList(DataType.ballSpawners, data.BallSpawners, ref ballSpawners);
			LoadList(DataType.ballsData, data.BallsData, ref ballsData);
			LoadList(DataType.ballsDataSimple, data.BallsDataSimple, ref ballsDataSimple);
			LoadList(DataType.blockages, data.Blockages, ref blockages);
			LoadList(DataType.currencyRates, data.CurrencyRates, ref currencyRates);
			LoadList(DataType.currencyRatesDouble, data.CurrencyRatesDouble, ref currencyRatesDouble);
			
			LoadDateTime(DataType.timeLastSaved, data.TimeLastSaved, ref timeLastSaved);
			LoadDateTime(DataType.timeLastCollected, data.TimeLastCollected, ref timeLastCollected);
			
			LoadDateTime(DataType.revenueTimer, data.RevenueTimer, ref revenueTimer);

			LoadState(DataType.tutorialProgress, data.TutorialProgress, ref tutorialProgress);
		}
		else
		{
		}
	}

	/// <summary>
	/// Resets the run-specific state for a prestige: upgrades go back to the single "seed" key at
	/// 0, both currency forms and their rates reset, session currency goes to 10, and theme, balls
	/// and blockages clear. Lifetime currency, gems, levels, settings, timers and prestige value
	/// are untouched.
	/// </summary>
	public void SetDefaultsForPrestige()
	{
		SetDefault(DataType.upgradeKeys);
		SetDefault(DataType.currency);
		SetDefault(DataType.currencyDouble);
		SetDefault(DataType.currencySession);
		SetDefault(DataType.currencyRate);
		SetDefault(DataType.currencyRateDouble);
		SetDefault(DataType.currencyRates);
		SetDefault(DataType.currencyRatesDouble);
		SetDefault(DataType.currentTheme);
		SetDefault(DataType.ballsData);
		SetDefault(DataType.ballsDataSimple);
		SetDefault(DataType.blockages);
	}
	
	/// <summary>
	/// Gives every DataType member its default once, so a fresh PlayerData has no null collections.
	/// </summary>
	public void SetDefaults()
	{
		SetDefault(DataType.appVersion);
		SetDefault(DataType.settings);
		SetDefault(DataType.askedToRate);
		SetDefault(DataType.tutorialCompleted);

		SetDefault(DataType.currency);
		SetDefault(DataType.currencyDouble);
		SetDefault(DataType.currencySession);
		SetDefault(DataType.currencyLifetime);

		SetDefault(DataType.gems);
		SetDefault(DataType.gemsLifetime);

		SetDefault(DataType.levels);
		SetDefault(DataType.ballSpawners);

		SetDefault(DataType.currencyRate);
		SetDefault(DataType.currencyRateDouble);
		SetDefault(DataType.currencyRates);
		SetDefault(DataType.currencyRatesDouble);

		SetDefault(DataType.timeLastSaved);
		SetDefault(DataType.timeLastCollected);
		SetDefault(DataType.revenueTimer);
		SetDefault(DataType.timers);

		SetDefault(DataType.upgradeKeys);

		SetDefault(DataType.ballsData);
		SetDefault(DataType.ballsDataSimple);

		SetDefault(DataType.currentTheme);

		SetDefault(DataType.blockages);

		SetDefault(DataType.tutorialProgress);
		SetDefault(DataType.prestigeValue);
		SetDefault(DataType.userConsent);
	}

	/// <summary>
	/// One member per stored field; every use ends in SetDefault, where it picks the branch to run
	/// when a load helper falls back or a reset asks for it.
	/// </summary>
	private enum DataType
	{
		appVersion,
		settings,
		askedToRate,
		tutorialCompleted,
		currency,
		currencyDouble,
		currencySession,
		currencyLifetime,
		levels,
		ballSpawners,
		currencyRate,
		currencyRateDouble,
		currencyRates,
		currencyRatesDouble,
		gems,
		gemsLifetime,
		timeLastSaved,
		timeLastCollected,
		revenueTimer,
		timers,
		upgradeKeys,
		ballsData,
		ballsDataSimple,
		currentTheme,
		blockages,
		tutorialProgress,
		prestigeValue,
		userConsent,
	};

	/// <summary>
	/// Rebuilds one field from scratch; collection fields get new instances, so an older list or
	/// dictionary held elsewhere is left unchanged. An unmatched member does nothing.
	/// </summary>
	private void SetDefault( DataType myDataType ){

		switch(myDataType){
			case DataType.appVersion:
				appVersion = "0";
				break;
			case DataType.settings:
				settings = new Dictionary<string, bool>();
				// These four keys and values match the defaults in CheckSettings; changing one
				// without the other makes fresh and loaded saves differ.
				settings[ "sfx" ] = true;
				settings[ "music" ] = true;
				settings[ "fbConnected" ] = false;
				settings[ "notifications" ] = false;
				break;
			case DataType.askedToRate:
				askedToRate = false;
				break;
			case DataType.tutorialCompleted:
				tutorialCompleted = false;
				break;
			case DataType.currency:
				currency = 0;
				break;
			case DataType.currencyDouble:
				// The double-based currency totals start at 10, not 0, unlike the long currency
				// field.
				currencyDouble = 10;
				break;
			case DataType.currencySession:
				currencySession = 10;
				break;
			case DataType.currencyLifetime:
				currencyLifetime = 10;
				break;
			case DataType.gems:
				gems = 0;
				break;
			case DataType.gemsLifetime:
				gemsLifetime = 0;
				break;
			case DataType.levels:
				levels = new List<int>();
				break;
			case DataType.ballSpawners:
				ballSpawners = new List<int>();
				break;
			case DataType.currencyRate:
				currencyRate = 0;
				break;
			case DataType.currencyRateDouble:
				currencyRateDouble = 0;
				break;
			case DataType.currencyRates:
				currencyRates = new List<long>();
				break;
			case DataType.currencyRatesDouble:
				currencyRatesDouble = new List<double>();
				break;
			case DataType.timeLastSaved:
				timeLastSaved = DateTime.Now;
				break;
			case DataType.timeLastCollected:
				timeLastCollected = DateTime.Now;
				break;
			case DataType.upgradeKeys:
				upgradeKeys = new Dictionary<string, int>();
				// Upgrades start with one key, "seed", at value 0.
				upgradeKeys[ "seed" ] = 0;
				break;
			case DataType.revenueTimer:
				// Starts one day before the current local time rather than at it.
				revenueTimer = DateTime.Now.AddDays(-1);
				break;
			case DataType.timers:
				timers = new Dictionary<string, DateTime>();
				// Timer entries use UtcNow, while timeLastSaved and timeLastCollected default to
				// local DateTime.Now.
				timers[ "speed" ] = DateTime.UtcNow;
				break;
			case DataType.ballsData:
				ballsData = new List<BallSaveData>();
				break;
			case DataType.ballsDataSimple:
				ballsDataSimple = new List<BallSaveDataSimple>();
				break;
			case DataType.currentTheme:
				currentTheme = 0;
				break;
			case DataType.blockages:
				blockages = new List<Blockage>();
				break;
			case DataType.tutorialProgress:
				tutorialProgress = TutorialManager.State.Tutorial1;
				break;
			case DataType.prestigeValue:
				prestigeValue = 0;
				break;
			case DataType.userConsent:
				userConsent = false;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Null falls back to the field's default; otherwise the incoming dictionary itself becomes the
	/// field, without copying its entries.
	/// </summary>
	private void LoadDict <TKey, TValue>( DataType myType, Dictionary<TKey, TValue> data, ref Dictionary<TKey, TValue> myData ){
		try{
    		if( data == null ){
				SetDefault( myType );
			}else{
				myData = data;
			}
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// Int, long, bool and enum values cannot be null, so these helpers assign them as they come;
	/// zero and negative values are kept.
	/// </summary>
	private void LoadInt( DataType myType, int data, ref int myData ){
		try{
    		myData = data;
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// Same rule as LoadDouble for single-precision values.
	/// </summary>
	private void LoadFloat( DataType myType, float data, ref float myData ){
		try{
    		if( Single.IsNaN(data) ){
				SetDefault( myType );
			}else{
				myData = data;
			}
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// NaN is replaced by the default, e.g. a NaN currencyDouble becomes 10; infinities and
	/// negative values are kept.
	/// </summary>
	private void LoadDouble( DataType myType, double data, ref double myData ){
		try{
    		if( Double.IsNaN(data) ){
				SetDefault( myType );
			}else{
				myData = data;
			}
		}catch{
			SetDefault( myType );
		}
	}

	private void LoadLong( DataType myType, long data, ref long myData ){
		try{
    		myData = data;
		}catch{
			SetDefault( myType );
		}
	}

	private void LoadBool( DataType myType, bool data, ref bool myData ){
		try{
    		myData = data;
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// DateTime.MinValue counts as missing, e.g. a timeLastSaved of MinValue becomes the current
	/// local time instead of year 1.
	/// </summary>
	private void LoadDateTime( DataType myType, DateTime data, ref DateTime myData ){
		try{
    		if( data == DateTime.MinValue ){
				SetDefault( myType );
			}else{
				myData = data;
			}
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// An empty list is kept; only null triggers the default, which is itself a new empty list.
	/// </summary>
	private void LoadList<T>( DataType myType, List<T> data, ref List<T> myData ){
		try{
    		if( data == null ){
				SetDefault( myType );
			}else{
				myData = data;
			}
		}catch{
			SetDefault( myType );
		}
	}

	private void LoadState( DataType myType, TutorialManager.State data, ref TutorialManager.State myData ){
		try{
			myData = data;
		}catch{
			SetDefault( myType );
		}
	}

	private void LoadString( DataType myType, string data, ref string myData ){
		try{
    		myData = data;
		}catch{
			SetDefault( myType );
		}
	}

	/// <summary>
	/// Adds only the default keys that the loaded settings lack and keeps existing values, e.g. a
	/// saved {sfx: false} becomes {sfx: false, music: true, fbConnected: false, notifications:
	/// false}. Extra saved keys stay in place.
	/// </summary>
	private void CheckSettings()
	{
		Dictionary<string, bool> settingsDefaults = new Dictionary<string, bool>()
		{
			{ "sfx", true },
			{ "music", true },
			{ "fbConnected", false },
			{ "notifications", false },
		};
		
		foreach(KeyValuePair<string, bool> keyValuePair in settingsDefaults){
			if( settings.ContainsKey(keyValuePair.Key) ){

			}else{
				settings[ keyValuePair.Key ] = keyValuePair.Value; 
			}
		}
	}

	//Getters and setters for the private variables

	public string AppVersion {
	    get { return this.appVersion; }
	    set { this.appVersion = value;}
	}

	public bool AskedToRate {
	    get { return this.askedToRate; }
	    set { this.askedToRate = value;}
	}

	/// <summary>
	/// List and dictionary properties hand out the stored instance itself, so changes made through
	/// them edit this save data directly.
	/// </summary>
	public List<int> BallSpawners {
	    get { return this.ballSpawners; }
	    set { this.ballSpawners = value;}
	}

	public long Currency {
	    get { return this.currency; }
	    set { this.currency = value;}
	}

	public double CurrencyDouble {
	    get { return this.currencyDouble; }
	    set { this.currencyDouble = value;}
	}

	public double CurrencySession {
	    get { return this.currencySession; }
	    set { this.currencySession = value;}
	}

	public double CurrencyLifetime {
	    get { return this.currencyLifetime; }
	    set { this.currencyLifetime = value;}
	}

	public long CurrencyRate {
	    get { return this.currencyRate; }
	    set { this.currencyRate = value;}
	}

	public double CurrencyRateDouble {
	    get { return this.currencyRateDouble; }
	    set { this.currencyRateDouble = value;}
	}

	public List<long> CurrencyRates {
	    get { return this.currencyRates; }
	    set { this.currencyRates = value;}
	}

	public List<double> CurrencyRatesDouble {
	    get { return this.currencyRatesDouble; }
	    set { this.currencyRatesDouble = value;}
	}

	public int Gems {
	    get { return this.gems; }
	    set { this.gems = value;}
	}

	public int GemsLifetime {
	    get { return this.gemsLifetime; }
	    set { this.gemsLifetime = value;}
	}

	public List<int> Levels {
	    get { return this.levels; }
	    set { this.levels = value;}
	}

	public bool TutorialCompleted {
	    get { return this.tutorialCompleted; }
	    set { this.tutorialCompleted = value;}
	}

	public bool UserConsent {
	    get { return this.userConsent; }
	    set { this.userConsent = value;}
	}

	public Dictionary<string, int> UpgradeKeys {
	    get { return this.upgradeKeys; }
	    set { this.upgradeKeys = value;}
	}

	public Dictionary<string, bool> Settings {
	    get { return this.settings; }
	    set { this.settings = value;}
	}

	public DateTime TimeLastSaved {
	    get { return this.timeLastSaved; }
	    set { this.timeLastSaved = value;}
	}

	public DateTime TimeLastCollected {
	    get { return this.timeLastCollected; }
	    set { this.timeLastCollected = value;}
	}

	public DateTime RevenueTimer {
	    get { return this.revenueTimer; }
	    set { this.revenueTimer = value;}
	}

	public Dictionary<string, DateTime> Timers {
	    get { return this.timers; }
	    set { this.timers = value;}
	}

	public List<BallSaveData> BallsData { 
	    get { return this.ballsData; }
	    set { this.ballsData = value;}
	}

	public List<BallSaveDataSimple> BallsDataSimple { 
	    get { return this.ballsDataSimple; }
	    set { this.ballsDataSimple = value;}
	}

	public int CurrentTheme { 
	    get { return this.currentTheme; }
	    set { this.currentTheme = value;}
	}

	public List<Blockage> Blockages { 
	    get { return this.blockages; }
	    set { this.blockages = value;}
	}

	public TutorialManager.State TutorialProgress {
	    get { return this.tutorialProgress; }
	    set { this.tutorialProgress = value;}
	}

	public double PrestigeValue {
	    get { return this.prestigeValue; }
	    set { this.prestigeValue = value;}
	}
}
