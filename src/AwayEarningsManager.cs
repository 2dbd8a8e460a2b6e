/*
 * Drives the away-earnings popup. Setup looks up the panel's buttons and texts by child name,
 * stores them in an AwayEarningsPanel and wires the two collect buttons. The setter methods and
 * AnimatePanel then work on those stored references. AnimatePanel shows or hides the panel with a
 * background fade and a scale punch, and enables the double-collect button only when the gem cost
 * can be met. Setup has to run before any other public method, since they all dereference the
 * panel it builds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AwayEarningsManager : MonoBehaviour
{
    public GameObject panelEarnings;

    /// <summary>
    /// Built in SetupPanelAwayEarnings and null until Setup runs, so every setter throws if called
    /// earlier.
    /// </summary>
    private AwayEarningsPanel awayEarnings;
    private bool isActiveMenu;

    public bool IsActiveMenu { get { return isActiveMenu; } }

    public void Setup()
    {
        SetupPanelAwayEarnings();
        UpdateButtonListeners();
    }

    /// <summary>
    /// This is a coroutine and does nothing unless iterated, for example through StartCoroutine.
    /// Opening activates the panel before tweening so the punch is visible. Closing tweens, waits
    /// 0.2 s, then deactivates, so most of the 0.25 s punch plays before the panel disappears.
    /// </summary>
    public IEnumerator AnimatePanel(bool active)
    {
        int gemsDoubleCost = 100;

        Debug.Log("[UI] Animate Panel");
        isActiveMenu = active;
        if (active)
        {
            awayEarnings.panel.SetActive(active);

            UIManager.Instance().ShowBackground(awayEarnings.panel.GetComponent<Image>(), active, 0.5f);
            awayEarnings.panel.transform
                .DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);

            // The x2 button is interactable only when gemsManager.Enough accepts the 100-gem cost
            // above. Otherwise it stays visible but cannot be pressed.
            SetButton2Active(GameManager.manager.gemsManager.Enough(gemsDoubleCost));
            yield return null;
        }
        else
        {
            UIManager.Instance().ShowBackground(awayEarnings.panel.GetComponent<Image>(), active, 0.25f);

            awayEarnings.panel.transform.DOPunchScale(new Vector3(0.03f, 0.03f, 0.03f), 0.25f, 5, 1);
            yield return new WaitForSeconds(.2f);
            awayEarnings.panel.SetActive(active);
        }
    }

    public void SetButton1Text(string text)
    {
        awayEarnings.textCollect.text = text;
    }

    public void SetButton2Text(string text)
    {
        awayEarnings.textCollectx2.text = text;
    }

    public void SetButton2Active(bool active)
    {
        awayEarnings.buttonCollectx2.interactable = active;
    }

    public void SetAwayEarningsText(string text)
    {
        awayEarnings.textCurrency.text = text;
    }

    private void SetupPanelAwayEarnings()
    {
        awayEarnings = new AwayEarningsPanel();
        awayEarnings.panel = this.panelEarnings;

        // Transform.Find returns null for a missing child, so renaming any object on these
        // hierarchy paths makes the chained calls throw.
        Transform buttonPanel = panelEarnings.transform.Find("Panel View").Find("Panel Buttons");

        awayEarnings.buttonCollect = buttonPanel.Find("Button Collect").GetComponent<Button>();
        awayEarnings.textCollect = buttonPanel.Find("Button Collect").Find("Text").GetComponent<Text>();
        awayEarnings.buttonCollectx2 = buttonPanel.Find("Button Collectx2").GetComponent<Button>();
        awayEarnings.textCollectx2 = buttonPanel.Find("Button Collectx2").Find("Text").GetComponent<Text>();
        awayEarnings.textTitle = panelEarnings.transform.Find("Panel View").Find("Text Title").GetComponent<Text>();
        awayEarnings.textSub = panelEarnings.transform.Find("Panel View").Find("Text Sub").GetComponent<Text>();
        awayEarnings.textCurrency = panelEarnings.transform.Find("Panel View").Find("Text Currency").GetComponent<Text>();
    }

    private void UpdateButtonListeners()
    {
        // Clearing first keeps repeated Setup calls from stacking duplicate Collect handlers on
        // the same button.
        awayEarnings.buttonCollect.onClick.RemoveAllListeners();
        awayEarnings.buttonCollect.GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.manager.currency.collectionManager.Collect(false);
        });

        awayEarnings.buttonCollectx2.onClick.RemoveAllListeners();
        awayEarnings.buttonCollectx2.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The only difference from the plain button is passing true to Collect.
            GameManager.manager.currency.collectionManager.Collect(true);
        });
    }

    void Start()
    {
        this.isActiveMenu = false;
    }
}
