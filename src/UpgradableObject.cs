/*
 * Describes one purchasable upgrade: its persistence key, its current and maximum rank, and the
 * parameters of a cost curve and several worth curves. Each public getter evaluates a private
 * formula at the current rank, and each Diff getter returns the gain from one more rank, the
 * formula at rank + 1 minus the formula at rank. The key comes from UpgradeManager.GetHex, and the
 * plain worth reads tier multipliers from UpgradeManager. A set-up manager must therefore exist
 * before construction and before worth queries.
 */
using DG.Tweening;
using UnityEngine;

public class UpgradableObject 
{
    public UpgradeType  type;

    public string       upgradeKey;
    public string       name;
    public int          index;
    public int          rank;
    public int          rankMax;

    public float        costPowIndex;
    public float        costPowExponent;

    public float        worthPowIndex;
    public float        worthPowExponent;
    public float        powExponentTier;

    public UpgradableObject(UpgradeType newType, string newUpgradeKey, string newName, int newIndex, int newRank, int newRankMax, float newCostPowIndex, float newCostPowExponent, float newWorthPowIndex, float newWorthPowExponent, float newPowExponentTier) {
        type                = newType;
        upgradeKey          = UpgradeManager.Instance().GetHex(newType, newIndex);
        name                = newName;
        index               = newIndex;
        rank                = newRank;
        rankMax             = newRankMax;
        costPowIndex        = newCostPowIndex;
        costPowExponent     = newCostPowExponent;
        worthPowIndex       = newWorthPowIndex;
        worthPowExponent    = newWorthPowExponent;
        powExponentTier     = newPowExponentTier;
    }

    public UpgradableObject(UpgradeType newType, string newName, int newIndex, int newRank, int newRankMax, float newCostPowIndex, float newCostPowExponent, float newWorthPowIndex, float newWorthPowExponent, float newPowExponentTier) {
        type                = newType;
        upgradeKey          = UpgradeManager.Instance().GetHex(newType, newIndex);
        name                = newName;
        index               = newIndex;
        rank                = newRank;
        rankMax             = newRankMax;
        costPowIndex        = newCostPowIndex;
        costPowExponent     = newCostPowExponent;
        worthPowIndex       = newWorthPowIndex;
        worthPowExponent    = newWorthPowExponent;
        powExponentTier     = newPowExponentTier;
    }

	#region HANDLERS
    // Worth Cost

    public double GetUpgradeCost() {
        // Cost grows 1.8 times per rank: with costPowIndex 10 and costPowExponent 2 the base is
        // 100, so rank 2 costs 100 × 3.24 = 324.
        float multiplyRank = 1.8f;
        return Mathf.Pow(costPowIndex, costPowExponent) * Mathf.Pow(multiplyRank, rank);
    }

    public bool EnoughToUpgrade() {
        double cost =  GetUpgradeCost();
        return GameManager.manager.currency.Enough(cost);
    }

    public bool HasMoreRanks() {
        // Themes report more ranks at any rank; other types stop at rankMax.
        return type == UpgradeType.theme ? true : rank < rankMax;
    }

    public bool IsUnlocked() {
        return rank > 0;
    }

    public int GetTier()
    {
        // These tier queries pass the current rank to UpgradeTiers, which walks its thresholds.
        return UpgradeManager.Instance().upgradeTiers.GetTierRank(rank);
    }

    public int GetTierDiff()
    {
        return UpgradeManager.Instance().upgradeTiers.GetTierRankDiff(rank);
    }

    public int GetRankMinusTier()
    {
        return UpgradeManager.Instance().upgradeTiers.GetRankMinusTier(rank);
    }
    #endregion

    #region GETTERS
    // Worth

    public double GetWorth() {
        return GetWorthDefault(rank);
    }

    public double GetWorthDiff() {
        return GetWorthDefault(rank + 1) - GetWorthDefault(rank);
    }

    // Worth Exponent

    public float GetWorthExponent() {
        return GetWorthExponentDefault(rank);
    }

