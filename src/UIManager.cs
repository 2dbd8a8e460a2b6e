/*
 * Drives the game's HUD. Setup finds text objects by child name and stores them in a StatsBar. The
 * setters then format currency, rate, prestige and gem values through
 * currencyConverter.ReturnNumber. Floating "+amount" texts for awarded currency come from a pool:
 * each shows for 1 s, is deactivated and goes back into a list for the next award. Panels and the
 * overlay fade through CanvasGroup alpha in a coroutine, and DOTween handles the punches, fills
 * and fades. Setup must run before the text setters, isVisible or award texts, because it creates
 * stats_bar, caches Camera.main and allocates the pool list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    public GameObject panelUI;
    public GameObject bottomPanel;
    public GameObject topPanel;
    public GameObject currencyPanel;
    public GameObject speedImage;
    public GameObject reloadButton;

    public GameObject incomeText;
    public GameObject incomeTexts;

    public GameObject panelOverlay;

    public GameObject powerupButton;
    public GameObject menuButton;

    public GameObject prestigeButton;
    public GameObject prestigeMenuButton;

    public Resizer resizer;
    public SpriteManager spriteManager;
    public MenusManager menus;
    private static UIManager uiManager;

    Camera cameraMain;
    StatsBar stats_bar;
    Image spawnerSpeed;
    /// <summary>
    /// Kept so AnimateCurrency does not start a new punch while one is still running.
    /// </summary>
    Tweener _currencyAnimation;
    /// <summary>
    /// Award texts that have finished their display and wait to be reused.
    /// </summary>
    List<GameObject> awardTextsInactive;

    public static UIManager Instance()
    {
        // The same lazy scene lookup as the other managers: it finds the first UIManager, logs an
        // error if there is none, and caches the result.
        if (!uiManager)
        {
            uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;
            if (!uiManager)
                Debug.LogError("There needs to be one active UIManager script on a GameObject in your scene.");
        }

        return uiManager;
    }

    public void SetPanelUIActive(bool active)
    {
        if (active)
        {
            // Showing fades in over 0.5 s and leaves the panel active. Hiding drops alpha to 0 at
            // once and does not deactivate the panel.
            StartCoroutine(FadePanel(panelUI, 0.5f, true, true));
        }
        else
        {
            panelUI.GetComponent<CanvasGroup>().alpha = 0.00f;
        }
    }

    public void SetCurrency(long currency)
    {
        stats_bar.text_currency.GetComponent<Text>().text = GameManager.manager.currencyConverter.ReturnNumber(currency);
    }


    public void SetCurrencyDouble(double currency)
    {
        stats_bar.text_currency.GetComponent<Text>().text = GameManager.manager.currencyConverter.ReturnNumber(currency);
    }

    public void AnimateCurrency()
    {
        // Skips the call while the last punch tween is still active, so repeated income does not
        // stack scale punches.
        if (_currencyAnimation == null || !_currencyAnimation.active)
        {
            _currencyAnimation = stats_bar.text_currency.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 3, 0.5f);
        }
    }

    public bool isVisible(Vector3 position)
    {
        Vector3 screenPoint = cameraMain.WorldToScreenPoint(position);
        Rect rect = cameraMain.pixelRect;
    
        // The comparisons are strict, so a point exactly on an edge of the camera's pixel rect
        // counts as not visible. Depth is ignored, so only the projected x and y decide.
        if (screenPoint.x < rect.xMax && screenPoint.x > rect.xMin && screenPoint.y < rect.yMax && screenPoint.y > rect.yMin)
        {
            return true;
        }
        return false;
    }

    public void ShowAwardCurrency(double amount, Vector3 position)
    {
        // An award whose position is off screen spawns no text.
        if (isVisible(position))
            SpawnAwardText(amount, position);
    }

    public void SetCurrencyRateDouble(List<double> currencyRates)
    {
        double currRate = 0;

        // With more than three entries only the last three are summed; with three or fewer all are
        // summed. For example, [1,2,3,4] gives 2+3+4 = 9, which is converted and wrapped in "("
        // and "/s)".
        if (currencyRates.Count > 3)
        {
            currRate = currencyRates[currencyRates.Count - 1] + currencyRates[currencyRates.Count - 2] + currencyRates[currencyRates.Count - 3];
        }
        else
        {
            foreach (var rate in currencyRates)
            {
                currRate += rate;
            }
        }

        stats_bar.text_currencyRate.GetComponent<Text>().text = "(" + GameManager.manager.currencyConverter.ReturnNumber(currRate) + "/s)";
    }

    public void SetPrestigeValue(double value)
    {
        stats_bar.text_prestigeValue.GetComponent<Text>().text = GameManager.manager.currencyConverter.ReturnNumber(value);
    }

    public void SetGems(int value)
    {
        stats_bar.text_gems.GetComponent<Text>().text = GameManager.manager.currencyConverter.ReturnNumber(value);
    }

    public void Setup()
    {
        Debug.Log("[UIManager] Setup");
        // The stats bar and spawner fill must exist before UpdateText writes into them.
        SetupStatsBar();
        SetupSpawnerSpeed();

        UpdateText();

        menus.Setup();
        resizer.Setup();

        // The camera and the pool list are set here; isVisible and SpawnAwardText depend on them.
        cameraMain = Camera.main;

        awardTextsInactive = new List<GameObject>();
    }

    public void RotateReloadButton()
    {
        StartCoroutine(RotateButton(reloadButton, 360, 10));
    }

    public IEnumerator RotateButton(GameObject button, float degrees, float speed)
    {
        Debug.Log("[UIM] RotateButton");
        Vector3 startAngle = button.transform.eulerAngles;
        float i = 0f;

        // Each physics tick adds speed to the offset i until i passes degrees. LerpAngle moves
        // only a Time.deltaTime fraction from start+i toward start+degrees. With 360 and 10 that
        // is 37 ticks, after which the angle is set to exactly start+degrees.
        while (i <= degrees)
        {
            Vector3 currentAngle = new Vector3(0, 0, Mathf.LerpAngle(startAngle.z + i, startAngle.z + degrees, Time.deltaTime));
            button.transform.eulerAngles = currentAngle;
            i += speed;
            yield return new WaitForFixedUpdate();
        }

        button.transform.eulerAngles = new Vector3(0, 0, startAngle.z + degrees);
        yield return null;
    }

    public void RequestReview()
    {
        //have they asked to rate yet?
        if(GameManager.manager.player.persistentData.AskedToRate == false)
        {
            //show them the rate me panel
            RateMenuManager.Instance().ShowMenuPanel(true);
            
            //and record the fact they've used it up
            GameManager.manager.player.persistentData.AskedToRate = true;

            GameManager.manager.LogFBEvent(FBEvent.Rated, "asked", string.Empty, "asked");
        }
    }

    public void ShowOverlay(bool cover)
    {
        // cover switches only the child named "Image Background"; the overlay itself is always
        // activated.
        panelOverlay.transform.Find("Image Background").gameObject.SetActive(cover);
        panelOverlay.SetActive(true);
    }

    public IEnumerator HideOverlay()
    {
        //delay is here to ensure player has time to see coin load
        yield return new WaitForSeconds(1f);
        // Fades out over 0.5 s, then deactivates the overlay and resets its alpha to 1 for the
        // next ShowOverlay.
        StartCoroutine(FadePanel(panelOverlay, 0.5f, false, false));
    }

    public void ShowBackground(Image image, bool fadein, float duration)
    {
        // Fading in targets alpha 0.4, not full opacity; fading out targets 0.
        float targetAlpha = fadein ? 0.4f : 0;
        image.DOFade(targetAlpha, duration);
    }

    public IEnumerator FadePanel(GameObject panelToFlash, float fadeTime, bool fadeIn, bool active)
    {
        CanvasGroup myGroup = panelToFlash.GetComponent<CanvasGroup>();
        float currFadeTime;

        // currFadeTime runs from 0 up to fadeTime when fading in, or from fadeTime down to 0 when
        // fading out, and alpha is currFadeTime/fadeTime. The loop stops once the value leaves
        // that range.
        if (fadeIn)
        {
            currFadeTime = 0.00f;
        }
        else
        {
            currFadeTime = fadeTime;
        }

        while ((currFadeTime >= 0) && (currFadeTime <= fadeTime))
        {
            if (fadeIn)
            {
                currFadeTime += Time.deltaTime;
            }
            else
            {
                currFadeTime -= Time.deltaTime;
            }

            myGroup.alpha = currFadeTime / fadeTime;
            yield return new WaitForEndOfFrame();
        }

        // Only when active is false is the panel switched off, and its alpha is reset to 1 so it
        // shows fully when reactivated.
        if (!active)
        {
            panelToFlash.SetActive(active);
            myGroup.alpha = 1.00f;
        }
    }

    public void UpdateSpawnerSpeed(float speedFraction, float duration)
    {
        // Eases the fill toward speedFraction; SetupSpawnerSpeed starts it at 0.
        spawnerSpeed.DOFillAmount(speedFraction, duration).SetEase(Ease.OutQuad);
    }

    public void RateGame()
    {
        // Opens the store page built from the app identifier and marks the player as asked, so
        // RequestReview no longer shows its panel.
        Application.OpenURL("market://details?id=" + Application.identifier);
        GameManager.manager.player.persistentData.AskedToRate = true;

        GameManager.manager.LogFBEvent(FBEvent.Rated, "rated", string.Empty, "rated");
    }

    public void UpdateText()
    {
        GameManager gameManager = GameManager.manager;
        // Nothing is written until a player exists.
        if (gameManager.player != null)
        {
            SetCurrencyDouble(gameManager.player.data.CurrencyDouble);
            SetCurrencyRateDouble(gameManager.player.data.CurrencyRatesDouble);
            SetPrestigeValue(gameManager.player.data.PrestigeValue);
            SetGems(gameManager.player.persistentData.Gems);
        }
    }

    private void SpawnAwardText(double amount, Vector3 position)
    {
        float animationDuration = 1f;
        GameObject text;
        // If there's an object already spawned, use that one
        if (awardTextsInactive.Count > 0)
        {
            // Takes from the front of the list, so texts are reused in the order they finished.
            text = awardTextsInactive[0];
            awardTextsInactive.RemoveAt(0);
            text.transform.position = position;
            text.GetComponent<Text>().text = "+" + GameManager.manager.currencyConverter.ReturnNumber(amount);
            text.SetActive(true);
        }
        else
        {
            // Spawn a new object to animate
            text = Instantiate(incomeText, position, Quaternion.identity, incomeTexts.transform);
            text.GetComponent<Text>().text = "+" + GameManager.manager.currencyConverter.ReturnNumber(amount);
        }

        // Every text, new or reused, goes back to the pool after animationDuration (1 s).
        StartCoroutine(DelayDestroyText(text, animationDuration));
    }

    IEnumerator DelayDestroyText(GameObject text, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        text.SetActive(false);
        awardTextsInactive.Add(text);
    }

    void SetupStatsBar()
    {
        stats_bar = new StatsBar();
     
        // The lookups use exact child names; if any name does not match, Find returns null and the
        // next call throws.
        stats_bar.panel_left = bottomPanel.transform.Find("Spacer Panel").Find("Panel Left").gameObject;
        stats_bar.panel_center = bottomPanel.transform.Find("Spacer Panel").Find("Panel Center").gameObject;
        stats_bar.panel_right = bottomPanel.transform.Find("Spacer Panel").Find("Panel Right").gameObject;

        //currency, income rate
        Transform panelCenter = currencyPanel.transform.Find("Panel Center");

        stats_bar.text_currency = panelCenter.transform.Find("Text Panel Currency").Find("Text Currency").gameObject;
        stats_bar.text_currencyRate = panelCenter.transform.Find("Text Panel Currency Rate").Find("Text Currency Rate").gameObject;

        //prestige
        stats_bar.text_prestigeValue = panelCenter.transform.Find("Text Panel Prestige Value").Find("Text Prestige Value").gameObject;
        stats_bar.text_gems = panelCenter.transform.Find("Text Panel Gems").Find("Text Gems").gameObject;
    }

    void SetupSpawnerSpeed()
    {
        spawnerSpeed = speedImage.transform.Find("Image Foreground Fill").GetComponent<Image>();
        // A zero-duration tween empties the speed fill at startup.
        spawnerSpeed.DOFillAmount(0, 0);
    }
}
