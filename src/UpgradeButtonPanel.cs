/*
 * Provides the shared machinery for scrolling upgrade panels: UpgradeButton holds references into
 * one instantiated button prefab, and UpgradeMenuPanelManager builds, sizes and refreshes a list
 * of them. Setup must run first, because it creates the button list. The first SetActive(true)
 * then instantiates GetTotalButtons() copies, and later activations redraw them through
 * UpdateButtons. Subclasses supply the count, name, text and per-button hooks. Their
 * UpdateActiveButtons maps each button to an upgrade and, on a full update, also rewrites the
 * text, click handlers and fill.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References to the UI parts of one instantiated button panel, filled in by SetButtonVars and
/// written to by the panel managers' update methods.
/// </summary>
public class UpgradeButton
{
    public GameObject gameObject;
    public Button button;

    public Image feature;
    public Image fill_image;
    public Text feature_text;

    public Text title;
    public Text rank;
    public Text curr_value;

    public Text bonus;
    public Text bonus_subtitle;

    public Text cost;
    public Image costBackground;
    public Image currencyImage;

    public Button button_1;

    public Text curr_value_1;

    public Text bonus_1;

    public Text cost_1;
    public Image costBackground_1;
    public Image currencyImage_1;

    public Button button_2;

    public Text curr_value_2;
    
    public Text bonus_2;

    public Text cost_2;
    public Image costBackground_2;
    public Image currencyImage_2;
}


public class UpgradeMenuPanelManager : MonoBehaviour
{
    public Sprite menuSprite;
    /// <summary>
    /// One entry per instantiated button, in creation order; subclasses pair entry i with upgrade
    /// i.
    /// </summary>
    protected List<UpgradeButton> buttons;
    public GameObject buttonPanelPrefab;
    public GameObject viewportPanel;
    public GameObject contentPanel;

    protected ColorManager colorManager;

    public virtual void Setup()
    {
        colorManager = new ColorManager();
        colorManager.Setup();
        // On the first call the list is still null, so ResetVariables throws inside its try and
        // the empty catch absorbs it. On later calls it destroys the old button objects before the
        // list is replaced.
        ResetVariables();
        buttons = new List<UpgradeButton>();
    }

    public virtual string Name()
    {
        return "Generic";
    }

    public virtual Sprite GetSprite()
    {
        return menuSprite;
    }

    public virtual int GetTotalButtons()
    {
        return 1;
    }

    /// <summary>
    /// Needs Setup first. The first activation builds the buttons and later ones redraw them fully;
    /// deactivating only hides the viewport.
    /// </summary>
    public virtual void SetActive(bool active)
    {
        Debug.Log("[UpgradeMenu] SetActive " + active);
        if(active)
        {
            if(buttons.Count < 1)
            {
                GenerateButtons( GetTotalButtons() );
            }
            else
            {
                UpdateButtons(false);
            }
        }
        AnimatePanel(active);
    }

    public virtual void ButtonClick(int index)
    {
        Debug.Log("[UMPM] Generic Button Click(1): " + index);
        UpdateButtons(false);
    }

    public virtual void ButtonClick(UpgradeType type, int index)
    {
        Debug.Log("[UMPM] Generic Button Click(2): " + index);
        UpdateButtons(false);
    }

    public virtual void UpdateButtons(bool quickUpdate)
    {
        UpdateActiveButtons(quickUpdate);
    }

    protected virtual void ResetVariables()
    {
        try 
        {
            if(buttons.Count > 0)
            {
                foreach(UpgradeButton button in buttons)
                {
                    Destroy(button.gameObject);
                }
            }
        } catch {}
    }

    protected virtual void ClearButtons()
    {
        foreach(UpgradeButton button in buttons)
        {
            Destroy(button.gameObject);
        }
        buttons.Clear();  
    }

    protected virtual void AnimatePanel(bool active)
    {
        viewportPanel.SetActive(active);
    }

    protected virtual UpgradeButton SetButtonVars(GameObject newGameObject, int index)
    {
        UpgradeButton button = new UpgradeButton();

        button.gameObject                 = newGameObject;
        // Each Find relies on the prefab's child names. A missing child makes Find return null,
        // and the .gameObject or GetComponent call that follows then throws.
        GameObject buttonContainer        = newGameObject.transform.Find("Button Container").gameObject;

        button.fill_image                 = buttonContainer.transform.Find("Image Fill").GetComponent<Image>();
            GameObject PanelImage             = buttonContainer.transform.Find("Panel Image").gameObject;
            button.feature                    = PanelImage.transform.Find("Image Feature").GetComponent<Image>();
            button.feature_text               = PanelImage.transform.Find("Text Feature").GetComponent<Text>();

            GameObject PanelStats             = buttonContainer.transform.Find("Panel Stats").gameObject;
            button.title                      = PanelStats.transform.Find("Text Title").GetComponent<Text>();
            button.rank                       = PanelStats.transform.Find("Text Rank").GetComponent<Text>();
            button.curr_value                 = PanelStats.transform.Find("Text Curr Value").GetComponent<Text>();

            GameObject PanelAdditionalStats   = buttonContainer.transform.Find("Panel Additional Stats").gameObject;
            button.bonus                      = PanelAdditionalStats.transform.Find("Text Bonus").GetComponent<Text>();
            button.bonus_subtitle             = PanelAdditionalStats.transform.Find("Text Bonus Subtitle").GetComponent<Text>();

            GameObject PanelCost              = buttonContainer.transform.Find("Panel Cost").gameObject;
            // The clickable Button is the cost panel, so clicks and interactivity apply to that
            // part of the panel.
            button.button                     = PanelCost.GetComponent<Button>();
            button.cost                       = PanelCost.transform.Find("Text Cost").GetComponent<Text>();
            button.costBackground             = PanelCost.transform.Find("Image Cost").GetComponent<Image>();
            button.currencyImage              = PanelCost.transform.Find("Image Currency").GetComponent<Image>();
        return button;
    }

    protected virtual void GenerateButtons(int count)
    {
        Debug.Log("[UMPM] Generate Buttons: " + count);
        // Existing buttons are destroyed and removed first, so calling this again rebuilds the
        // list instead of appending to it.
        ClearButtons();
        for(int i = 1; i <= count; i++)
        {
            int index = i - 1;
            GameObject newGameObject    = Instantiate(buttonPanelPrefab, contentPanel.transform);
            UpgradeButton button        = SetButtonVars(newGameObject, index);
            buttons.Add(button);
        }
        // The new buttons get a full update before the content is resized to fit them.
        UpdateActiveButtons(false);
        ResizeContainer(count); 
    }

    protected virtual void ResizeContainer(int count)
    {
        float containerMinHeight            = 750;
        Vector2 contentSize                 = contentPanel.GetComponent<RectTransform>().sizeDelta;
        float buttonPanelHeight             = buttonPanelPrefab.GetComponent<RectTransform>().sizeDelta.y;
        // The height fits one button more than the count, with 750 as the floor. With 200-unit
        // buttons, 5 buttons give 200 * 6 = 1200, while 2 buttons give 600 and so stay at 750.
        contentSize                         = new Vector2( contentSize.x, Mathf.Max(containerMinHeight, buttonPanelHeight * (count + 1)) );
        contentPanel.GetComponent<RectTransform>().sizeDelta = contentSize;
    }

    protected virtual void UpdateButtonColor(Upgrade upgrade, UpgradeButton buttonToUpdate)
    {
        int rank = upgrade.upgradableObject.rank;
        Color newColor;
        // Picks one of four colours from rank ownership and interactability. It reads
        // IsInteractable, so SetButtonActive must run first for the colour to match.
        if(rank > 0)
        {
            if(buttonToUpdate.button.IsInteractable())
            {
                newColor = colorManager.GetActiveColor(true, true);
            }
            else
            {
                newColor = colorManager.GetActiveColor(false, true);
            }
        }
        else
        {
            if(buttonToUpdate.button.IsInteractable())
            {
                newColor = colorManager.GetActiveColor(true, false);
            }
            else
            {
                newColor = colorManager.GetActiveColor(false, false);
            }
        }
        buttonToUpdate.button.GetComponent<Image>().color = newColor;
    }

    protected virtual void UpdateButtonOnClick(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate) 
    {
        buttonToUpdate.button.onClick.RemoveAllListeners();
        // The lambda captures upgradableObject, so its type and index are read when the click
        // happens.
        buttonToUpdate.button.onClick.AddListener(() => 
        {
            ButtonClick(upgradableObject.type, upgradableObject.index);
        });
    }

    protected virtual void UpdateButtonVisuals(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate, int index)
    {
        UpdateButtonText(upgradableObject, buttonToUpdate);
        UpdateButtonOnClick(upgradableObject, buttonToUpdate);
    }

    protected virtual void SetButtonActive(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        // A button is usable only when the player can pay and the upgrade has ranks left.
        buttonToUpdate.button.interactable = upgradableObject.EnoughToUpgrade() && upgradableObject.HasMoreRanks();
    }

    protected virtual void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate) {}
    protected virtual void UpdateActiveButtons(bool quickUpdate) {}

    protected virtual void UpdateButtonFill(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        float numToFill = upgradableObject.GetRankMinusTier();
        float numDiffToFill = upgradableObject.GetTierDiff();
        // Animates the fill over one second toward the ratio of GetRankMinusTier to GetTierDiff,
        // e.g. 3 and 10 give 0.3, easing out.
        buttonToUpdate.fill_image.DOFillAmount( numToFill / numDiffToFill, 1.0f).SetEase(Ease.OutQuad);
    }
}
