/*
 * Shows the time left until EndTime in a Text field and triggers a power-up check when it reaches
 * zero. StartCountdown polls every 0.01 seconds through InvokeRepeating. Each tick recomputes the
 * remainder from the wall clock. At zero, polling is cancelled, the text is cleared and
 * PowerupManager.CheckPowerUps runs. EarlyEnd cancels polling without that check.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CountdownTimer : MonoBehaviour {
	public Text countdownText;
	private float time;
	private float countdownTime;
	private ColorManager colorManager;
	private System.DateTime endTime;

	private float maxTime = 100.0f;
	private float incrementTime = 0.01f;

	/// <summary>
	/// Setting Time refreshes the label at once. The seconds are truncated, so 59.9 displays as
	/// 59s.
	/// </summary>
	public float Time{ get{return time;} set{time=value; UpdateText(new System.TimeSpan(0,0,(int)time));}}
	public DateTime EndTime{ get{return endTime;} set{endTime=value;}}
	public float MaxTime{ get{return maxTime;} set{maxTime=value;}}

	public void Setup(){
		colorManager = new ColorManager ();
		colorManager.Setup ();
	}

	public void ResetCountdownMenu(){
		EarlyEnd ();
		UpdateText(new System.TimeSpan(0,0,(int)time));
	}
	public void StartCountdown()
	{
		countdownTime = time;
		InvokeRepeating ("Countdown", incrementTime, incrementTime);
	}

	void Countdown(){
		countdownTime -= incrementTime;
		// The remainder is recomputed from EndTime and DateTime.Now on each tick, so the display
		// follows real time regardless of how evenly the invokes fire.
		countdownTime = (float)(endTime - DateTime.Now).TotalSeconds;
		if (countdownTime <= 0.0f) {
			CancelInvoke ("Countdown");
			EndOfCountdown ();
			countdownTime = 0.0f;
		}

		// After the end branch, countdownTime is 0, so the text is rewritten as "0s" right after
		// EndOfCountdown cleared it.
		UpdateText(new TimeSpan(0, 0, (int)countdownTime));
	}

	void EndOfCountdown()
	{
		countdownText.text = string.Empty;
		PowerupManager.Instance ().CheckPowerUps ();
	}


	void UpdateText(TimeSpan timeLeft) {

		// Format examples: 45 seconds gives "45s", 125 gives "2:05", and 3725 gives "01:02:05".
		if (timeLeft.TotalSeconds < 60) {
			
			countdownText.text =  timeLeft.Seconds + "s";

		} else if (timeLeft.TotalSeconds >= 60 && timeLeft.TotalSeconds < 3600) {

			countdownText.text = string.Format("{0:0}:{1:00}", timeLeft.Minutes, timeLeft.Seconds);

		} else if (timeLeft.TotalHours < 10) {

			countdownText.text = string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

		} else {
			countdownText.text = string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
		}

	}

	public void EarlyEnd() {
		CancelInvoke ("Countdown");
	}



}
