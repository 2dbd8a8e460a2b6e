/*
 * Runs the money ball reward popup. Setup caches hard-coded child nodes and wires the close,
 * background and collect buttons. ShowMenuPanel opens or closes the panel while pausing or
 * resuming the game, and opening it starts a poll that enables the watch button once a rewarded
 * video is ready. UpdateReward sets the payout shown, and collecting grants it through
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;
using UnityEngine.Events;

public class MoneyBallPanelManager : MonoBehaviour{

	public GameObject menuPanel; //Reference to the Menu
	public GameObject closeButton;
	public GameObject watchButton;

	Tweener _menuPunchAnimation;

	private bool isActive;


	private static MoneyBallPanelManager moneyBallPanelManager;

	private double _currReward;

	//Hard Coded Nodes
	private Button _watch;
	private Text _watchText;
	private Text _moneyText;

	/// <summary>
	/// Fraction of the full payout paid on a normal collect; Setup sets it to 0.1, and
	/// AwardCurrency divides by it to recover the full amount.
	/// </summary>
	private double _partialReward;
	private static double _mult = 500;

	/// <summary>
	/// Searches with FindObjectOfType only while the cache is empty, so later calls reuse the
	/// result; with none in the scene it logs an error and returns null.
	/// </summary>
	public static MoneyBallPanelManager Instance(){       
		if (!moneyBallPanelManager) {
			moneyBallPanelManager = FindObjectOfType (typeof(MoneyBallPanelManager))as MoneyBallPanelManager;
			if (!moneyBallPanelManager)
				Debug.LogError ("There needs to be one active MoneyBallPanelManager script on a GameObject in your scene.");
		}

		return moneyBallPanelManager;
	}

    public bool IsActive {
        get {
            return isActive;
        }
    }

	/// <summary>
	/// Must run before the panel opens or a reward is shown, because SetWatchText and UpdateReward
	/// use the nodes cached here; a renamed child makes the Find chain throw a
	/// NullReferenceException.
	/// </summary>
	public void Setup(){
		_moneyText = menuPanel.transform.Find ("Panel View").Find("Panel Content").Find("Text Sub 2").GetComponent<Text> ();
		_watch = watchButton.GetComponent<Button> ();
		_watchText = watchButton.GetComponentInChildren<Text>();
		_partialReward = 0.1;

		SetupButtons ();
	}

	private void SetupButtons(){
		UpdateButtonListeners ();
	}

	/// <summary>
	/// Each button is cleared before its handler is added so repeated Setup calls don't stack
	/// duplicate handlers; RemoveAllListeners leaves listeners set in the Inspector in place.
	/// </summary>
	private void UpdateButtonListeners(){

		//Close the menu
		closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
		closeButton.GetComponent<Button>().onClick.AddListener(() => { ShowMenuPanel(false);});
        //Close the menu
        menuPanel.transform.Find("Button Background").GetComponent<Button>().onClick.RemoveAllListeners();
        menuPanel.transform.Find("Button Background").GetComponent<Button>().onClick.AddListener(() => { ShowMenuPanel(false); });

		Button collect = menuPanel.transform.Find ("Panel View").Find ("Panel Content").Find ("Panel Buttons").Find ("Button Collect").GetComponent<Button> ();
        collect.onClick.RemoveAllListeners ();
        collect.onClick.AddListener (() => { ShowMenuPanel (false); });

		// Passes false, so a collect pays only the partial reward.
		collect.onClick.AddListener (() => { RewardUser( false ); });
	}

	public void ShowMenuPanel(bool active){
        if(active) {
            UIManager.Instance().menus.ClearMenus(1);
            UpdateInteractable();
        }

        isActive = active;
        Debug.Log("[MoneyBallPanelManager] ShowMenuPanel");
		// Gameplay stops while the panel is shown and resumes when it closes.
		GameManager.manager.SetGameActive (!active);
        StartCoroutine(AnimatePanel(active));
    }

    public void UpdateReward(double worth) {
        double mult = 300;
        // Example: a currency rate of 50 gives 50 × 300 × 0.1 = 1500, the amount a collect pays.
        _currReward = GameManager.manager.player.data.CurrencyRateDouble * mult * _partialReward;
        _moneyText.text = GameManager.manager.currencyConverter.ReturnNumber(_currReward);
    }

	public void RewardUser( bool fullReward ){

        AwardCurrency(fullReward);
        
		ShowMenuPanel (false);
	}

    public IEnumerator CheckRewardedVideoReady() {

        string loadingText = LocalizationManager.Instance().GetLocalizedValue("loading");
        string freeText = LocalizationManager.Instance().GetLocalizedValue("free");
        string watchText = LocalizationManager.Instance().GetLocalizedValue("watch");

        SetWatchText(false, loadingText);

        // Polls every 0.25 seconds for up to 30 checks, about 7.5 seconds, keeping the watch
        // button disabled until an ad is ready.
        int countMax = 30;
        int count = 0;

        SetWatchText(false, loadingText);

        while (count < countMax) {
            yield return new WaitForSeconds(0.25f);
            count++;

            if (AdsManager.Instance().IsRewardedVideoReady()) {
                SetWatchText(true, watchText);
                break;
            }

            if (count == countMax - 1) {
                SetWatchText(false, "???");
            }
        }
    }

    private void AwardCurrency(bool fullReward) {
        Vector3 loc = transform.position;

        // Nothing is paid while the reward is zero, as before UpdateReward has run.
        if (_currReward > 0) {
            double award = _currReward;

            // Dividing by 0.1 gives ten times the partial amount, so 1500 becomes 15000.
            if (fullReward)
                award = _currReward / _partialReward;

            GameManager.manager.AddCurrency(award, loc);
        }
    }

    private void Purchase() {
        if (GameManager.manager.gemsManager.Enough(100)) {
            GameManager.manager.gemsManager.Purchase(100);
            RewardUser(true);
        }
    }

    private void WatchAd() {
        AdsManager.Instance().ShowRewardedVideo(RewardType.bonusBall);
    }

    private void UpdateInteractable() {
        watchButton.GetComponent<Button>().onClick.RemoveAllListeners();
        watchButton.GetComponent<Button>().onClick.AddListener(() => { WatchAd(); });

        StartCoroutine(CheckRewardedVideoReady());
    }

    private void SetWatchText(bool active, string text) {
        _watch.interactable = active;
        _watchText.text = text;
    }

    IEnumerator AnimatePanel(bool active){
        Debug.Log("[MoneyBallPanelManager] Animate Panel");
        if (active) {
            menuPanel.SetActive(active);

            // Skips a new punch while one is still playing so the scale tweens don't overlap.
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1f);

            yield return null;
        }
        else {
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1f);

            // Waits 0.2 seconds so most of the 0.25 second punch shows before the panel is hidden.
            yield return new WaitForSeconds(0.2f);
            menuPanel.SetActive(active);
        }
   }

}
