/*
 * Base list of upgrades for one category, linking each UpgradableObject to the player's saved rank
 * table keyed by upgradeKey. Add restores a saved rank when the key exists, and SaveRanks writes
 * ranks back. The protected helpers route currency checks and purchases to the game manager for
 * subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Upgrades
{
    protected List<Upgrade> upgrades = new List<Upgrade>();
    public void Setup() {
        upgrades = new List<Upgrade>();
    }

    public virtual void Add(UpgradableObject upgradableObject) {
        // index records the list position at insertion.
        Upgrade upgrade = new Upgrade
        {
            upgradableObject = upgradableObject,
            index = upgrades.Count
        };
        
        if (KeyExists(upgrade.upgradableObject.upgradeKey))
            upgrade.upgradableObject.rank = GetRank(upgrade.upgradableObject.upgradeKey);

        upgrades.Add(upgrade);
    }

    public void Reset() {
        upgrades = new List<Upgrade>();
    }

    #region HELPERS
    public List<Upgrade> GetList() {
        return upgrades;
    }

    public Upgrade Get(int index) {
        // Indexes at or past the count give null.
        if (upgrades.Count > index)
            return upgrades[index];
        return null;
    }

    public virtual void SaveRanks() {
        for (int i = 0; i < upgrades.Count; i++)
        {
            UpgradableObject upgradableObject = upgrades[i].upgradableObject;
            SaveUpgradeKey(upgradableObject);
        }
    }

    public void SaveRank(UpgradableObject upgradableObject) {
        SaveUpgradeKey(upgradableObject);
    }
    #endregion

    #region FETCHERS
    public bool CheckUpgradeAvailable(double currency) {
        if (upgrades != null) {
            foreach (Upgrade upgrade in upgrades) {
                // True as soon as one upgrade is affordable and below its cap; an empty list gives
                // false.
                if (upgrade.upgradableObject.GetUpgradeCost() <= currency && upgrade.upgradableObject.HasMoreRanks())
                    return true;
            }
            return false;
        } else
            return false;
    }

    private void SaveUpgradeKey(UpgradableObject upgradableObject) {
        // Keys of "0", the fallback from GetHex, are not saved, so those upgrades keep no stored
        // rank.
        if (upgradableObject.upgradeKey == "0")
            return;
        else if (GameManager.manager.player.data.UpgradeKeys.ContainsKey(upgradableObject.upgradeKey)) {
            // A stored rank is only raised, never lowered, so saving an object with an older rank
            // cannot roll progress back.
            if (GameManager.manager.player.data.UpgradeKeys[upgradableObject.upgradeKey] < upgradableObject.rank)
                GameManager.manager.player.data.UpgradeKeys[upgradableObject.upgradeKey] = upgradableObject.rank;
        }
        else
            GameManager.manager.player.data.UpgradeKeys[upgradableObject.upgradeKey] = upgradableObject.rank;
    }

    protected bool HasEnoughCurrency(double cost) {
        return GameManager.manager.currency.Enough(cost);
    }

    protected void Purchase(double cost) {
        GameManager.manager.currency.Purchase(cost);
    }

    protected bool KeyExists(string upgradeKey) {
        return GameManager.manager.player.data.UpgradeKeys.ContainsKey(upgradeKey);
    }

    protected int GetRank(string upgradeKey) {
        // Callers check KeyExists first, because indexing a missing key throws.
        return GameManager.manager.player.data.UpgradeKeys[upgradeKey];
    }
    #endregion
}
