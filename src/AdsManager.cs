/*
 * Coordinates in-game ads by delegating to an AppLovin wrapper and a MoPub mediation component.
 * Rewarded videos go through MoPub. Readiness checks re-request a video when none is loaded and
 * the last request is over 30 seconds old. The reward type chosen when a video is shown is kept
 * until RewardUser passes it to the game manager. Interstitials come from AppLovin, at most one
 * per 60 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
	static AdsManager adsManager;
	public ALManager almanger;
	public MoPubMediation mopub;
	DateTime lastAd;
	DateTime lastRewardedVideoRequested;

	private RewardType rewardType;

	/// <summary>
	/// Lazily finds the scene's AdsManager on first use and caches it; logs an error and returns
	/// null if none exists.
	/// </summary>
	static public AdsManager Instance(){
		if(!adsManager){
			adsManager=FindObjectOfType(typeof(AdsManager)) as AdsManager;
			if(!adsManager)
				Debug.LogError("There needs to be one active AdsManager script on a GameObject in your scene.");
		}
		return adsManager;
	}

	public void Init () {
		almanger.Init ();
		mopub.Init ();
	}
	/// <summary>
	/// Waits 3 seconds before requesting the first rewarded video.
	/// </summary>
	public IEnumerator Setup () {
		yield return new WaitForSeconds (3f);
		print ("[AdsManager] Setup");
		CacheRewardedVideo ();

	}
	public void HasUserConsent(bool consent) {
		almanger.HasUserConsent (consent);
	}
	public void ShowBannerAd () {

	}
	/// <summary>
	/// Example: with no video loaded and the last request 45 seconds ago, a new request is sent,
	/// but this call still returns false.
	/// </summary>
	public bool IsRewardedVideoReady () {
		if (mopub.IsInitialized ()) {
			float seconds = 30f;
			if (!mopub.IsRewardedVideoReady ()) {
				if ((DateTime.Now - lastRewardedVideoRequested).TotalSeconds > seconds) {
					Debug.Log ("[AM] Requesting new rewarded video - timeSince > " + seconds);
					CacheRewardedVideo ();
				}
				return false;
			}
			return true;
		}
		return false;
	}
	public void CacheRewardedVideo () {
		Debug.Log ("[AdsManager] CacheRewardedVideo");
		// The timestamp is set even when MoPub is not initialized, so the 30-second wait restarts
		// either way.
		lastRewardedVideoRequested = DateTime.Now;
		if (mopub.IsInitialized ()) {
			mopub.CacheRewardedVideo ();
		}
	}
	public void CacheInterstitial () {
		Debug.Log ("[AdsManager] CacheInterstitial");
	}

	public void ShowRewardedVideo (RewardType newRewardType) {
		// Stored before any checks so that RewardUser later grants this type.
		rewardType = newRewardType;
		Debug.Log ("[AdsManager] ShowRewardedVideo");
		if (mopub.IsInitialized ()) {
			if (mopub.IsRewardedVideoReady ()) {
				Debug.Log ("[AdsManager] ShowRewardedVideo: Showing ad");
				// Log Video Watched event
				GameManager.manager.LogFBEvent (FBEvent.WatchedAd, "Rewarded Video", "User watched a rewarded video", "true");
				mopub.ShowRewardedVideo ();
			} else {
				Debug.Log ("[AdsManager] ShowRewardedVideo: No rewarded video ready, trying to load new video");
				CacheRewardedVideo ();
				MenusManager.Instance ().gemsMenuManager.CheckRewardedVideoReady ();
			}
		}
	}
	public void ShowInterstitial () {
		// lastAd starts at the DateTime default, so on the first call the span is huge and passes
		// the 60-second check.
		TimeSpan sinceLastAd = DateTime.Now - lastAd;
		print ("TimeSpan" + sinceLastAd.TotalSeconds);
		if (sinceLastAd.TotalSeconds > 60) {
			Debug.Log ("[AdsManager] ShowInterstitial");
			if(AppLovin.HasPreloadedInterstitial (null)){
				AppLovin.ShowInterstitial ();
				// Updated only when an ad is actually shown, so a missing preload doesn't start
				// the cooldown.
				lastAd = DateTime.Now;
				print ("[AdsManager] last ad" + lastAd);
			}else{
				CacheInterstitial ();
			}

		} else {
			Debug.Log ("[AdsManager] Showed Ad Too Recently");
		}
	}

	public void RewardUser () {
		GameManager.manager.RewardedAdWatched (rewardType);
	}

	/// <summary>
	/// Polls once per frame for up to 100 frames until MoPub reports it is initialized, then starts
	/// Setup; if it never does, Setup is not run.
	/// </summary>
	IEnumerator SetupAfterInitalize () {
		int countMax = 100;
		int count = 0;
		while (count < countMax) {
			yield return new WaitForEndOfFrame ();
			if (mopub.IsInitialized ()) {
				StartCoroutine (Setup ());
				break;
			}
			count = count + 1;
		}
	}


}
