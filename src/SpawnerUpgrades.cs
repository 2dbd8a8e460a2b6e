/*
 * Keeps the spawner upgrades, each pairing a value object and an interval object with a
 * BallSpawnerController. Add restores saved ranks from player data and pushes rank, ball worth and
 * interval into the controller. Upgrade picks one half of the pair by type, spends currency
 * through the base class, raises the rank, saves every rank, then informs the controller and
 * analytics. Ranks persist per object key, so both halves of each pair are saved.
 */
using UnityEngine;
using DG.Tweening;

public class SpawnerUpgrades : Upgrades
{
    public void Add(UpgradableObject upgradableObject, UpgradableObject upgradableInterval, BallSpawnerController ballSpawnerController)
    {
        Upgrade upgrade = new Upgrade
        {
            upgradableObject = upgradableObject,
            upgradableInterval = upgradableInterval,
            ballSpawnerController = ballSpawnerController
        };
        
        // Saved ranks override the ranks passed in, so a reload resumes from stored progress; each
        // half of the pair has its own key.
        if (KeyExists(upgrade.upgradableObject.upgradeKey))
            upgrade.upgradableObject.rank = GetRank(upgrade.upgradableObject.upgradeKey);
        if (KeyExists(upgrade.upgradableInterval.upgradeKey))
            upgrade.upgradableInterval.rank = GetRank(upgrade.upgradableInterval.upgradeKey);

        upgrades.Add(upgrade);
        
        upgrade.ballSpawnerController.SetRank(upgrade.upgradableObject.rank);
        upgrade.ballSpawnerController.SetBallWorth(upgrade.upgradableObject.GetWorth());
        // The interval uses the decreasing formula, index times exponent to the power of rank, so
        // an exponent below 1 shortens the interval with each rank.
        upgrade.ballSpawnerController.SetInterval(upgrade.upgradableInterval.GetWorthFloatDecreasing());
    }

    public void Upgrade(int index, UpgradeType type)
    {
        // Out-of-range indexes are ignored without any message.
        if (index < upgrades.Count) {
            Upgrade upgrade = upgrades[index];
            UpgradableObject upgradableObject = GetUpgradableObject(upgrade, type);

            if (HandleUpgrade(upgradableObject))
            {
                if (type == UpgradeType.spawnerValue)
                    upgrade.ballSpawnerController.IncreaseValueRank(upgradableObject);
                else
                    upgrade.ballSpawnerController.IncreaseIntervalRank(upgradableObject);

                // The third argument is true only when this purchase unlocked the spawner, value
                // rank going from 0 to 1.
                AnalyticsManager.Instance().SpawnerUpgraded(index, upgradableObject.rank, type == UpgradeType.spawnerValue && upgradableObject.rank == 1);
            }
        }
    }

    public bool CheckUpgradeAvailable(long currency, UpgradeType type)
    {
        foreach (Upgrade upgrade in upgrades)
        {
            // Any type other than spawnerValue selects the interval object.
            UpgradableObject upgradableObject = type == UpgradeType.spawnerValue ? upgrade.upgradableObject : upgrade.upgradableInterval;

            if (upgradableObject.GetUpgradeCost() <= currency && upgradableObject.HasMoreRanks())
                return true;
        }
        return false;
    }

    public override void SaveRanks()
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            SaveRank(upgrades[i].upgradableObject);
            SaveRank(upgrades[i].upgradableInterval);
        }
    }

    #region PRIVATE
    private UpgradableObject GetUpgradableObject(Upgrade upgrade, UpgradeType type)
    {
        return type == UpgradeType.spawnerValue ? upgrade.upgradableObject : upgrade.upgradableInterval;
    }

    private bool HandleUpgrade(UpgradableObject upgradableObject)
    {
        double cost = upgradableObject.GetUpgradeCost();
        // rankMax is enforced directly here rather than through HasMoreRanks.
        if (HasEnoughCurrency(cost) && upgradableObject.rank < upgradableObject.rankMax)
        {
            Purchase(cost);
            upgradableObject.rank++;
            // Saving after the increment writes every spawner's ranks, not only this one.
            SaveRanks();
            return true;
        }
        return false;
    }
    #endregion
}
