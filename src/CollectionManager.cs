/*
 * Computes and pays out currency earned while the player was away, and gives dice rolls for two
 * chance-based income bonuses. Setup registers four income upgrades with UpgradeManager.
 * CalcEarnings turns elapsed time into an amount, stores it in currencyToEarn and opens the
 * earnings panel with the normal and doubled values. Collect or CollectEarnings then pays that
 * stored amount, so CalcEarnings must run first. If it hasn't run, the field's default of 0 is
 * added.
 */
using UnityEngine;

using System;

public class CollectionManager : MonoBehaviour {
	/// <summary>
	/// Shared between CalcEarnings, which sets it, and CollectEarnings, which pays it out times a
	/// multiplier.
	/// </summary>
	private double currencyToEarn;

	public void Setup(){
		LocalizationManager lm = LocalizationManager.Instance ();

		UpgradableObject u1 = new UpgradableObject (UpgradeType.earningCap, lm.GetLocalizedValue("misc_title_1_2"), 0, 0, 20, 2, 12, 2, 6, 5);
		UpgradableObject u2 = new UpgradableObject (UpgradeType.earningRate, lm.GetLocalizedValue("misc_title_1_3"), 1, 0, 20, 2, 21, 0.02f, 1, 5);
		UpgradableObject u3 = new UpgradableObject (UpgradeType.randomSpawnExtraBall, lm.GetLocalizedValue("misc_title_1_1"), 0, 0, 20, 2, 31, 0.01f, 1, 5);
		UpgradableObject u4 = new UpgradableObject (UpgradeType.randomDoubleBallWorth, lm.GetLocalizedValue("misc_title_1_4"), 0, 0, 20, 2, 41, 0.01f, 1, 5);

		UpgradeManager.Instance ().incomeUpgrades.Add (u1);
		UpgradeManager.Instance ().incomeUpgrades.Add (u2);
		UpgradeManager.Instance ().incomeUpgrades.Add (u3);
		UpgradeManager.Instance ().incomeUpgrades.Add (u4);
	}
		
	/// <summary>
	/// A rewarded collect also calls gemsManager.Purchase(100) and doubles the payout. A plain
	/// collect pays the stored amount once.
	/// </summary>
	public void Collect(bool reward){

		if (reward) {
			GameManager.manager.gemsManager.Purchase (100);
		}

		int mult = (reward ? 2 : 1);
		CollectEarnings (mult);
	}

	public void CalcEarnings(TimeSpan timeGone) {
		float secondsPerMinute = 60;
		// Per-minute rate: for example, CurrencyRateDouble 10 times GetEarningRate 1 times 60
		// gives 600.
		double rate = (GameManager.manager.player.data.CurrencyRateDouble * GetEarningRate () * secondsPerMinute);
		Debug.Log ("[CollectionManager] rate: " + rate + "\n player.data.CurrencyRate: " + GameManager.manager.player.data.CurrencyRateDouble + "\n GetEarningRate: " + GetEarningRate() + "\n GetEarningCap: " + GetEarningCap() + "\n timeGone: ?" + timeGone.TotalMinutes);
		// Elapsed minutes are capped. With a cap of 60 and 90 minutes away, 600 * 60 = 36000 is
		// earned. At 45 minutes the result is 600 * 45 = 27000.
		if (timeGone.TotalMinutes > GetEarningCap ()) {
			currencyToEarn = rate * GetEarningCap ();
		} else {
			currencyToEarn = rate * timeGone.TotalMinutes;
		}
		CheckIfShowPanel (timeGone);
	}

	public void SetActive(bool active){
		StartCoroutine (UIManager.Instance().menus.awayEarnings.AnimatePanel (active));
	}

	public float GetRandomDoubleBallWorth(){
		UpgradableObject up = UpgradeManager.Instance ().incomeUpgrades.Get (UpgradeType.randomDoubleBallWorth).upgradableObject;
		if (up.rank > 0) {
			return up.GetWorthFloatFraction ();
		}
		return 0;
	}
	/// <summary>
	/// r is uniform in 0 to 100, so the worth acts as a percent chance: a worth of 5 succeeds about
	/// 5% of the time. At rank 0 the worth is 0, and 0 &gt; r is never true for r &gt;= 0.
	/// </summary>
	public bool RandomDoubleBallWorth(){
		float r = UnityEngine.Random.Range (0.0f, 100.0f);
		return GetRandomDoubleBallWorth () > r;
	}


	public float GetRandomSpawnExtraBall(){
		UpgradableObject up = UpgradeManager.Instance ().incomeUpgrades.Get (UpgradeType.randomSpawnExtraBall).upgradableObject;
		if (up.rank > 0) {
			return up.GetWorthFloatFraction ();
		}
		return 0;
	}
	public bool RandomSpawnExtraBall(){
		float r = UnityEngine.Random.Range (0.0f, 100.0f);
		return GetRandomSpawnExtraBall () > r;
	}




	/// <summary>
	/// Besides adding the currency, this clears the CollectCurrency flag set by CheckIfShowPanel,
	/// records the collection time and hides the panel.
	/// </summary>
	public void CollectEarnings(int mult)
	{
		GameManager.manager.currency.Add (currencyToEarn * mult, true);
		GameManager.manager.currency.CollectCurrency = false;
		GameManager.manager.UpdateTimeLastCollected ();
		SetActive (false);
	}

	/// <summary>
	/// Always opens the panel. Button 2 shows the doubled amount that a rewarded Collect pays.
	/// </summary>
	private void CheckIfShowPanel(TimeSpan timeGone) {
		SetActive (true);
		Debug.Log ("[CM] Currency Rate used " + GameManager.manager.player.data.CurrencyRateDouble);
		Debug.Log ("[CM] Time Passed " + timeGone.TotalMinutes);
		Debug.Log ("[CM] Time Passed (int) " + (int)timeGone.TotalMinutes);

		UIManager.Instance ().menus.awayEarnings.SetButton1Text (GameManager.manager.currencyConverter.ReturnNumber (currencyToEarn));
		UIManager.Instance ().menus.awayEarnings.SetButton2Text (GameManager.manager.currencyConverter.ReturnNumber (currencyToEarn * 2));
		GameManager.manager.currency.CollectCurrency = true;
	}

	private int GetEarningCap(){
		// The int cast drops any fractional part of the worth, so the cap is a whole number of
		// minutes.
		return (int)UpgradeManager.Instance ().incomeUpgrades.Get (UpgradeType.earningCap).upgradableObject.GetWorthFraction();
	}

	private float GetEarningRate(){
		return UpgradeManager.Instance ().incomeUpgrades.Get (UpgradeType.earningRate).upgradableObject.GetWorthFloatFraction ();
	}

}