    public float GetWorthExponentDiff() {
        return GetWorthExponentDefault(rank + 1) - GetWorthExponentDefault(rank);
    }

    // Worth Fraction

    public double GetWorthFraction() {
        return GetWorthFractionDefault(rank);
    }

    public double GetWorthFractionDiff() {
        return GetWorthFractionDefault(rank + 1) - GetWorthFractionDefault(rank);
    }

    // Worth Float Increasing

    public float GetWorthFloat() {
        return GetWorthFloatIncreasingDefault(rank);
    }

    public float GetWorthFloatDiff() {
        return GetWorthFloatIncreasingDefault(rank + 1) - GetWorthFloatIncreasingDefault(rank);
    }

    // Worth Float Decreasing

    public float GetWorthFloatDecreasing() {
        return GetWorthFloatDecreasingDefault(rank);
    }

    public float GetWorthFloatDecreasingDiff() {
        return GetWorthFloatDecreasingDefault(rank + 1) - GetWorthFloatDecreasingDefault(rank);
    }

    // Worth Float Fraction

    public float GetWorthFloatFraction() {
        return GetWorthFloatFractionDefault(rank);
    }

    public float GetWorthFloatFractionDiff() {
        return GetWorthFloatFractionDefault(rank + 1) - GetWorthFloatFractionDefault(rank);
    }

    // Worth Level
    public float GetWorthLevel() {
        return GetWorthLevel(rank);
    }

    public float GetWorthLevelDiff() {
        return GetWorthLevel(rank + 1) - GetWorthLevel(rank);
    }
    #endregion

    private float GetWorthLevel(int valueRank) {
        // Linear in rank at a twenty-fifth per rank: index 1 at rank 5 gives 1.2.
        return worthPowIndex + valueRank / 25.0f;
    }

    private double GetWorthDefault(int valueRank) {
        // Rank 0 gives 0 worth. With a base of 2^3 = 8, rank 12 at index 0 of spawnerValue falls
        // in tier 2 with multiplier 21, so worth is 8 × 12 × 21 = 2016; the cast to long drops any
        // fraction.
        return (long)(Mathf.Pow(worthPowIndex, worthPowExponent) * valueRank * UpgradeManager.Instance().upgradeTiers.GetMultiplier(type, index, valueRank));
    }

    private float GetWorthExponentDefault(int valueRank) {
        float divider = 10.0f;
        // The exponent rises a tenth per rank and the result is rounded to two decimals: index 2,
        // exponent 1 and rank 5 give 2^1.5 ≈ 2.828, returned as 2.83.
        float decimals = Mathf.Pow(worthPowIndex, worthPowExponent + valueRank / divider);
        return Mathf.RoundToInt(decimals * 100) / 100f;
    }

    private double GetWorthFractionDefault(int valueRank) {
        float multiplyRank = 1.04f;
        // Compounds 4% per rank on the base and truncates with the long cast, so small bases can
        // stay flat for several ranks.
        return (long)(Mathf.Pow(worthPowIndex, worthPowExponent) * Mathf.Pow(multiplyRank, valueRank));
    }

    private float GetWorthFloatIncreasingDefault(int valueRank) {
        // Rank 0 already yields the base value, with one more base step per rank after that.
        return Mathf.Pow(worthPowIndex, worthPowExponent) * (valueRank + 1);
    }

    private float GetWorthFloatDecreasingDefault(int valueRank) {
        // Here worthPowExponent acts as a per-rank ratio on worthPowIndex: index 2 with ratio 0.9
        // at rank 2 gives 2 × 0.81 = 1.62.
        return (worthPowIndex * Mathf.Pow(worthPowExponent, valueRank));
    }
    
    private float GetWorthFloatFractionDefault(int valueRank) {
        float multiplyRank = 1.04f;

        // Combines the linear step with 4% compounding, without truncation: base × (rank + 1) ×
        // 1.04^rank.
        return (Mathf.Pow(worthPowIndex, worthPowExponent) * (valueRank + 1)) * Mathf.Pow(multiplyRank, valueRank);
    }
}
