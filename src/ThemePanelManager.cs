/*
 * Drives the themes panel: each button is paired by position with a theme upgrade and shows
 * whether that theme is active, unlocked but inactive, or locked with its unlock cost. Only
 * unlocked themes have interactable buttons. A click goes through the base click handler to
 * ButtonClick, which upgrades the theme and redraws the panel. Every update sets interactivity and
 * shows the theme's first image; full updates also rewrite the text and click handlers, then
 * reorder the buttons in the layout by cost.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// THEMES FUNCTIONALITY!
/// </summary>
public class ThemePanelManager : UpgradeMenuPanelManager
{
    public override int GetTotalButtons()
    {
        return UpgradeManager.Instance().themeUpgrades.GetList().Count;
    }

    public override string Name()
    {
        return LocalizationManager.Instance().GetLocalizedValue("menu_title_4");
    }

    public override void ButtonClick(UpgradeType type, int index)
    {
        Debug.Log("[TPM] ButtonClick: " + index);
        // Only theme-type clicks reach the theme list; any other type is only logged, but the
        // panel is redrawn either way.
        if(type == UpgradeType.theme)
        {
            UpgradeManager.Instance().themeUpgrades.Upgrade(index);
        }
        else
        {
            Debug.Log("[TPM] Not a theme being upgraded...");
        }

        UpdateButtons(false);
    }

    List<KeyValuePair<UpgradeButton, double>> GetUpgradeCosts()
    {
        // Pairs each button with the cost of the theme at the same position; buttons with no
        // matching theme are left out.
        List<KeyValuePair<UpgradeButton, double>> themeCostList = new List<KeyValuePair<UpgradeButton, double>>();
        for(int i = 0; i < buttons.Count; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];
            List<Upgrade> upgrades = UpgradeManager.Instance().themeUpgrades.GetList();
            if (i < upgrades.Count)
            {
                UpgradableObject upgradableObject = upgrades[i].upgradableObject;
                themeCostList.Add( new KeyValuePair<UpgradeButton, double>( buttonToUpdate, upgradableObject.GetUpgradeCost() ) );
            }
        }

        return themeCostList;
    }

    void ReorderButtons()
    {
        Debug.Log("[TPM] Reordering Buttons");
        List<KeyValuePair<UpgradeButton, double>> themeCostList = GetUpgradeCosts();
        // OrderBy sorts ascending and keeps ties in their earlier order. Moving each entry to the
        // end in that order leaves the cheapest first: costs 300, 100, 200 end up in sibling order
        // 100, 200, 300, placed after any buttons that were left out of the list.
        themeCostList = themeCostList.OrderBy(x => x.Value).ToList();
        
        foreach (KeyValuePair<UpgradeButton, double> kvp in themeCostList)
        {
            Debug.Log("[TPM] Reordering Buttons " + kvp.Value);
            kvp.Key.gameObject.transform.SetAsLastSibling();
        }
    }

    protected override void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        int rank = upgradableObject.rank;
        LocalizationManager localizationManager = LocalizationManager.Instance();

        buttonToUpdate.title.text      = upgradableObject.name;
        buttonToUpdate.rank.text       = string.Empty;
        buttonToUpdate.curr_value.text = string.Empty;

         string rankName;
         string bonusText;
        // The player's current theme is checked before the unlocked test, so an active theme never
        // shows as Inactive. Only locked themes show a cost.
        if (GameManager.manager.player.persistentData.CurrentTheme == upgradableObject.index)
        {
            bonusText = string.Empty;
            rankName = "Active";
        }
        else if (UpgradeManager.Instance().themeUpgrades.IsUnlocked(upgradableObject.index))
        {
            bonusText = string.Empty;
            rankName = "Inactive";
        }
        else
        {
            bonusText = "Unlock at";
            rankName = GameManager.manager.currencyConverter.ReturnNumber( upgradableObject.GetUpgradeCost() );
        }
        buttonToUpdate.bonus.text      = bonusText;
        buttonToUpdate.bonus_subtitle.text      = string.Empty;
        buttonToUpdate.cost.text       = rankName;
    }

    protected void UpdateButtonColor(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        buttonToUpdate.feature.sprite   = ThemeManager.Instance().GetThemeFirstImageSprite(upgradableObject.index);
        buttonToUpdate.feature.color    = ThemeManager.Instance().GetThemeFirstImageColor(upgradableObject.index);;
    }

    protected override void SetButtonActive(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        // Unlocked themes are clickable and hide the currency icon; locked ones are disabled and
        // get the gem sprite.
        buttonToUpdate.button.interactable = UpgradeManager.Instance().themeUpgrades.IsUnlocked(upgradableObject.index);
        if(UpgradeManager.Instance().themeUpgrades.IsUnlocked(upgradableObject.index))
        {
            buttonToUpdate.button.interactable = true;
            buttonToUpdate.currencyImage.gameObject.SetActive(false);
        }
        else
        {
            buttonToUpdate.button.interactable = false;
            buttonToUpdate.currencyImage.sprite = UIManager.Instance().spriteManager.orange_gem;
        }
    }

    void UpdateThemeButtons(bool quickUpdate)
    {
        List<Upgrade> upgrades = UpgradeManager.Instance().themeUpgrades.GetList();
        for(int i = 0; i < buttons.Count; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];
            if(i < upgrades.Count)
            {
                UpgradableObject upgradableObject = upgrades[i].upgradableObject;
                SetButtonActive(upgradableObject, buttonToUpdate);
                UpdateButtonColor(upgradableObject, buttonToUpdate);
                if(!quickUpdate)
                {
                    UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
                    // This runs after SetButtonActive, so on a full update the currency icon's
                    // sprite ends up as the coin, for locked themes as well.
                    buttonToUpdate.currencyImage.sprite = UIManager.Instance().spriteManager.Get(Sprites.coin);
                }
            }
            else
            {
                Debug.Log("[TPM] UpdateButton - Theme doesn't exist. " + i + "/" + upgrades.Count);
            }
        }
        // Only full updates reorder; quick updates keep the current sibling order.
        if(!quickUpdate) { ReorderButtons(); }
    }

    protected override void UpdateActiveButtons(bool quickUpdate) 
    {
        UpdateThemeButtons(quickUpdate);
    }
}
