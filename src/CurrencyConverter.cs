/*
 * Turns a number into a short display string by picking a magnitude tier, dividing by that tier's
 * power of a thousand and formatting it with that tier's suffix pattern. The float and double
 * overloads use the same thresholds and patterns, and they share no state.
 */
using UnityEngine;

public class CurrencyConverter
{
    public CurrencyConverter() {}

    /// <summary>
    /// Each tier has two branches. At ten times its divisor or more, one decimal place is kept;
    /// below that, two are kept. The million and thousand tiers switch at a hundred times their
    /// divisor instead. Branches are tested from the largest down, so the first match wins.
    /// Example: 1234567 passes 1000000, becomes 1.234567 and formats as 1.23M.
    /// </summary>
    public string ReturnNumber(float num) {
        // The float is widened to double for these comparisons, and the divisions use double
        // literals, so the scaled value is formatted as a double. Every value at or above this
        // threshold stays in this tier, however large.
        if (num >= 10000000000000000000000000000000d) {
            return (num/(1E30)).ToString("0.#FF");
        }
        else if (num >= 1000000000000000000000000000000d) {
            return (num/(1E30)).ToString("0.##FF");
        }
        else if (num >= 10000000000000000000000000000d) {
            return (num/(1E27)).ToString("0.#EE");
        }
        else if (num >= 1000000000000000000000000000d) {
            return (num/(1E27)).ToString("0.##EE");
        }
        else if (num >= 10000000000000000000000000d) {
            return (num/(1E24)).ToString("0.#DD");
        }
        else if (num >= 1000000000000000000000000d) {
            return (num/(1E24)).ToString("0.##DD");
        }
        else if (num >= 10000000000000000000000d) {
            return (num/(1E21)).ToString("0.#CC");
        }
        else if (num >= 1000000000000000000000d) {
            return (num/(1E21)).ToString("0.##CC");
        }
        else if (num >= 10000000000000000000f) {
            return (num/(1E18)).ToString("0.#BB");
        }
        else if (num >= 1000000000000000000f) {
            return (num/(1E18)).ToString("0.##BB");
        }
        else if (num >= 10000000000000000f) {
            return (num/(1E15)).ToString("0.#AA");
        }
        else if (num >= 1000000000000000f) {
            return (num/(1E15)).ToString("0.##AA");
        }
        else if (num >= 10000000000000f) {
            return (num/(1E12)).ToString("0.#T");
        }
        else if (num >= 1000000000000f) {
            return (num/(1E12)).ToString("0.##T");
        }
        else if (num >= 10000000000f) {
            return (num/(1E9)).ToString("0.#B");
        }
        else if (num >= 1000000000f) {
            return (num/(1E9)).ToString("0.##B");
        }
        else if (num >= 100000000f) {
            return (num/(1E6)).ToString("0.#M");
        }
        else if (num >= 1000000f) {
            return (num/(1E6)).ToString("0.##M");
        }
        else if (num >= 100000f) {
            return (num/(1E3)).ToString("0.#k");
        }
        else if (num >= 10000f) {
            // Rounding to the kept places can carry over without moving to the next tier: 99999
            // becomes 99.999 and prints as 100k.
            return (num/(1E3)).ToString("0.##k");
        }
        else {
            // Values below ten thousand land here, and so does every negative value, since no
            // threshold is met. They are rounded to a whole number with group separators, e.g.
            // 9999.6 shows as 10,000 and -2500000 as -2,500,000.
            return num.ToString("#,0");
        }
    }

    /// <summary>
    /// Same tiers and patterns as the float overload, over the full double range. NaN fails every
    /// comparison and reaches the last branch.
    /// </summary>
    public string ReturnNumber(double num) {
        if (num >= 10000000000000000000000000000000d) {
            return (num/(1E30d)).ToString("0.#FF");
        }
        else if (num >= 1000000000000000000000000000000d) {
            return (num/(1E30d)).ToString("0.##FF");
        }
        else if (num >= 10000000000000000000000000000d) {
            return (num/(1E27d)).ToString("0.#EE");
        }
        else if (num >= 1000000000000000000000000000d) {
            return (num/(1E27)).ToString("0.##EE");
        }
        else if (num >= 10000000000000000000000000d) {
            return (num/(1E24)).ToString("0.#DD");
        }
        else if (num >= 1000000000000000000000000d) {
            return (num/(1E24)).ToString("0.##DD");
        }
        else if (num >= 10000000000000000000000d) {
            return (num/(1E21d)).ToString("0.#CC");
        }
        else if (num >= 1000000000000000000000d) {
            return (num/(1E21d)).ToString("0.##CC");
        }
        else if (num >= 10000000000000000000d) {
            return (num/(1E18d)).ToString("0.#BB");
        }
        else if (num >= 1000000000000000000d) {
            return (num/(1E18d)).ToString("0.##BB");
        }
        else if (num >= 10000000000000000d) {
            return (num/(1E15d)).ToString("0.#AA");
        }
        else if (num >= 1000000000000000d) {
            return (num/(1E15d)).ToString("0.##AA");
        }
        else if (num >= 10000000000000d) {
            return (num/(1E12d)).ToString("0.#T");
        }
        else if (num >= 1000000000000d) {
            return (num/(1E12d)).ToString("0.##T");
        }
        else if (num >= 10000000000d) {
            return (num/(1E9d)).ToString("0.#B");
        }
        else if (num >= 1000000000d) {
            return (num/(1E9d)).ToString("0.##B");
        }
        else if (num >= 100000000d) {
            return (num/(1E6d)).ToString("0.#M");
        }
        else if (num >= 1000000d) {
            return (num/(1E6d)).ToString("0.##M");
        }
        else if (num >= 100000d) {
            return (num/(1000d)).ToString("0.#k");
        }
        else if (num >= 10000d) {
            return (num/(1000d)).ToString("0.##k");
        }
        else {
            return num.ToString("#,0");
        }
    }
}// CurrencyConverter
