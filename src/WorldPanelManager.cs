using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class WorldPanelManager : MonoBehaviour {

    public GameObject menuPanel;
	public GameObject closeButton;

	public GameObject menuButton;

    /// <summary>
    /// Cached by Instance(). Unity's overloaded bool test treats a destroyed object as missing, so
    /// a stale reference triggers a fresh search.
    /// </summary>
    private static WorldPanelManager worldPanelManager;

	private bool isActive;

	private DG.Tweening.Tweener _menuPunchAnimation;
    private List<GameObject> _worlds;

	private float _BUTTONXSCALE = 1.2f;

    public static WorldPanelManager Instance()   {
        if (!worldPanelManager)   {
            worldPanelManager = FindObjectOfType(typeof (WorldPanelManager)) as WorldPanelManager;
            if (!worldPanelManager)   {
                // This only logs an error; the caller still receives null.
                Debug.LogError ("There needs to be one active WorldPanelManager script on a GameObject in your scene.");
            }
        }
        return worldPanelManager;
    }

    public bool IsActive{
        get
        {
            return isActive;
        }
    }

    public void Setup () {
        _worlds = new List<GameObject>();

        Transform _worldsTransform = menuPanel.transform.Find("Panel View").transform.Find("Panel Content").transform.Find("Worlds");

        // GetComponentsInChildren also returns the root and deeper descendants, and it skips
        // inactive objects by default. The parent test keeps only direct children, in sibling
        // order, so an inactive world shifts the indices used below.
        foreach (var g in _worldsTransform.GetComponentsInChildren<Transform>())
        {
            if (g.parent == _worldsTransform)
            {
                _worlds.Add(g.gameObject);
            }
        }

        SetupButtons();
		CheckDisplay ();
    }

    private void SetupButtons () {
 
        UpdateButtonListeners();
    }

    private void UpdateButtonListeners () {

        // Clearing before adding keeps repeated Setup calls from stacking duplicate handlers. This
        // needs at least two world entries.
        closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        closeButton.GetComponent<Button>().onClick.AddListener(() => { ShowMenuPanel(false); } );

        _worlds[0].GetComponent<Button>().onClick.RemoveAllListeners();
        _worlds[0].GetComponent<Button>().onClick.AddListener(() => { SwitchToWorld(0); } );

        _worlds[1].GetComponent<Button>().onClick.RemoveAllListeners();
        _worlds[1].GetComponent<Button>().onClick.AddListener(() => { SwitchToWorld(1); } );

    }

    private void SwitchToWorld (int destination) {

        print("SWITCHING WORLDS TO : " + destination);
        // Choosing the current world only closes the panel.
        if (destination != GameManager.manager.player.persistentData.CurrentWorld)
            WorldManager.Instance().SwitchToWorld(destination);
        ShowMenuPanel(false);

    }


    private void ShowButton (int destination) {

        print("SHOWINGBUTTON: " + destination);

        int _i = 0;

        foreach(GameObject w in _worlds)
        {
            if(_i == destination)
            {
                // The chosen world's button grows to 1.2 wide over 0.4 s, while the others
                // collapse to zero width over 0.1 s.
                w.transform.Find("Button").GetComponent<Transform>().DOScaleX(_BUTTONXSCALE, 0.4f);
            }
            else
            {
                w.transform.Find("Button").GetComponent<Transform>().DOScaleX(0, 0.1f);
            }

            _i++;
        }

    }

    public void ShowMenuPanel(bool active) {
        if(active)
        {
            UIManager.Instance().menus.ClearMenus(1);
        }

        isActive = active;

        Debug.Log("[WorldPanelManager] ShowMenuPanel");

        // The game is set inactive for as long as the panel is open.
        GameManager.manager.SetGameActive(!active);

        StartCoroutine (AnimatePanel(active));
    }


    IEnumerator AnimatePanel(bool active) {

        Debug.Log("[MoneyBallPanelManager] Animate Panel");

        if (active) {

            menuPanel.SetActive(active);
            // A punch that is still running is not restarted, so punches never overlap.
            if(_menuPunchAnimation == null || !_menuPunchAnimation.active)
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(.03f, .03f, .03f), .25f, 5, 1);

            yield return null;
        } else {

            if(_menuPunchAnimation == null || !_menuPunchAnimation.active)
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(.03f, .03f, .03f), .25f, 5, 1);

            // Waits 0.2 s of the 0.25 s punch before hiding the panel.
            yield return new WaitForSeconds (0.2f);
            menuPanel.SetActive(active);
        }
    }

	public void CheckDisplay () {
        // The lifetime currency must be strictly greater than 1e12. Once that is met the flag is
        // stored, so later checks show the button without testing currency again.
        double _worldUnlockAmount = 1e12;
		if (GameManager.manager.player.persistentData.WorldsMenuUnlocked || GameManager.manager.currency.GetCurrencyLifetime() > _worldUnlockAmount) {
            GameManager.manager.player.persistentData.WorldsMenuUnlocked = true;
			menuButton.SetActive (true);
		} else {
            menuButton.SetActive (false);
		}
	}
}
