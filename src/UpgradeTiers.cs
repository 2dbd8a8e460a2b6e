/*
 * Holds the rank thresholds that divide an upgrade's ranks into tiers. It also holds rows of
 * factors per upgrade type and index, whose running product scales worth at each tier.
 * GetMultiplier turns a rank into a tier count and multiplies that many leading factors of the
 * matching row; types without a table get 1. The other public methods answer tier questions by
 * walking the same thresholds, two of them cumulatively and one directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeTiers 
{
    public List<int>        tiers;
    public Dictionary<UpgradeType, List<List<float>>> multipliers;

    public void Setup() {
        // Thresholds must stay ascending, because every walk below stops at the first threshold
        // the rank has not reached.
        this.tiers = new List<int>()
        {
            0, 10, 25, 50, 100, 250, 500, 1000
        };

        multipliers = new Dictionary<UpgradeType, List<List<float>>>();

        // Spawner Value
        multipliers.Add(
            UpgradeType.spawnerValue, 
            new List<List<float>>() {
                new List<float>() { 
                    1.0f, // First Item always has to equal 1
                    21.0f, 14.0f, 15.0f, 12.0f, 18.0f, 15.0f, 17.0f 
                },
                new List<float>() { 
                    1.0f,
                    14.0f, 18.0f, 12.0f, 9.0f, 11.0f, 14.0f, 8.0f
                },
                new List<float>() { 
                    1.0f,
                    12.0f, 8.0f, 9.0f, 11.0f, 9.0f, 8.0f, 6.0f
                },
                new List<float>() { 
                    1.0f,
                    8.0f, 12.0f, 4.0f, 8.0f, 5.0f, 7.0f, 5.0f
                },
                new List<float>() { 
                    1.0f,
                    6.0f, 4.0f, 5.0f, 6.0f, 5.0f, 8.0f, 2.0f
                },
                new List<float>() { 
                    1.0f,
                    2.0f, 4.0f, 2.0f, 5.0f, 4.0f, 5.0f, 5.0f
                },
                new List<float>() { 
                    1.0f,
                    2.0f, 2.0f, 4.0f, 5.0f, 2.0f, 3.0f, 2.0f
                },
                new List<float>() { 
                    1.0f,
                    2.0f, 2.0f, 4.0f, 5.0f, 2.0f, 3.0f, 2.0f
                },
                new List<float>() { 
                    1.0f,
                    2.0f, 2.0f, 4.0f, 5.0f, 2.0f, 3.0f, 2.0f
                },
                new List<float>() { 
                    1.0f,
                    2.0f, 2.0f, 4.0f, 5.0f, 2.0f, 3.0f, 2.0f                
                }
            }
        );

        multipliers.Add(
            UpgradeType.spawnerInterval, 
            new List<List<float>>() {
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f },
                new List<float>() { 1.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f }
            }
        );
    }

    public float GetMultiplier(UpgradeType type, int index, int rank) {
        int tier = GetTier(rank);
        if (multipliers.ContainsKey(type)) {
            // Indexes past the table reuse its last row, and the tier is capped at the row length
            // so the product does not read past the row.
            List<float> multiplierRow = index < multipliers[type].Count ? multipliers[type][index] : multipliers[type][multipliers[type].Count - 1];
            int tierMin = tier < multiplierRow.Count ? tier : multiplierRow.Count;

            return GetMultiplierProduct(multiplierRow, tierMin);
        }

        return 1;
    }

    /// <summary>
    /// Subtracts the highest threshold not above the rank: rank 30 gives 30 - 25 = 5, and rank 0
    /// gives 0.
    /// </summary>
    public int GetRankMinusTier(int rank) {
        int i = 0;
        foreach (int tier in tiers) {
            if (rank >= tier) {
                i = tier;
            }
        }

        return rank - i;
    }

    public int GetTierRankDiff(int rank) {
        int _rank = rank;
        int _tierOld = 0;
        // Thresholds are subtracted cumulatively: rank 30 goes to 30, then 20, then stops at 25
        // with 10 as the last threshold passed, returning 15; rank 5 returns 10.
        foreach (int tier in tiers) {
            if (_rank >= tier) {
                _rank   = _rank - tier;
                _tierOld = tier;
            } else {
                return tier - _tierOld;
            }
        }
        // Ranks of 1935 or more, the sum of all thresholds, get 999999.
        return 999999;
    }

    public int GetTierRank(int rank) {
        int _rank = rank;
        // The same cumulative walk, returning the threshold the leftover rank falls short of: rank
        // 30 gives 25, rank 10 gives 25, rank 5 gives 10.
        foreach (int tier in tiers) {
            if (_rank >= tier) {
                _rank = _rank - tier;
            } else {
                return tier;
            }
        }
        return 999999;
    }

    private int GetTier(int rank) { 
        // Counts thresholds at or below the rank, so rank 0 is tier 1, rank 10 is tier 2, and 1000
        // or more is tier 8; tier 1 makes the product just the leading 1.
        int tier = 0;
        foreach (int threshold in tiers)
        {
            if (rank < threshold)
                return tier;
            tier++;
        }
        return tier;
    }

    /// <summary>
    /// Product of the first tier factors; tier 0 gives 1.
    /// </summary>
    public float GetMultiplierProduct(List<float> multiplierRow, int tier) {
        float _multiplier = 1.0f;
        for (int i = 0; i < tier; i++) {
            _multiplier *= multiplierRow[i];
        }

        return _multiplier;
    }
}
