using UnityEngine;
using System;
/// <summary>
/// Spins its object about the y axis at 100 degrees per second. One full turn takes 3.6 seconds
/// whatever the frame rate.
/// </summary>
public class Rotate : MonoBehaviour
{
    Vector3 angle;
    void Start()
    {
        // The starting angles are cached once. After this, x and z stay as they were at Start, and
        // any later change made to them elsewhere is overwritten every frame.
        angle = transform.eulerAngles;
    }
   void Update()
   {
    // Scaling by deltaTime makes the speed per second rather than per frame. At 60 fps each step
    // is about 1.67 degrees. The cached y is never wrapped back to 0–360 here.
    angle.y += Time.deltaTime * 100;
    // The whole cached vector is written back, not only y.
    transform.eulerAngles = angle;
   }
}
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM,
    };
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250,
    };
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    /// <summary>
    /// Each public callback has an internal twin that takes the same arguments preceded by an int
    /// uniqueId.
    /// </summary>
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
    internal interface IAdSettingsBridge
    {
        void addTestDevice(
            string deviceID);
        void setUrlPrefix(
            string urlPrefix);
        void setIsChildDirected(
            bool childDirected);
    }
    /// <summary>
    /// This has the same simple name as GoogleMobileAds.Api.NativeAdType, so a file that imports
    /// both namespaces must qualify which one it means.
    /// </summary>
    internal enum NativeAdType
    {
        NativeAd,
        NativeBannerAd,
    };
}
public enum BallSpawnerType {
        circle
}
public enum Direction {
    clockwise,
    counter
}
public enum EffectType {
    wave,
    plasma,
    smoke
}
public enum FBEvent {
        AchievedLevel,
        LevelComplete,
        CompletedTutorial,
        Rated,
        UnlockedAchievement,
        ViewedContent,
        WatchedAd,
        WatchedRewardedVideo,
        Notifications,
        spawner_unlocked,
        spawner_upgraded,
        level_unlocked,
        level_upgraded,
        theme_unlocked,
        theme_upgraded,
        tap_upgraded,
        tap_unlocked,
        income_unlocked,
        income_upgraded
}
public enum LevelType {
        speed,
        size
}
/// <summary>
/// Values count from 0, so aa is 0 and en is 4. A default or unset Locale is therefore aa, not en.
/// </summary>
public enum Locale {
        aa,
        cn_s, //simp
        cn_t, //trad
        de, //ger
        en, //eng
        jp, //jap
        kr, //kor
        ru //rus
}
public enum PowerupType {
        ad, //watch ad
        tap,
        ball,
        income, // income boost
        chance_destroy,
        speed_game,
        speed_spawners,
        gravity,
        /// <summary>
        /// Being last, unknown has the highest value. A default or unset PowerupType is ad, not
        /// unknown.
        /// </summary>
        unknown 
}
public enum RewardType {
        bonusBall,
        gems,
        income_passive,
        speed_game,
        speed_spawners
}
public enum Settings {
    sfx,
    music,
    language
}
public enum Side {
        right,
        bottom,
        left,
        top
}
public enum Sound {
        animation_hint,
        animation_shuffle,
        button,
        button_hint,
        button_shuffle,
        chapter_complete,
        coin,
        coin_increase,
        coin_decrease,
        depleted,
        level_complete,
        letter_pop,
        letter_reveal,
        letter_select,
        streak,
        word_success,
        word_fail,
        sfx,
        music
    }
public enum Sprites {
        purple_gem,
        orange_gem,
        coin
}
/// <summary>
/// Members number from 0 in declaration order. Inserting one shifts every later value, so any
/// upgrade stored or serialized as an int would then mean a different upgrade. Add new ones at the
/// end.
/// </summary>
public enum UpgradeType 
{
    earningRate, 
    earningCap, 
    level, 
    spawnerValue, 
    spawnerInterval, 
    playerSpawner,
    tapSize,
    tapType,
    tapDuration,
    randomDoubleBallWorth,
    randomSpawnExtraBall,
    theme,
}
public enum UpgradeTypes {
        spawners,
        levels,
        incomes,
        taps,
        themes
    }
/// <summary>
/// fuscia is 0 and teal is 1, and so on down the list. Inserting or reordering colours changes the
/// number of every colour after that point, so add new ones at the end.
/// </summary>
public enum ValidColor {
        fuscia,
        teal,
        yellow,
        purple,
        green,
        upgradeAvailable,
        active,
        inactive,
        normal,
        activeUnlocked,
        orange,
        red,
        gems,
        gems_light,
        sunset1,
        sunset2,
        sunset3,
        sunset4,
        sunset5,
        sunset6,
        sunset7,
        sunset8,
        sunset9,
        sunset10,
        sunset11,
        sunset12,
        black,
        neon_teal,
        neon_green,
        neon_yellow,
        neon_purple,
        neon_blue,
        white,
        pomegranate, //fruit
        orange_fruit,
        melon,
        kiwi,
        grapefruit,
        grape,
        blueberry,
        blackberry,
        apple,
        cat, //animals
        cow,
        dog,
        goat,
        hamster,
        mouse,
        panda,
        pig,
        penguin,
        rabbit,
        planet1, //planets
        planet2,
        planet3,
        planet4,
        planet5,
        planet6,
        planet7,
        planet8,
        planet9,
        planet10,
        emoji,
        button_gradient,
        gray_green,
        light_yellow,
        seafoam,
        neon_red,
        neon_orange,
        neon_dark_purple,
        neon_fuscia,
        neon_gold,
        obstacles_dark,
        obstacles_light,
        default1,
        default2,
        default3,
        default4,
        default5,
        default6,
        default7,
        default8,
        clownFish,
        crab,
        fish2,
        otter,
        seal,
        seashell1,
        seashell2,
        star,
        turtle,
        urchin,
        zen_pink,
        zen_blue,
        zen_green,
        zen_dark_pink,
        zen_wine,
        zen_dark_green,
        zen_yellow,
        zen_dark_blue,
        zen_light_green,
        zen_turquoise,
        zen_orange
}
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The explicit 0 makes default(Gender), and any field never assigned, read as Unknown.
        /// </summary>
        Unknown = 0, // The value of the Gender is unknown.
        Male, // The value of the Gender is male.
        Female // The value of the Gender is female.
    }
    /// <summary>
    /// The native ad type that an ad loader can request.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate // For making custom native ads.
    }
}
namespace GoogleMobileAds.Common
{
    using System;
    using System.Collections.Generic;
    using GoogleMobileAds.Api;
    /// <summary>
    /// Interface for AdLoader clients.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Occurs when ad loader fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when a <c>CustomNativeTemplateAd</c> is received.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for custom native template clients.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template id of the ad's format.
        /// </summary>
        /// <returns>The template id.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the image asset by its key as a byte array.
        /// </summary>
        /// <returns>The image asset as a byte array.</returns>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the names of all the available assets.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text asset by its key.
        /// </summary>
        /// <returns>The text asset.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs a click on an asset specified by its key.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Should be invoked by the developer when there has been an impression.
        /// </summary>
        void RecordImpression();
    }
}
