/*
 * Fills the upgrade menu's spawner rate panel: each button is tied by position to one spawner
 * upgrade, showing its seconds-per-ball interval and the change the next rank brings, and a click
 * upgrades that spawner's interval and redraws the panel. UpdateActiveButtons walks the buttons
 * and hands each one to UpdateButton. That method always sets interactivity and the spawner's
 * sprite and colour, and on full (non-quick) updates it also writes the text, the click handler
 * and the progress fill.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SpawnerIntervalPanelManager : UpgradeMenuPanelManager
{
    public override int GetTotalButtons()
    {
        return UpgradeManager.Instance().spawnerUpgrades.GetList().Count;
    }

    public override string Name()
    {
        return "Rate";
    }

    public override void ButtonClick(int index)
    {
        Debug.Log("[SPM] SpawnerButtonClick: " + index);
        UpgradeManager.Instance().spawnerUpgrades.Upgrade(index, UpgradeType.spawnerInterval);
        UpdateButtons(false);
    }

    /// <summary>
    /// Rounds to three decimals for display, e.g. 1.23456 becomes Mathf.Round(1234.56) / 1000 =
    /// 1235 / 1000 = 1.235.
    /// </summary>
    float Round(float num)
    {
        return Mathf.Round(num * 1000.0f)/1000.0f;
    }

    protected override void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        int rank = upgradableObject.rank;
        float worth = upgradableObject.GetWorthFloatDecreasing();
        float worthDiff = upgradableObject.GetWorthFloatDecreasingDiff();

        buttonToUpdate.title.text      = Round(worth).ToString() + "s";
        buttonToUpdate.rank.text       = "Rank " + rank.ToString();
        buttonToUpdate.curr_value.text = string.Empty;
        buttonToUpdate.bonus.text      = Round(worthDiff).ToString() + "s";
        buttonToUpdate.bonus_subtitle.text      = "Seconds / Ball";
        // Rank 0 means the spawner is not yet owned, so the cost text gets an "Unlock" line above
        // the formatted cost.
        string rankName                = (rank == 0) ? "Unlock\n" : string.Empty;
        buttonToUpdate.cost.text       = rankName + GameManager.manager.currencyConverter.ReturnNumber( upgradableObject.GetUpgradeCost() );
    }

    protected override void UpdateButtonOnClick(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate) 
    {
        // Full updates run again and again on the same button, so old listeners are dropped first;
        // otherwise one click would fire the upgrade once for every past refresh.
        buttonToUpdate.button.onClick.RemoveAllListeners();
        buttonToUpdate.button.onClick.AddListener(() => 
        {
            // The lambda captures upgradableObject, so its index is read at click time and goes to
            // the int overload of ButtonClick.
            ButtonClick(upgradableObject.index);
        });
    }

    protected override void UpdateButtonColor(Upgrade upgrade, UpgradeButton buttonToUpdate)
    {
        buttonToUpdate.feature.sprite      = upgrade.ballSpawnerController.sprite;
        buttonToUpdate.feature.color       = upgrade.ballSpawnerController.color;
    }

    protected void UpdateButton(List<Upgrade> upgrades, UpgradeButton buttonToUpdate, int i, bool quickUpdate)
    {
        UpgradableObject upgradableObject = upgrades[i].upgradableInterval;
        SetButtonActive(upgradableObject, buttonToUpdate);
        UpdateButtonColor(upgrades[i], buttonToUpdate);
        if(!quickUpdate)
        {
            UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
            UpdateButtonFill(upgradableObject, buttonToUpdate);
        }
    }

    protected override void UpdateActiveButtons(bool quickUpdate) 
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];
            List<Upgrade> upgrades = UpgradeManager.Instance().spawnerUpgrades.GetList();
            if(i < upgrades.Count)
            {
                UpdateButton(upgrades, buttonToUpdate, i, quickUpdate);
            } 
            else
            {
                // Buttons past the end of the spawner list keep whatever they showed before; they
                // are only logged.
                Debug.Log("[SPM] UpdateButton - Spawner doesn't exist. " + i + "/" + upgrades.Count);
            }
        }
    }
}
