/*
 * Checks what the game does across starts, pauses, resumes and quits: reminders on leaving, the
 * HUD on new and loaded saves, the header fitted to the safe area, consent panels by region, when
 * saves are written and what they restore, reloads after long absences or a new version, analytics
 * calls, and saved sound settings. Fresh.Data gives each test its own save folder, and
 * Fresh.Restart or PlayerLoop.Reset starts a new game on it, so the save files carry state across
 * runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;
using Xunit;

public class LifecycleTests
{
    [Fact]
    public void RemindersAreScheduledWhenTheGameIsLeftAndClearedAtTheNextStart()
    {
        Fresh.Data();
        Fresh.Game();
        // Start-up registers for at least one notification type and schedules nothing while the
        // game is in front.
        Assert.NotEqual(NotificationType.None, NotificationServices.enabledNotificationTypes);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);

        // However often the game is left, each reminder is there once.
        PlayerLoop.SendApplicationPause(true);
        PlayerLoop.SendApplicationPause(false);
        // A pause, a resume and a second pause, yet the list below holds seven entries, not
        // fourteen.
        PlayerLoop.SendApplicationPause(true);
        LocalNotification[] reminders = NotificationServices.scheduledLocalNotifications;
        // Days to each fire date are rounded, so the seconds between scheduling and this check
        // still give whole days.
        Assert.Equal(new[] { 1, 2, 3, 4, 7, 14, 30 }, reminders.Select(r => (int)Math.Round((r.fireDate - DateTime.Now).TotalDays)));
        Assert.All(reminders, r => Assert.Equal("Collect your earnings!", r.alertBody));

        // Restart quits and starts again; whatever was scheduled by then, the new start leaves
        // none.
        Fresh.Restart(1);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
    }

    [Fact]
    public void StartUpShowsTheHudOnAFreshSaveAndOnAnExistingOne()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        Assert.False(Commands.Find("Canvas/Panel Overlay").activeSelf);
        Assert.Equal(1f, Commands.Find("Canvas/Panel UI").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        // A new save begins with 10 currency and no income.
        Assert.Equal("10", Fresh.Text("Text Panel Currency/Text Currency"));
        Assert.Equal("(0/s)", Fresh.Text("Text Panel Currency Rate/Text Currency Rate"));

        // 10 to start plus 1224 gives 1234, shown below as "1,234".
        game.currency.Add(1224, true);
        game.player.persistentData.Gems = 30;
        game.player.data.PrestigeValue = 3;
        game = Fresh.Restart();
        Assert.Equal("1,234", Fresh.Text("Text Panel Currency/Text Currency"));
        Assert.Equal("30", Fresh.Text("Text Panel Gems/Text Gems"));
        Assert.Equal("3", Fresh.Text("Text Panel Prestige Value/Text Prestige Value"));
        Assert.True(game.start);
    }

    [Fact]
    public void TheHeaderMakesRoomForANotchAtTheTop()
    {
        Fresh.Data();
        Rect screen = Screen.safeArea;
        try
        {
            // A notch of 120 px at the top, a home indicator of 50 px at the bottom.
            Screen.safeArea = new Rect(0, 50, 1080, 1750);
            Fresh.Game();
            RectTransform header = Commands.Find("Canvas/Panel UI/Header").GetComponent<RectTransform>();
            // On a 1920-px-high screen the rect's top is at 50 + 1750 = 1800, leaving 120 px; the
            // header gets 4% of 1920 = 76.8 plus those 120, 196.8 in all.
            Assert.Equal(0.04f * 1920 + 120, header.sizeDelta.y, 3);
        }
        finally
        {
            // safeArea is static, so the original is put back for the tests that follow.
            Screen.safeArea = screen;
        }
    }

    [Fact]
    public void ConsentPanelsShowWhereTheRegionNeedsThemAndTheAnswersAreSaved()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Fresh.Data();
            GameManager game = Fresh.Game();
            // Under de-DE the game does not start until consent is given.
            Assert.False(game.start);
            Assert.True(Commands.Find("Panel Consent/Panel Foreground/Panel First").activeInHierarchy);
            // Button Left leads to the second panel, whose left toggle starts on.
            Commands.Click("Panel First/Button Left");
            Assert.True(Commands.Find("Panel Second/Toggle Left").GetComponent<Toggle>().isOn);
            // Turning the left toggle off is what stores advertising as false below, while
            // analytics stays true.
            Commands.Run("toggle Panel Second/Toggle Left off");
            Commands.Click("Panel Second/Button Right");
            PlayerLoop.Run(0.5f);
            Assert.True(game.start);
            Assert.False(Commands.Find("Canvas/Panel Consent").activeSelf);

            game = Fresh.Restart();
            Assert.True(game.start);
            Assert.False(Commands.Find("Canvas/Panel Consent").activeSelf);
            Assert.True(game.player.persistentData.DataConsent["asked"]);
            Assert.False(game.player.persistentData.DataConsent["advertising"]);
            Assert.True(game.player.persistentData.DataConsent["analytics"]);

            // "Agree & Play" on the first panel agrees to both.
            Fresh.Data();
            game = Fresh.Game();
            Commands.Click("Panel First/Button Right");
            Assert.True(game.player.persistentData.DataConsent["advertising"]);
            Assert.True(game.player.persistentData.DataConsent["analytics"]);

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Fresh.Data();
            game = Fresh.Game();
            Assert.True(game.start);
            Assert.False(Commands.Find("Canvas/Panel Consent").activeSelf);
            // NeedConsent reads the current culture at each call, so switching to en-GB after
            // start changes its answer.
            Assert.False(game.consentMenuManager.NeedConsent());
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            Assert.True(game.consentMenuManager.NeedConsent());
            // Bulgaria, Iceland and Liechtenstein also need consent, the last two being EEA rather
            // than EU members.
            Assert.All(new[] { "bg-BG", "is-IS", "de-LI" }, name =>
            {
                CultureInfo.CurrentCulture = new CultureInfo(name);
                Assert.True(game.consentMenuManager.NeedConsent());
            });
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheGameSavesOnPauseEveryFewMinutesAndOnGemChangesAndLoadsItAllBack()
    {
        string folder = Fresh.Data();
        GameManager game = Fresh.Game();
        Fresh.BuyFirstSpawner();
        PlayerLoop.Run(100);
        // 15 s of start plus 100 s of play have not reached the periodic save; 20 s more have.
        Assert.False(File.Exists(Path.Combine(folder, "data_0.json")));
        PlayerLoop.Run(20);
        Assert.True(File.Exists(Path.Combine(folder, "data_0.json")));
        // That save writes only data_0.json; adding gems writes the persistent file at once.
        Assert.False(File.Exists(Path.Combine(folder, "data_persistentData.json")));
        game.gemsManager.Add(5);
        Assert.True(File.Exists(Path.Combine(folder, "data_persistentData.json")));

        PlayerLoop.Run(3);
        int balls = Commands.Find("Balls").GetComponentsInChildren<BallController>().Count(b => b.IsAlive());
        Assert.True(balls > 0);
        double currency = game.currency.GetDouble();
        // Only the pause saves here: Reset drops the engine without the quit that Restart sends.
        PlayerLoop.SendApplicationPause(true);
        PlayerLoop.Reset();
        game = Fresh.Game(0.5f);
        Assert.Equal(currency, game.currency.GetDouble(), 3);
        // The rank bought by BuyFirstSpawner and the 5 gems come back from the save.
        Assert.Equal(1, UpgradeManager.Instance().spawnerUpgrades.Get(0).upgradableObject.rank);
        Assert.Equal(5, game.gemsManager.Get());
        // The saved balls are back where they were.
        Assert.Equal(balls, game.player.data.BallsDataSimple.Count);
        BallController[] restored = Commands.Find("Balls").GetComponentsInChildren<BallController>();
        Assert.All(game.player.data.BallsDataSimple, saved =>
            Assert.Contains(restored, b => Vector3.Distance(b.transform.position, new Vector3(saved.posX, saved.posY, 0)) < 0.5f));
    }

    [Fact]
    public void ResumingReloadsAfterMoreThanThreeMinutesOrWithAnotherVersion()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        GameObject stage = game.levelManager.GetLevel(0);
        PlayerLoop.SendApplicationPause(true);
        // 2.9 minutes since the last save is under the limit, so the stage object survives the
        // resume.
        game.player.data.TimeLastSaved = DateTime.Now.AddMinutes(-2.9);
        Commands.Run("resume");
        PlayerLoop.Run(0.5f);
        // A destroyed object converts to false, so True here means no reload took place.
        Assert.True(stage);

        PlayerLoop.SendApplicationPause(true);
        game.player.data.TimeLastSaved = DateTime.Now.AddMinutes(-3.1);
        Commands.Run("resume");
        PlayerLoop.Run(0.5f);
        // 3.1 minutes away reloads the level: the old stage is destroyed and GetLevel(0) answers a
        // new one.
        Assert.False(stage);
        Assert.Contains(Fresh.Log, l => l.StartsWith("[GameManager] It's been..."));
        stage = game.levelManager.GetLevel(0);
        Assert.True(stage);

        PlayerLoop.SendApplicationPause(true);
        // A saved version other than the running one forces a reload and is overwritten with
        // "1.5.9".
        game.player.persistentData.AppVersion = "1.0.0";
        Commands.Run("resume");
        PlayerLoop.Run(0.5f);
        Assert.False(stage);
        Assert.Contains("[GameManager] New version available... reloading", Fresh.Log);
        Assert.Equal("1.5.9", game.player.persistentData.AppVersion);
    }

    [Fact]
    public void FacebookAndAppsFlyerStartAndUpgradesAdsAndRatingLogEvents()
    {
        Fresh.Data();
        // FB.events and AppsFlyer.calls are static lists that keep entries between tests, so they
        // are emptied first.
        Facebook.Unity.FB.events.Clear();
        AppsFlyer.calls.Clear();
        GameManager game = Fresh.Game();
        Assert.Contains("init <APPSFLYER_DEV_KEY>", AppsFlyer.calls);
        Assert.Contains("ActivateApp", Facebook.Unity.FB.events);
        Fresh.BuyFirstSpawner();
        Assert.Contains(Facebook.Unity.FB.events, e => e.StartsWith("Spawner Unlocked fb_content_id=world_0_spawner_unlocked_0_1"));
        game.adsManager.ShowRewardedVideo(RewardType.gems);
        Assert.Contains(Facebook.Unity.FB.events, e => e.StartsWith("WatchedAd"));
        // Enough currency at once makes the game ask for a rating, logged with the content id
        // "asked".
        game.currency.Add(200000, true);
        Assert.Contains(Facebook.Unity.FB.events, e => e.StartsWith("fb_mobile_rate fb_content_id=asked"));
    }

    [Fact]
    public void TheSavedSoundSettingsApplyToTheAudioAtStart()
    {
        Fresh.Data();
        GameManager game = Fresh.Game();
        game.audioManager.PlaySound(Sound.coin);
        Assert.True(game.audioManager.coin.isPlaying);
        Assert.True(game.audioManager.backgroundMusic.isPlaying);

        // The settings are saved at the quit inside Restart and applied at the next start, so the
        // coin sound and the music stay silent.
        game.player.persistentData.Settings["sfx"] = false;
        game.player.persistentData.Settings["music"] = false;
        game = Fresh.Restart();
        game.audioManager.PlaySound(Sound.coin);
        Assert.False(game.audioManager.coin.isPlaying);
        Assert.False(game.audioManager.backgroundMusic.isPlaying);
    }
}
