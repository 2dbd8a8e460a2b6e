/*
 * Manages the two tap upgrades, size at list position 0 and duration at 1. A rank is bought only
 * when it is affordable and below rankMax; the new ranks are then saved and the purchase is
 * logged.
 */
using UnityEngine;
using DG.Tweening;

public class TapUpgrades : Upgrades
{
    public Upgrade Get(UpgradeType type)
    {
        switch (type) {
            case UpgradeType.tapSize: return upgrades[0];
            case UpgradeType.tapDuration: return upgrades[1];
            default: return upgrades[0];
        }
    }

    public void Upgrade(UpgradeType type) {
        Upgrade upgrade = Get(type);
        double cost = upgrade.upgradableObject.GetUpgradeCost();
        
        if (HasEnoughCurrency(cost) && upgrade.upgradableObject.rank < upgrade.upgradableObject.rankMax) {
            Purchase(cost);
            upgrade.upgradableObject.rank++;
            SaveRanks();
            AnalyticsManager.Instance().TapUpgraded(0, 1, upgrade.upgradableObject.rank == 1);
        }
    }
}
