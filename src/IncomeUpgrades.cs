/*
 * Maps each income UpgradeType to a fixed slot in the inherited upgrades list and buys one rank of
 * it. Get only looks up the slot. Upgrade checks HasEnoughCurrency and rankMax, then raises the
 * rank, calls SaveRanks and reports to analytics.
 */
using UnityEngine;
using DG.Tweening;

public class IncomeUpgrades : Upgrades
{
    public Upgrade Get(UpgradeType type)
    {
        if (upgrades.Count > 1)
        {
            switch (type)
            {
                // The slot order is fixed: earningCap 0, earningRate 1, randomSpawnExtraBall 2,
                // randomDoubleBallWorth 3. Upgrade below uses the same mapping.
                case UpgradeType.earningCap:
                    return upgrades[0];
                case UpgradeType.earningRate:
                    return upgrades[1];
                case UpgradeType.randomSpawnExtraBall:
                    return upgrades[2];
                case UpgradeType.randomDoubleBallWorth:
                    return upgrades[3];
                default:
                    return null;
            }
        }
        // A list with one entry or none gives null for every type.
        return null;
    }

    public void Upgrade(UpgradeType type)
    {
        Upgrade upgrade;
        int index;

        switch (type)
        {
            case UpgradeType.earningCap:
                index = 0;
                break;
            case UpgradeType.earningRate:
                index = 1;
                break;
            case UpgradeType.randomSpawnExtraBall:
                index = 2;
                break;
            case UpgradeType.randomDoubleBallWorth:
                index = 3;
                break;
            default:
                // An unrecognised type falls back to slot 0, the earningCap slot.
                index = 0;
                break;
        }

        upgrade = upgrades[index];
        // The cost is read before the rank changes, so the price is the one for the current rank.
        double currentCost = upgrade.upgradableObject.GetUpgradeCost();

        if (HasEnoughCurrency(currentCost))
        {
            // The rank must be strictly below rankMax; at rankMax the purchase is refused with
            // only a log line.
            if (upgrade.upgradableObject.rank < upgrade.upgradableObject.rankMax)
            {
                Purchase(currentCost);
                upgrade.upgradableObject.rank += 1;
                SaveRanks();
                AnalyticsManager.Instance().IncomeUpgraded(index, 1, true);
            }
            else
            {
                Debug.Log("[UM] UpgradeIncome rank too high already");
            }
        }
        else
        {
            Debug.Log("[UM] UpgradeIncome not enough currency");
        }
    }
}
