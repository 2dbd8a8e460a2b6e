/*
 * Runs a rating prompt panel whose yes, no and close buttons either hide the panel or rate through
 * UIManager. Showing the panel clears other menus and sets the game inactive through GameManager,
 * and hiding it sets the game active again. Opening and closing play a short DOTween punch scale,
 * and on close the panel is deactivated 0.2 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class RateMenuManager : MonoBehaviour
{
    public GameObject menuPanel;
    public GameObject closeButton;
    private Tweener _menuPunchAnimation = null;
    private bool isActive = false;

    private Button[] _buttons;
    private Button yesButton;
    private Button noButton;
    static private RateMenuManager rateMenuManager;

    /// <summary>
    /// Caches the first RateMenuManager found in the scene. If there is none, it logs an error and
    /// returns null, and the next call searches again.
    /// </summary>
    static public RateMenuManager Instance()
    {
        if (!rateMenuManager)
        {
            rateMenuManager = FindObjectOfType(typeof(RateMenuManager)) as RateMenuManager;
            if (!rateMenuManager)
            {
                Debug.LogError("There needs to be one active RateMenuManager script on a GameObject in your scene.");
            }
        }

        return rateMenuManager;
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }

    public void Setup()
    {
        SetupButtons();
    }

    void SetupButtons()
    {
        // These chained Find calls depend on exact child names. A renamed child makes the chain
        // throw instead of returning a button.
        noButton = menuPanel.transform.Find("Panel View").Find("Panel Content").Find("Buttons").Find("Panel Button No").Find("Button No").GetComponent<Button>();
        yesButton = menuPanel.transform.Find("Panel View").Find("Panel Content").Find("Buttons").Find("Panel Button Yes").Find("Button Yes").GetComponent<Button>();

        UpdateButtonListeners();
    }

    private void UpdateButtonListeners()
    {
        closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
        closeButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowMenuPanel(false);
        });

        // The backdrop button's listeners are cleared and none are added, so clicking it does
        // nothing.
        menuPanel.transform.Find("Button Background").GetComponent<Button>().onClick.RemoveAllListeners();

        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() => 
        {
            ShowMenuPanel(false);
        });

        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(() =>
        {
            RateGame();
        });
    }

    public void ShowMenuPanel(bool active)
    {
        if (active)
        {
            // Other menus are cleared only when opening, never when closing.
            UIManager.Instance().menus.ClearMenus(1);
        }

        isActive = active;

        Debug.Log("[RateMenuManager] ShowMenuPanel");
        GameManager.manager.SetGameActive(!active);

        StartCoroutine(AnimatePanel(active));
    }

    void RateGame()
    {
        Debug.Log("[RateMenuManager] User Agreed to Rate");
        UIManager.Instance().RateGame();
        ShowMenuPanel(false);
    }

    IEnumerator AnimatePanel(bool active)
    {
        Debug.Log("[RateMenuManager] Animate Panel");

        if (active)
        {
            menuPanel.SetActive(active);

            // A new punch starts only when no earlier one is still running, so rapid toggles do
            // not stack scale tweens.
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
            {
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }

            yield return null;
        }
        else
        {
            // close transition.
            if (_menuPunchAnimation == null || !_menuPunchAnimation.active)
            {
                _menuPunchAnimation = menuPanel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            }
            // The panel is deactivated after 0.2 seconds, before the 0.25 second punch has
            // finished.
            yield return new WaitForSeconds(0.2f);
            menuPanel.SetActive(active);
        }
    }
}
