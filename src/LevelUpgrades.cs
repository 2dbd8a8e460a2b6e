/*
 * Keeps one upgrade per level, in the order the levels are added, and buys ranks for them. Add
 * restores a saved rank when its key exists and hands the object to LevelUpgradeManager. Upgrade
 * charges the cost, raises the rank and saves it, then treats rank 1 as buying the level and
 * higher ranks as upgrading it. A level can be bought only after the level before it has a rank
 * above zero. GetCurrUnlocked finds the first level still at rank 0.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LevelUpgrades : Upgrades
{
    public override void Add(UpgradableObject upgradableObject)
    {
        // index is the position the upgrade is about to take in the list, so Upgrade(index) and
        // level order line up.
        Upgrade upgrade = new Upgrade() { upgradableObject = upgradableObject, index = upgrades.Count };
        if (KeyExists(upgrade.upgradableObject.upgradeKey))
        {
            // Without a saved key the object keeps whatever rank it already carried.
            upgrade.upgradableObject.rank = GetRank(upgrade.upgradableObject.upgradeKey);
        }

        upgrades.Add(upgrade);

        Debug.Log("[UM] AddLevel Success: " + upgrades.Count);

        LevelUpgradeManager.Instance().SetAtLevel(upgrade.upgradableObject);
    }

    public int Count()
    {
        return upgrades.Count;
    }

    public void Upgrade(int index)
    {
        if (index < upgrades.Count)
        {
            Upgrade upgrade = upgrades[index];
            double currentCost = upgrade.upgradableObject.GetUpgradeCost();

            if (HasEnoughCurrency(currentCost))
            {
                // For the first level index-1 is -1, so only HasMoreRanks decides.
                if (upgrade.upgradableObject.HasMoreRanks() && IsPreviousLevelUnlocked(index-1))
                {
                    Purchase(currentCost);
                    upgrade.upgradableObject.rank += 1;
                    SaveRanks();

                     // Rank 1 means the level was just bought. Its LevelController is found at the
                     // same index among levelsPanel's children, and its ball value is set from
                     // GetWorthLevel.
                     if(upgrade.upgradableObject.rank == 1)
                     {
                        LevelUpgradeManager.Instance().PurchaseLevel(GameManager.manager.levelManager.levelsPanel.transform.GetChild(index).GetComponent<LevelController>());
                        GameManager.manager.levelManager.GetLevel(index).GetComponent<LevelController>().UpdateBallValue(upgrade.upgradableObject.GetWorthLevel());
                        AnalyticsManager.Instance().LevelUpgraded(index, 1, true);
                     }
                     else
                     {
                        // Higher ranks go through UpgradeLevel and report the new rank to
                        // analytics.
                        LevelUpgradeManager.Instance().UpgradeLevel(upgrade.upgradableObject);
                        AnalyticsManager.Instance().LevelUpgraded(index, upgrade.upgradableObject.rank, false);
                     }
                }
            }
        }
    }

    public int GetCurrUnlocked()
    {
        // Stays -1 when the list is empty or every level already has a rank above zero.
        int retVal = -1;
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i].upgradableObject.rank == 0)
            {
                retVal = i;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Any index below 0 counts as unlocked, so level 0 never depends on a previous level.
    /// </summary>
    private bool IsPreviousLevelUnlocked(int index)
    {
        if (index >= 0)
        {
            Upgrade upgrade = upgrades[index];
            return upgrade.upgradableObject.rank > 0 ? true : false;
        }
        else
        {
            return true;
        }
    }


}
