/*
 * Owns the up and down indicator arrows: shows or hides them and makes them pulse. A static
 * accessor finds and caches the single scene instance. Start launches endless DOTween yo-yo scale
 * loops on both arrows. Pulse is a coroutine that scales both arrows by hand between the two
 * bounds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class IndicatorsManager : MonoBehaviour {
	private static IndicatorsManager _indicatorsManager;

	public static IndicatorsManager Instance()
	{
		// Unity's overloaded bool check treats a destroyed object as false, so a destroyed cached
		// instance triggers a fresh scene search.
		if (!_indicatorsManager){
			_indicatorsManager = FindObjectOfType(typeof(IndicatorsManager)) as IndicatorsManager;

			if (!_indicatorsManager)
				Debug.LogError ("There needs to be one active IndicatorsManager script on a GameObject in your scene.");

		}
		return _indicatorsManager;
	}
	public GameObject upArrow;
	public GameObject downArrow;

	private float _approachSpeed = 0.02f;
	private float _growthBound = 10;
	private float _shrinkBound = 7.5f;
	private float _currentRatio = 7.5f;
	private bool _keepGoing = true;

	void Start () {
		// Both bounds come from upArrow's starting x scale. For example, 1 pulses up to 1.5, and
		// downArrow tweens to that same 1.5 whatever its own starting scale.
		_shrinkBound = upArrow.transform.localScale.x;
		_growthBound = _shrinkBound + 0.5f;

		upArrow.transform.DOScale (_growthBound, 1f).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.OutQuad);
		downArrow.transform.DOScale (_growthBound, 1f).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.OutQuad);
	}

	public void UpdateArrows(bool upActive, bool downActive) {
		upArrow.SetActive (upActive);
		downArrow.SetActive (downActive);
	}

	public void UpdateUpArrow(bool active){
		upArrow.SetActive (active);
	}

	public void UpdateDownArrow(bool active){
		downArrow.SetActive (active);
	}

	IEnumerator Pulse() {
		while(_keepGoing) {
			// Pulse steps the scale 0.02 per frame. MoveTowards returns the target exactly once
			// within one step, so the exact comparison ends: 7.5 to 10 takes 125 frames.
			while(_currentRatio != _growthBound) {
				_currentRatio = Mathf.MoveTowards(_currentRatio, _growthBound, _approachSpeed);
				upArrow.transform.localScale = UnityEngine.Vector3.one * _currentRatio;
				downArrow.transform.localScale = UnityEngine.Vector3.one * _currentRatio;
				yield return new WaitForEndOfFrame ();
			}

			while(_currentRatio != _shrinkBound) {
				_currentRatio = Mathf.MoveTowards(_currentRatio, _shrinkBound, _approachSpeed);
				upArrow.transform.localScale = UnityEngine.Vector3.one * _currentRatio;
				downArrow.transform.localScale = UnityEngine.Vector3.one * _currentRatio;
				yield return new WaitForEndOfFrame ();
			}

		}
	}
}
