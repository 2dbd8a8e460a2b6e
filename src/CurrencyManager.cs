/*
 * Tracks the player's soft currency as doubles: a spendable balance, a session total and a
 * lifetime total, loaded in Setup from saved player data and written back by Save. Add raises all
 * three. Unless told to ignore the amount, Add also feeds a running tally. A coroutine started by
 * UpdateCurrencyGained samples that tally every ten seconds into a per-second earning rate,
 * averages it over a rolling window and shows it in the UI. Purchase lowers only the balance.
 * Setup must run before Add, Save or UpdateCurrencyGained, since they read gameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Currency manager.
/// Controls the currency text,
/// working out the currency
/// gained since the player
/// last left the game.
/// </summary>
public class CurrencyManager : MonoBehaviour
{

    /// <summary>
    /// Set from GameManager.manager in Setup; Add, Save and the rate coroutine all read it.
    /// </summary>
    private GameManager gameManager;

    public CollectionManager collectionManager;

    private bool collectCurrency = false;

    public long currency;
    /// <summary>
    /// Currency earned since the last ten-second sample; the coroutine divides it by ten to get a
    /// per-second rate, then zeroes it. Example: 50 earned in one window records a rate of 5.
    /// </summary>
    private double currencyGainedDouble;

    public double currencyDouble;
    private double currencySession;
    private double currencyLifetime;


    /// <summary>
    /// Stays 0 until the end of Setup sets it to 2.
    /// </summary>
    private int _REVENUE_MULTIPLIER;
    /// <summary>
    /// Loop flag for CheckCurrencyGained, set true by UpdateCurrencyGained; nothing in this class
    /// sets it false.
    /// </summary>
    private bool _checkCurrencyGained;

    // Use this for initialization
    public void Setup(double newCurrency)
    {
        Debug.Log("[CurrencyManager] Setup");
        gameManager = GameManager.manager;
        currencyDouble = newCurrency;

        currencySession = gameManager.player.data.CurrencySession;
        currencyLifetime = gameManager.player.data.CurrencyLifetime;

        // Session and lifetime totals are lifted to at least the loaded balance. Example: balance
        // 500 with a saved lifetime of 300 makes lifetime 500.
        if (currencyDouble > currencyLifetime)
        {
            currencyLifetime = currencyDouble;
        }
        if (currencyDouble > currencySession)
        {
            currencySession = currencyDouble;
        }

        // Collection setup comes before UpdateCurrencyGained, which may call
        // collectionManager.CalcEarnings for time spent away.
        collectionManager.Setup();
        UpdateText();
        UpdateCurrencyGained();

        _REVENUE_MULTIPLIER = 2;
    }

    public bool CollectCurrency { get => collectCurrency; set => collectCurrency = value; }

    /// <summary>
    /// Zeroes the session total and the pending sample tally but leaves the balance and lifetime
    /// total as they are.
    /// </summary>
    public void Reset()
    {
        currencyGainedDouble = 0;
        currencySession = 0;
    }

    public double GetDouble()
    {
        return currencyDouble;
    }

    public double GetCurrencySession()
    {
        return currencySession;
    }

    public double GetCurrencyLifetime()
    {
        return currencyLifetime;
    }

    public bool Enough(double cost)
    {
        return currencyDouble >= cost;
    }

    public int GetRevenueMultiplier()
    {
        // Returns 2 while the income powerup is active, otherwise 1.
        return PowerupManager.Instance().IsPowerupActive(PowerupType.income) ? _REVENUE_MULTIPLIER : 1;
    }

    /// <summary>
    /// Adds the given amount of currency.
    /// </summary>
    /// <param name="increase"></param>
    public void Add(double increase, bool ignore = false)
    {
        // With ignore set, the amount is left out of currencyGainedDouble, so it never counts toward
        // the earning rate. The revenue multiplier is already in the amount (the ball's worth).
        // Purchase lowers only currencyDouble, so session and lifetime keep every earning.
        currencyDouble += increase;
        currencySession += increase;
        currencyLifetime += increase;

        // On every gain while the worlds menu is still locked, the world panel re-checks whether
        // to show itself.
        if (!GameManager.manager.player.persistentData.WorldsMenuUnlocked)
        {
            WorldPanelManager.Instance().CheckDisplay();
        }

        if (gameManager.tutorialManager.IsActive())
        {
            gameManager.tutorialManager.SetCurrency(currencyLifetime);
        }

        // Once lifetime passes the threshold, every later Add calls RequestReview again.
        CheckRequestReview();

        UpdateText();
        if (!ignore)
        {
            currencyGainedDouble += increase;
        }
    }



    /// <summary>
    /// Time since the last collection is passed to collectionManager.CalcEarnings only when over
    /// one minute. The sample tally is cleared and a new rate coroutine starts on each call,
    /// alongside any already running.
    /// </summary>
    public void UpdateCurrencyGained()
    {
        // timeSinceSave is only logged.
        TimeSpan timeSinceSave = DateTime.Now - gameManager.player.data.TimeLastSaved;
        TimeSpan timeSinceCurrencyCollected = DateTime.Now - gameManager.player.data.TimeLastCollected;

        Debug.Log("[CM] TimeSinceSave: " + timeSinceSave + "\n TimeSinceCollect: " + timeSinceCurrencyCollected);

        if (timeSinceCurrencyCollected.TotalMinutes > 1)
        {
            collectionManager.CalcEarnings(timeSinceCurrencyCollected);
        }

        currencyGainedDouble = 0;
        _checkCurrencyGained = true;
        StartCoroutine(CheckCurrencyGained());
    }

    public void Save()
    {
        print("[CM] Currency: " + GetDouble());
        gameManager.player.data.CurrencyDouble = GetDouble();
        gameManager.player.data.CurrencySession = GetCurrencySession();
        gameManager.player.data.CurrencyLifetime = GetCurrencyLifetime();
    }

    private void CheckRequestReview()
    {
        // The threshold is 2^17 = 131072.
        if (currencyLifetime > Mathf.Pow(2, 17))
        {
            gameManager.RequestReview();
        }
    }

    /// <summary>
    /// The window holds totalTime / frequency = 30 samples, the last five minutes. Once full, the
    /// oldest rate is dropped before each new one is added.
    /// </summary>
    IEnumerator CheckCurrencyGained()
    {
        float frequency = 10;
        float totalTime = 300;
        float saveFrequency = 2 * 60;
        float count = 0;

        while (_checkCurrencyGained)
        {
            yield return new WaitForSeconds(frequency);
            count += frequency;
            print("[CM] CheckCurrencyGained");
            // While collectCurrency is true the sample is thrown away: nothing is recorded, but
            // the tally is still zeroed below.
            if (!collectCurrency)
            {
                print("[CM] Currency Rate " + currencyGainedDouble / frequency);
                if (gameManager.player.data.CurrencyRatesDouble.Count < totalTime / frequency)
                {
                    gameManager.player.data.CurrencyRatesDouble.Add(currencyGainedDouble / frequency);
                }
                else
                {
                    gameManager.player.data.CurrencyRatesDouble.RemoveAt(0);
                    gameManager.player.data.CurrencyRatesDouble.Add(currencyGainedDouble / frequency);
                }
                // Example: stored rates 4, 6 and 8 average to 6. The list is never empty here,
                // because a rate was just added.
                gameManager.player.data.CurrencyRateDouble = gameManager.player.data.CurrencyRatesDouble.Average();

                // count grows by 10 each sample, even skipped ones, so the first save comes when
                // count reaches 130 seconds, 13 samples in. Then count restarts from 0.
                if(count > saveFrequency)
                {
                    gameManager.SaveWorld();
                    count = 0;
                }

                UIManager.Instance().SetCurrencyRateDouble(gameManager.player.data.CurrencyRatesDouble);
            }
            currencyGainedDouble = 0;
        }

        yield return null;
    }

    /// <summary>
    /// Purchases the given cost.
    /// </summary>
    /// <param name="cost">Cost.</param>
    public bool Purchase(double cost)
    {
        Debug.Log("[CM] Purchasing for: " + cost + " / " + currency);
        // A cost equal to the balance succeeds and leaves exactly 0; session and lifetime totals
        // are not reduced.
        if (cost <= currencyDouble)
        {
            Debug.Log("[CM] Purchasing success");
            currencyDouble -= cost;
            UpdateText();

            return true;
        }
        else
        {
            Debug.Log("[CM] Purchasing fail");
            return false;
        }
    }

    private void UpdateText()
    {
        UIManager.Instance().SetCurrencyDouble(currencyDouble);
    }

}
