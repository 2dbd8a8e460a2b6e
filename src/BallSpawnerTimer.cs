using UnityEngine;
using UnityEngine.UI;

/* 
BallSpawnerTimer controls the animation for a specific
spawner device button circular countdown timer, displaying
a visual aide for the player to see how long it will take
for the spawner device to complete the countdown and produce
another ball.
*/

public class BallSpawnerTimer : MonoBehaviour {
    public Image countdownCircle;
    private float time;
    private float maxTime = 100.0f;

    private float countdownTime;
    /// <summary>
    /// Each Countdown tick adds this amount and also runs every this many seconds, so countdownTime
    /// tracks elapsed seconds.
    /// </summary>
    private float incrementTime = 0.01f;
	private ColorManager colorManager;

    public float Time {
        get {
            return this.time;
        }
        set {
            this.time = value;
        }
    }
    public float MaxTime {
        get {
            return this.maxTime;
        }
        set {
            this.maxTime = value;
            // Redraws right away from the running countdown, so changing the limit mid-count keeps
            // the circle in step.
            this.countdownCircle.fillAmount = this.countdownTime / this.maxTime;
        }
    }
	public void Setup(){
		colorManager = new ColorManager();
		colorManager.Setup();
	}
    public void ResetCountdownMenu() {
        this.EarlyEnd();
        // Shows the stored start time, not the running count. With time 25 and maxTime 100 the
        // circle is a quarter full.
        this.countdownCircle.fillAmount = this.time / this.maxTime;
    }
    public void StartCountdown() {
        // start at countdown
        this.countdownTime = this.time;
        // Repeats every 0.01 seconds until Countdown passes maxTime or EarlyEnd cancels it.
        InvokeRepeating("Countdown", this.incrementTime, this.incrementTime);
    }
    private void Countdown() {
        // update the current countdown
        this.countdownTime += this.incrementTime;
        // Stop counting down, the max time has been reached and a ball is produced
        if(this.countdownTime >= this.maxTime) {
            // The circle is still redrawn on this last tick, so it ends at or just past full.
            CancelInvoke("Countdown");
        }
        // update the image to show to the player a filling amount of the spawning completion
        UpdateCountDownCircle();
    }
    // update the ui image to show to user filling amount based on the readout
    private void UpdateCountDownCircle() {
        this.countdownCircle.fillAmount = this.countdownTime / this.maxTime;
    }
    // End the active countdown early due to an outside force speeding up the process
    public void EarlyEnd() {
        CancelInvoke("Countdown");
    }
}
