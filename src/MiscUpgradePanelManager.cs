/*
 * Shows income upgrades and tap upgrades from UpgradeManager in one panel, with the income entries
 * first and the tap entries after them. The button list is therefore one shared index space, split
 * at the income count. A click is routed by UpgradeType to the collection that holds that type,
 * and then all buttons are refreshed. Each button's text and one-symbol feature label are chosen
 * by switching on the object's type, with placeholders for any type not listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiscUpgradePanelManager : UpgradeMenuPanelManager 
{
    public override int GetTotalButtons()
    {
        int incomeCount = UpgradeManager.Instance().incomeUpgrades.GetList().Count;
        int tapCount = UpgradeManager.Instance().tapUpgrades.GetList().Count;
        // This total must match the split that UpdateActiveButtons uses: incomes first, then taps.
        return incomeCount + tapCount;
    }

    public override string Name()
    {
        return LocalizationManager.Instance().GetLocalizedValue("menu_title_3");
    }

    public override void ButtonClick(UpgradeType type, int index)
    {
        // The index is only logged, and the upgrade is chosen by type alone. A type outside the
        // six cases upgrades nothing but still triggers a refresh.
        Debug.Log("[MUPM] ButtonClick: " + index);

        // The first four cases go to incomeUpgrades and the last two to tapUpgrades, the same two
        // collections that GetTotalButtons counts.
        switch(type)
        {
            case UpgradeType.earningCap:
                UpgradeManager.Instance().incomeUpgrades.Upgrade(UpgradeType.earningCap);
                break;
            case UpgradeType.earningRate:
                UpgradeManager.Instance().incomeUpgrades.Upgrade(UpgradeType.earningRate);
                break;
            case UpgradeType.randomDoubleBallWorth:
                UpgradeManager.Instance().incomeUpgrades.Upgrade(UpgradeType.randomDoubleBallWorth);
                break;
            case UpgradeType.randomSpawnExtraBall:
                UpgradeManager.Instance().incomeUpgrades.Upgrade(UpgradeType.randomSpawnExtraBall);
                break;
            case UpgradeType.tapSize:
                UpgradeManager.Instance().tapUpgrades.Upgrade(UpgradeType.tapSize);
                break;
            case UpgradeType.tapDuration:
                UpgradeManager.Instance().tapUpgrades.Upgrade(UpgradeType.tapDuration);
                break;
        }

        UpdateButtons(false);
    }

    #region protected methods
    protected override void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        int rank = upgradableObject.rank;
        string curr_value, bonus_value, bonus_subtitle_text;
        LocalizationManager localization = LocalizationManager.Instance();

        // Each type picks its own getter, precision and suffix. For example, an earningRate worth
        // of 1.5 prints "1.500%", a tapSize worth of 0.5 prints "0.50u", and a tapDuration worth
        // of 2.4 prints "2.4s".
        switch(upgradableObject.type)
        {
            case UpgradeType.earningCap:
                // earningCap uses the fraction getter with default ToString formatting and an "m"
                // suffix.
                curr_value = upgradableObject.GetWorthFraction().ToString() + "m";
                bonus_value = upgradableObject.GetWorthFractionDiff().ToString() + "m";
                bonus_subtitle_text = "minutes";
                break;
            case UpgradeType.earningRate:
                curr_value = upgradableObject.GetWorthFloatFraction().ToString("F3") + "%";
                bonus_value = upgradableObject.GetWorthFloatFractionDiff().ToString("F3") + "%";
                bonus_subtitle_text = "% of active $/s";
                break;
            case UpgradeType.randomDoubleBallWorth:
                curr_value = upgradableObject.GetWorthFloatFraction().ToString("F3") + "%";
                bonus_value = upgradableObject.GetWorthFloatFractionDiff().ToString("F3") + "%";
                bonus_subtitle_text = "chance to spawn";
                break;
            case UpgradeType.randomSpawnExtraBall:
                curr_value = upgradableObject.GetWorthFloatFraction().ToString("F3") + "%";
                bonus_value = upgradableObject.GetWorthFloatFractionDiff().ToString("F3") + "%";
                bonus_subtitle_text = "chance to spawn";
                break;
            case UpgradeType.tapSize:
                curr_value = upgradableObject.GetWorthFloat().ToString("F2") + "u";
                bonus_value = upgradableObject.GetWorthFloatDiff().ToString("F2") + "u";
                bonus_subtitle_text = "units";
                break;
            case UpgradeType.tapDuration:
                curr_value = upgradableObject.GetWorthFloat().ToString("F1") + "s";
                bonus_value = upgradableObject.GetWorthFloatDiff().ToString("F1") + "s";
                bonus_subtitle_text = "seconds";
                break;
            // Any type not listed shows "??" in all three fields.
            default:
                curr_value = "??";
                bonus_value = "??";
                bonus_subtitle_text = "??";
                break;
        }

        buttonToUpdate.title.text = upgradableObject.name;
        buttonToUpdate.rank.text = localization.GetLocalizedValue("rank") + " " + rank.ToString();
        buttonToUpdate.curr_value.text = curr_value;
        buttonToUpdate.bonus.text = bonus_value;
        buttonToUpdate.bonus_subtitle.text = bonus_subtitle_text;
        // When no further rank exists, the cost shows "--" instead of a converted number.
        buttonToUpdate.cost.text = upgradableObject.HasMoreRanks() ? GameManager.manager.currencyConverter.ReturnNumber(upgradableObject.GetUpgradeCost()) : "--";
    }

    protected void UpdateButtonFeatureImage(Upgrade upgrade, UpgradeButton buttonToUpdate)
    {
        UpgradableObject upgradableObject = upgrade.upgradableObject;
        string txt;
        // The feature label is a short symbol per type, or "?" for any other type.
        switch(upgradableObject.type)
        {
            case UpgradeType.earningCap:
                txt = "t";
                break;
            case UpgradeType.earningRate:
                txt = "$";
                break;
            case UpgradeType.randomDoubleBallWorth:
                txt = "2x";
                break;
            case UpgradeType.randomSpawnExtraBall:
                txt = "x2";
                break;
            case UpgradeType.tapSize:
                txt = "o";
                break;
            case UpgradeType.tapDuration:
                txt = "oo";
                break;
            default:
                txt = "?";
                break;
        }

        buttonToUpdate.feature.gameObject.SetActive(false);
        buttonToUpdate.feature_text.gameObject.SetActive(true);

        buttonToUpdate.feature_text.text = txt;
        buttonToUpdate.currencyImage.sprite = UIManager.Instance().spriteManager.Get(Sprites.coin);
    }

    /// <summary>
    /// Buttons are addressed from startIndex up to endIndex, but the tap list is read at i -
    /// startIndex. With 4 incomes and 2 taps, buttons 4 and 5 read tap entries 0 and 1.
    /// </summary>
    private void UpdateTapButtons(int startIndex, int endIndex, bool quickUpdate)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];

            List<Upgrade> upgradeList = UpgradeManager.Instance().tapUpgrades.GetList();

            // A missing tap entry is logged and skipped, so that button keeps its previous state.
            if (i - startIndex < upgradeList.Count)
            {
                Upgrade upgrade = upgradeList[i - startIndex];
                UpgradableObject upgradableObject = upgrade.upgradableObject;

                SetButtonActive(upgradableObject, buttonToUpdate);
                UpdateButtonColor(upgrade, buttonToUpdate);

                if (!quickUpdate)
                {
                    // UpdateButtonVisuals receives the button position i, not the position in the
                    // tap list.
                    UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
                    UpdateButtonFeatureImage(upgrade, buttonToUpdate);
                }
            }
            else
            {
                Debug.Log("[MUPM] UpdateButton - tap doesn't exist. " + i + "/" + upgradeList.Count);
            }
        }
    }

    private void UpdateIncomeButtons(int startIndex, int endIndex, bool quickUpdate)
    {
        // The income list is read at i directly, which matches only because UpdateActiveButtons
        // passes a startIndex of 0.
        for (int i = startIndex; i < endIndex; i++)
        {
            UpgradeButton buttonToUpdate = buttons[i];

            List<Upgrade> upgradeList = UpgradeManager.Instance().incomeUpgrades.GetList();
            // A position past the income list is logged and skipped.
            if (i < upgradeList.Count)
            {
                Upgrade upgrade = upgradeList[i];
                UpgradableObject upgradableObject = upgradeList[i].upgradableObject;

                SetButtonActive(upgradableObject, buttonToUpdate);
                UpdateButtonColor(upgrade, buttonToUpdate);

                if (!quickUpdate)
                {
                    UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
                    UpdateButtonFeatureImage(upgrade, buttonToUpdate);
                }
            }
            else
            {
                Debug.Log("[MUPM] UpdateButton - Incomes doesn't exist. " + i + "/" + upgradeList.Count);
            }
        }
    }

    protected override void UpdateActiveButtons(bool quickUpdate)
    {
        // save block out space, in case all buttons are not set...
        int incomesCount = UpgradeManager.Instance().incomeUpgrades.GetList().Count;
        int tapCount = UpgradeManager.Instance().tapUpgrades.GetList().Count;

        // Both counts are read once, so the two ranges share one split, and the tap range starts
        // right after the last income button.
        UpdateIncomeButtons(0, incomesCount, quickUpdate);
        // Both loops index buttons directly, so buttons must hold at least incomesCount + tapCount
        // entries.
        UpdateTapButtons(incomesCount, incomesCount + tapCount, quickUpdate);
    }
    #endregion
}
