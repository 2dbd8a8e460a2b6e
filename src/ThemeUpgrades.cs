/*
 * Selects a theme only when its upgrade counts as unlocked, meaning the current prestige value is
 * at least the upgrade's cost; a selected theme is applied through ThemeManager and stored as the
 * player's CurrentTheme.
 */
using UnityEngine;

public class ThemeUpgrades : Upgrades
{

    public ThemeUpgrades() { }

    public void Upgrade(int index) {
        if (index < upgrades.Count) {
            Upgrade upgrade = GetUpgradeWithIndex(index);

            // A locked theme leaves both the active and stored theme unchanged.
            if(IsUnlocked(upgrade)) {
                ThemeManager.Instance().SetTheme(index);
                GameManager.manager.player.persistentData.CurrentTheme = index;
            } else {
            }
        }
    }

    public bool IsUnlocked(int _index) {
        return IsUnlocked(GetUpgradeWithIndex(_index));
    }

    public bool IsUnlocked(Upgrade upgrade)
    {
        double cost = upgrade.upgradableObject.GetUpgradeCost();
        return HasEnoughPrestige(cost);
    }


    private Upgrade GetUpgradeWithIndex(int index) {
        foreach (Upgrade upgrade in upgrades) {
            if(upgrade.index == index) {
                return upgrade;
            }
        }
        // No upgrade carries a matching index field, so the list position is used instead.
        return upgrades[index];
    }

    private bool HasEnoughPrestige(double cost) {
        
        // A prestige value equal to the cost unlocks the theme.
        return GameManager.manager.prestigeManager.GetPrestigeValue() >= cost;
    }
}
