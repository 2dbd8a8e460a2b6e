/*
 * Builds and refreshes the power-up panel with one button per entry in the gems menu's button
 * order, each tied to the AdsButton that PowerupManager returns for that type. Generation
 * instantiates each prefab, attaches a CountdownTimer to its bonus text and registers it with
 * PowerupManager, so the timers are held there per type. Clicks go to the gems menu manager, and
 * then every button's interactable state, listener and visuals are refreshed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class AdsPanelManager : UpgradeMenuPanelManager 
{
    #region public methods
    /// <summary>
    /// Run this first. It creates buttons and colorManager, which the other members use, and it
    /// calls CheckPowerUps only after GenerateButtons has registered a timer for each type.
    /// </summary>
    public override void Setup()
    {
        colorManager = new ColorManager();
        colorManager.Setup();

        ResetVariables();
        buttons = new List<UpgradeButton>();
        GenerateButtons(GetTotalButtons());

        PowerupManager.Instance().CheckPowerUps();
    }

    public override int GetTotalButtons()
    {
        // The count follows the gems menu's button order. UpdateButtonText and UpdateButton index
        // that same list by position, so all three stay aligned.
        return MenusManager.Instance().gemsMenuManager.GetButtonOrder().Count;
    }

    public void SetWatchAdText(string text)
    {
        // Only the first button's cost text is written, and nothing happens while no buttons
        // exist.
        if (buttons.Count > 0)
        {
            buttons[0].cost.text = text;
        }
    }

    /// <summary>
    /// UpdateButton skips index 0, so in this class the first button's interactable state is set
    /// only here.
    /// </summary>
    public void SetWatchAdInteractable(bool active)
    {
        Debug.Log("[APM] Set Ads Button Active: " + active);

        // there should always be just one button...
        if (buttons.Count > 0)
        {
            buttons[0].button.interactable = active;
        }
    }

    public override string Name()
    {
        return "PowerUps";
    }

    public override void ButtonClick(int index)
    {
        Debug.Log("[APM] ButtonClick: " + index);

        MenusManager.Instance().gemsMenuManager.HandleButtonClicked(index);
        // Every button's affordability is recomputed after the click, along with its listener and
        // visuals.
        UpdateButtons(false);
    }

    public void PublicUpdateButtons()
    {
        UpdateButtons(false);
    }

    protected override void GenerateButtons(int count)
    {
        Debug.Log("[APM] Generate Buttons: " + count);

        ClearButtons();

        for (int i = 0; i < count; i++)
        {
            GameObject button = Instantiate(buttonPanelPrefab, contentPanel.transform);

            UpgradeButton newButton = SetButtonVars(button, i);

            PowerupType type = MenusManager.Instance().gemsMenuManager.GetButtonType(i);

            // The timer lives on the bonus text's GameObject and writes into that same text.
            // PowerupManager keeps it under this button's power-up type.
            CountdownTimer timer = newButton.bonus.gameObject.AddComponent<CountdownTimer>();
            timer.countdownText = newButton.bonus;
            PowerupManager.Instance().SetTimer(type, timer);

            buttons.Add(newButton);
        }

        UpdateActiveButtons(false);
        UpdateButtonText();
        ResizeContainer(count);
    }

    #region separated helper methods

    /// <summary>
    /// The color follows the current interactable state, so SetButtonActive should already have
    /// run. A button whose title equals the localized powerup_title_1_1 gets gems_light instead.
    /// </summary>
    protected void UpdateButtonColor(UpgradeButton buttonToUpdate)
    {
        Color buttonColor;

        if (buttonToUpdate.button.IsInteractable())
        {
            buttonColor = colorManager.GetActiveColor(true, true);
        }
        else
        {
            buttonColor = colorManager.GetActiveColor(false, true);
        }

        // fixes title color to gems_light
        if (buttonToUpdate.title.text == LocalizationManager.Instance().GetLocalizedValue("powerup_title_1_1"))
        {
            buttonColor = colorManager.GetColor(ValidColor.gems_light);
        }

        // I have to hack this to make the currency colors match the rest of the number text...
        buttonToUpdate.costBackground.color = buttonColor;
    }

    protected void UpdateButtonVisuals(AdsButton adsButton, UpgradeButton buttonToUpdate)
    {
        UpdateFeature(adsButton, buttonToUpdate);
        UpdateButtonColor(buttonToUpdate);
    }

    protected void SetButtonActive(AdsButton adsButton, UpgradeButton buttonToUpdate)
    {
        buttonToUpdate.button.interactable = GameManager.manager.gemsManager.Enough(adsButton.cost);
    }

    protected void UpdateButtonText()
    {
        List<PowerupType> list = MenusManager.Instance().gemsMenuManager.GetButtonOrder();
        // Button i reads list[i], so the buttons must not outnumber the button order.
        for (int i = 0; i < buttons.Count; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];
            AdsButton adsButton = PowerupManager.Instance().GetButton(list[i]);

            buttonToUpdate.title.text = adsButton.title;
            buttonToUpdate.rank.text = "+" + adsButton.modifier;
            buttonToUpdate.curr_value.text = adsButton.duration;
            buttonToUpdate.bonus_subtitle.text = string.Empty;

            // The entry titled with the localized powerup_title_1_1 shows "?" as its cost and a
            // fixed "+100" bonus in place of its numeric cost.
            if (adsButton.title == LocalizationManager.Instance().GetLocalizedValue("powerup_title_1_1"))
            {
                buttonToUpdate.cost.text = "?";
                buttonToUpdate.bonus.text = "+100";
            }
            else
            {
                buttonToUpdate.cost.text = adsButton.cost.ToString();
            }

            buttonToUpdate.currencyImage.sprite = UIManager.Instance().spriteManager.Get(Sprites.purple_gem);
        }
    }

    protected void UpdateButtonOnClick(UpgradeButton buttonToUpdate, int index)
    {
        // Clearing first keeps repeated refreshes from stacking click handlers. The lambda
        // captures this call's index, so each button reports its own position.
        buttonToUpdate.button.onClick.RemoveAllListeners();

        buttonToUpdate.button.onClick.AddListener(() =>
        {
            ButtonClick(index);
        });
    }

    protected void UpdateFeature(AdsButton adsButton, UpgradeButton buttonToUpdate)
    {
        buttonToUpdate.feature.gameObject.SetActive(false);
        buttonToUpdate.feature_text.gameObject.SetActive(true);
        buttonToUpdate.feature_text.text = adsButton.title_short;
    }

    protected void UpdateButton(UpgradeButton buttonToUpdate, int index, bool quickUpdate)
    {
        List<PowerupType> list = MenusManager.Instance().gemsMenuManager.GetButtonOrder();
        AdsButton adsButton = PowerupManager.Instance().GetButton(list[index]);

        // Index 0 skips the gem check, which leaves its interactable state to
        // SetWatchAdInteractable.
        if (index != 0)
        {
            SetButtonActive(adsButton, buttonToUpdate);
        }

        UpdateButtonOnClick(buttonToUpdate, index);

        // A quick update rewires the click and affordability but leaves the feature text and cost
        // color as they were.
        if (!quickUpdate)
            UpdateButtonVisuals(adsButton, buttonToUpdate);
    }

    #endregion separated helper methods

    protected override void UpdateActiveButtons(bool quickUpdate)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];
            UpdateButton(buttonToUpdate, i, quickUpdate);
        }
    }
    #endregion overrides
}
