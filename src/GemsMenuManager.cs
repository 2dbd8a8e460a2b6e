/*
 * Runs the gems and power-up menu. Setup fixes the free-gem thresholds and wires the close and
 * reward buttons. SetActive opens or closes the panel, refreshes the gem count and flips what the
 * reward button does next. While the menu is open, the watch-ad slot offers a free grant when
 * lifetime gems are under 300 or 480 minutes have passed since the stored freeGems time; otherwise
 * it polls until a rewarded video is ready. HandleButtonClicked maps a button index through a
 * fixed order to a power-up type, then grants gems, shows an ad or buys the power-up for 100 gems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemsMenuManager : MonoBehaviour
{
    public GameObject rewardButton;
    public GameObject earningsPanelGameObject;
    public AdsPanelManager adsPanelManager;
    public Text text_gems;

    private EarningsPanel earningsPanel;
    /// <summary>
    /// Holds the last punch tween. AnimatePanel skips a new fade and punch while this one is still
    /// playing.
    /// </summary>
    private Tweener _menuPunchAnimation;
    private bool isActiveMenu;
    private CountdownTimer rewardTimerBallValue;
    private CountdownTimer rewardTimerSpeedSpawners;
    private int _freeGemsLifetime;
    private int _rewardedVideoGems;
    private int _panelNumber;
    /// <summary>
    /// Minutes that must pass after the stored freeGems time before the timer path allows another
    /// free grant; 480 minutes is eight hours.
    /// </summary>
    private double _freeGemsTimeSpan;
    private string _freeGemsTimerString;

    public bool IsActiveMenu { get { return isActiveMenu; } }

    public void Setup()
    {
        // Lifetime-gem count below which the watch-ad slot is always free.
        _freeGemsLifetime = 300;
        _freeGemsTimeSpan = 480;
        _rewardedVideoGems = 100;
        _panelNumber = 3;
        _freeGemsTimerString = "freeGems";

        adsPanelManager.Setup();
        SetupEarningsPanel();
        // Passing true makes the first reward-button click open the menu.
        UpdateRewardButton(true);
    }

    public CountdownTimer GetRewardTimerBallValue()
    {
        return rewardTimerBallValue;
    }

    public CountdownTimer GetRewardTimerSpeedSpawners()
    {
        return rewardTimerSpeedSpawners;
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            CheckRewardedVideoReady();
            UIManager.Instance().menus.ClearMenus(_panelNumber);

            if (GameManager.manager.tutorialManager.IsActive())
            {
                GameManager.manager.tutorialManager.HitPowerupButton();
            }
        }

        // This check runs on both opening and closing.
        if (GameManager.manager.adsManager.mopub.IsGdprApplicable())
        {
            GameManager.manager.adsManager.mopub.HandleGDPR();
        }

        // Set before the coroutine starts, so IsActiveMenu reflects the request at once. Passing
        // !active to UpdateRewardButton makes the reward button toggle: after opening it closes
        // the menu, and after closing it opens it.
        isActiveMenu = active;
        StartCoroutine(AnimatePanel(active));
        UpdateRewardButton(!active);
        UpdateGems();
        adsPanelManager.SetActive(active);
    }

    /// <summary>
    /// Polls every 2 s for up to 30 tries, about 60 s. A ready video enables the button with the
    /// localized watch text and stops the loop. On the 29th failed try, about 58 s in, only the
    /// text changes to a fallback string, and one last try follows.
    /// </summary>
    public IEnumerator WaitForVideoLoaded()
    {
        string _watchText = LocalizationManager.Instance().GetLocalizedValue("watch");
        int countMax = 30;
        int count = 0;

        while (count < countMax)
        {
            yield return new WaitForSeconds(2f);
            count++;
            if (AdsManager.Instance().IsRewardedVideoReady())
            {
                SetWatchText(true, _watchText);
                break;
            }
            else if (count == (countMax - 1))
            {
                adsPanelManager.SetWatchAdText("???");
            }
        }
    }

    public void CheckRewardedVideoReady()
    {
        string _loading = LocalizationManager.Instance().GetLocalizedValue("loading");
        string _free = LocalizationManager.Instance().GetLocalizedValue("free");

        // Loading
        SetWatchText(false, _loading);

        // The button starts disabled with the loading text. A free grant enables it at once;
        // otherwise WaitForVideoLoaded enables it when an ad is ready. Each call starts a new
        // polling coroutine and leaves earlier ones running.
        if (CheckFreeGems())
        {
            SetWatchText(true, _free);
        }
        else
        {
            StartCoroutine(WaitForVideoLoaded());
        }
    }

    public void UpdateGems()
    {
        Debug.Log("[GMM] Update Gems: " + GameManager.manager.gemsManager.Get());
        text_gems.text = GameManager.manager.gemsManager.Get().ToString();
        adsPanelManager.PublicUpdateButtons();
    }

    public void HandleButtonClicked(int index)
    {
        // Every power-up, including the default case, costs the same 100 gems.
        int GEM_COST = 100;
        PowerupType powerUpType = GetButtonType(index);

        // Index 0 maps to the ad slot. The free path restarts the 480-minute timer before granting
        // _rewardedVideoGems (100 gems). Both paths disable the button, which blocks repeat clicks
        // while the grant or ad is pending.
        if (powerUpType == PowerupType.ad)
        {
            if (CheckFreeGems())
            {
                UpdateFreeGemsTimer();
                adsPanelManager.SetWatchAdInteractable(false);
                GameManager.manager.rewardGemsPanelManager.SetActive(_rewardedVideoGems);
            }
            else
            {
                adsPanelManager.SetWatchAdInteractable(false);
                GameManager.manager.adsManager.ShowRewardedVideo(RewardType.gems);
            }
        }
        else
        {
            int amount;
            switch (powerUpType)
            {
                case PowerupType.income:
                    amount = GEM_COST;
                    break;

                case PowerupType.speed_spawners:
                    amount = GEM_COST;
                    break;

                case PowerupType.gravity:
                    amount = GEM_COST;
                    break;

                case PowerupType.chance_destroy:
                    amount = GEM_COST;
                    break;

                // Also reached for PowerupType.unknown, so an out-of-range index still calls
                // TryToPurchase with 100.
                default:
                    amount = GEM_COST;
                    break;
            }
            PowerupManager.Instance().TryToPurchase(powerUpType, amount);
        }
    }

    public PowerupType GetButtonType(int index)
    {
        List<PowerupType> buttonOrder = GetButtonOrder();
        // Indices 0 to 4 follow GetButtonOrder; 5 and above give PowerupType.unknown.
        return index < buttonOrder.Count ? buttonOrder[index] : PowerupType.unknown;
    }

    public List<PowerupType> GetButtonOrder()
    {
        // A new list is built on each call. A type's position in it is the index that
        // HandleButtonClicked receives.
        List<PowerupType> buttonOrder = new List<PowerupType>();

        buttonOrder.Add(PowerupType.ad);
        buttonOrder.Add(PowerupType.income);
        buttonOrder.Add(PowerupType.speed_spawners);
        buttonOrder.Add(PowerupType.gravity);
        buttonOrder.Add(PowerupType.chance_destroy);

        return buttonOrder;
    }

    private bool CheckFreeGems()
    {
        // Example: 250 lifetime gems is under 300, so the grant is free whatever the timer says.
        bool freeGemsLifetime = GameManager.manager.gemsManager.GetLifetime() < _freeGemsLifetime;
        // Evaluated even when the lifetime test already passes, so this call can still seed the
        // timer entry.
        bool freeGemsTimer = CheckFreeGemsTimer();

        return freeGemsLifetime || freeGemsTimer;
    }

    private void UpdateFreeGemsTimer()
    {
        GameManager.manager.player.data.Timers[_freeGemsTimerString] = System.DateTime.Now;
    }

    private bool CheckFreeGemsTimer()
    {
        // On the first check there is no entry, so the current time is stored and false is
        // returned. The timer path therefore first becomes free 480 minutes after that check.
        bool containsKey = GameManager.manager.player.data.Timers.ContainsKey(_freeGemsTimerString);
        bool elapsed = false;

        if (containsKey)
        {
            TimeSpan ts = System.DateTime.Now - GameManager.manager.player.data.Timers[_freeGemsTimerString];

            // Example: a time stored 9 hours ago gives 540 minutes, which is over 480, so the
            // grant is free.
            if (ts.TotalMinutes > _freeGemsTimeSpan)
            {
                elapsed = true;
            }
        }
        else
        {
            UpdateFreeGemsTimer();
        }
        return containsKey && elapsed;
    }

    private void SetWatchText(bool active, string text)
    {
        Debug.Log("[GMM] Set Watch Text: " + active + " " + text);
        adsPanelManager.SetWatchAdText(text);
        adsPanelManager.SetWatchAdInteractable(active);
    }

    private void SetupEarningsPanel()
    {
        this.earningsPanel = new EarningsPanel();
        this.earningsPanel.panel = this.earningsPanelGameObject;

        // Both the close button and the background button close the menu. Listeners are cleared
        // first so repeated Setup calls don't stack handlers.
        earningsPanelGameObject.transform.Find("Panel View").Find("Button Close").GetComponent<Button>().onClick.RemoveAllListeners();
        earningsPanelGameObject.transform.Find("Panel View").Find("Button Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            SetActive(false);
        });
        earningsPanelGameObject.transform.Find("Button Background").GetComponent<Button>().onClick.RemoveAllListeners();
        earningsPanelGameObject.transform.Find("Button Background").GetComponent<Button>().onClick.AddListener(() =>
        {
            SetActive(false);
        });
    }

    private void UpdateRewardButton(bool active)
    {
        // The new closure captures this call's active value, and clearing first leaves only that
        // one handler.
        rewardButton.GetComponent<Button>().onClick.RemoveAllListeners();
        rewardButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            SetActive(active);
        });
    }

    private IEnumerator AnimatePanel(bool active)
    {
        Debug.Log("[UI] Animate Panel");
        if (active)
        {
            earningsPanel.panel.SetActive(active);

            // While a punch is still running, a repeat open skips the fade and tween but still
            // activates the panel.
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
            {
                UIManager.Instance().ShowBackground(earningsPanel.panel.GetComponent<Image>(), active, 0.5f);

                _menuPunchAnimation = earningsPanel.panel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }
            yield return null;
        }
        else
        {
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
            {
                UIManager.Instance().ShowBackground(earningsPanel.panel.GetComponent<Image>(), active, 0.25f);

                _menuPunchAnimation = earningsPanel.panel.transform
                    .DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }

            // The 0.2 s wait lets most of the 0.25 s punch play before the panel is deactivated.
            yield return new WaitForSeconds(.2f);
            earningsPanel.panel.SetActive(active);
        }
    }

    // Use this for initialization
    void Start()
    {
        isActiveMenu = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
