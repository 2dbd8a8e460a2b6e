/*
 * Shows one button per level upgrade from UpgradeManager, fills each from its UpgradableObject,
 * and sends clicks back to levelUpgrades using the object's own index. SetActive regenerates the
 * buttons when there are none or fewer than the active levels, refreshes them only when opening,
 * and then animates the panel. A full update sets affordability, color, text and the feature
 * label, while a quick update sets only affordability and color.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPanelManager : UpgradeMenuPanelManager
{
    public override int GetTotalButtons()
    {
        return UpgradeManager.Instance().levelUpgrades.GetList().Count; 
    }

    public override void SetActive(bool active)
    {
        // ensures buttons are generated if panel is not active.
        if ((buttons.Count < 1 || buttons.Count < LevelManager.Instance().GetCurrLevelsActive()))
        {
            // This regeneration runs whether the panel is showing or hiding. It builds one button
            // per entry in the full upgrade list, not per active level.
            GenerateButtons(GetTotalButtons());
        }

        Debug.Log("[LPM] SetActive " + active);

        if (active)
        {
            UpdateButtons(false);
        }

        AnimatePanel(active);
    }

    public override string Name()
    {
        return LocalizationManager.Instance().GetLocalizedValue("menu_title_2");
    }

    public override void ButtonClick(int index)
    {
        Debug.Log("[LPM] ButtonClick: " + index);

        // UPGRADE
        UpgradeManager.Instance().levelUpgrades.Upgrade(index);
        UpdateButtons(false);
    }

    #region protected methods
    protected override void UpdateButtonText(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        LocalizationManager localization = LocalizationManager.Instance();

        int rank = upgradableObject.rank;
        // Worth values are fractions scaled to percent and printed with no decimals. For example,
        // a worth of 0.12 shows as "12%" and a diff of 0.05 as "5%".
        float percentage = upgradableObject.GetWorthLevel() * 100f;
        float diff = upgradableObject.GetWorthLevelDiff() * 100;

        buttonToUpdate.title.text = upgradableObject.name;
        buttonToUpdate.rank.text = localization.GetLocalizedValue("rank") + " " + rank.ToString();
        buttonToUpdate.curr_value.text = percentage.ToString("F0") + "%";

        buttonToUpdate.bonus.text = diff.ToString("F0") + "% / " + localization.GetLocalizedValue("menu_title_1");
        buttonToUpdate.bonus_subtitle.text = localization.GetLocalizedValue("menu_levels_subtext");

        // When no ranks remain, the cost shows "--" instead of a converted number.
        buttonToUpdate.cost.text = upgradableObject.HasMoreRanks() ? GameManager.manager.currencyConverter.ReturnNumber(upgradableObject.GetUpgradeCost()) : "--";
    }

    protected override void UpdateButtonOnClick(UpgradableObject upgradableObject, UpgradeButton buttonToUpdate)
    {
        buttonToUpdate.button.onClick.RemoveAllListeners();

        buttonToUpdate.button.onClick.AddListener(() =>
        {
            // The click reports the upgrade's own index rather than the button's position.
            ButtonClick(upgradableObject.index);
        });
    }

    private void UpdateButtonFeatureImage(Upgrade upgrade, UpgradeButton buttonToUpdate)
    {
        UpgradableObject upgradableObject = upgrade.upgradableObject;

        buttonToUpdate.feature.gameObject.SetActive(false);
        buttonToUpdate.feature_text.gameObject.SetActive(true);

        // The feature label shows the upgrade's index, and the currency icon is the coin sprite.
        buttonToUpdate.feature_text.text = upgradableObject.index.ToString();
        buttonToUpdate.currencyImage.sprite = UIManager.Instance().spriteManager.Get(Sprites.coin);
    }

    protected override void UpdateActiveButtons(bool quickUpdate)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            // prevent null reference exception by first checking if the button exists first...
            List<Upgrade> upgradeList = UpgradeManager.Instance().levelUpgrades.GetList();
            // A button beyond the current upgrade list is logged and skipped instead of being
            // indexed out of range.
            if (i < upgradeList.Count)
            {
                UpgradeButton buttonToUpdate = buttons[i];
                Upgrade upgrade = upgradeList[i];

                UpgradableObject upgradableObject = upgrade.upgradableObject;

                SetButtonActive(upgradableObject, buttonToUpdate);
                UpdateButtonColor(upgrade, buttonToUpdate);

                // A quick update leaves the text and feature label unchanged.
                if (!quickUpdate)
                {
                    UpdateButtonVisuals(upgradableObject, buttonToUpdate, i);
                    UpdateButtonFeatureImage(upgrade, buttonToUpdate);
                }
            }
            else
            {
                Debug.Log("[LPM] UpdateActiveButtons: not enough levels from UpgradeManager...");
            }
        }
    }
    #endregion
}
