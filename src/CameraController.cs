/*
 * Keeps an orthographic camera in step with the scrolling content and the game's state. Start
 * places it and sizes the ScrollController from the view height and lowerLimit, and UpdateCam and
 * the LowerLimit setter redo that sizing whenever the screen or the limit changes. Each LateUpdate
 * stores the camera's top and bottom edges in AboveCamera and BelowCamera, after which the
 * blockage indicators are refreshed. The intro path lifts the camera up, then tweens it back down
 * before handing control to the UI. Background colour picks between an upper and a lower colour
 * depending on how far down the camera sits.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(ScrollController))]
public class CameraController : MonoBehaviour
{
	private Vector3 dragOrigin;
	private Camera cam;
	private bool scrolling;
	public ScrollController scroll;

	public Vector3 targetPosition;
	public float dragSpeed = 4f;
	public bool cameraDragging = true;
	public float smoothTime = 0.3f;

	private Color upperColor;
	private Color lowerColor;
	private float _aboveCamera;
	private float _belowCamera;

	private float _originalCamSize = 0;

	public float AboveCamera {
		get {
			return _aboveCamera;
		}
		set {
			_aboveCamera = value;
		}
	}

	public float BelowCamera {
		get {
			return _belowCamera;
		}
		set {
			_belowCamera = value;
		}
	}

	public Color UpperColor {
		get {
			return upperColor;
		}
		set {
			upperColor = value;
		}
	}

	public Color LowerColor {
		get {
			return lowerColor;
		}
		set {

			// Unless the highest active level is the last one, the lower colour is darkened by
			// blending it toward black with t = 0.85, which the target's alpha supplies. For
			// example, white (1,1,1) becomes 1 + (0 − 1) × 0.85 = 0.15 per channel. The result is
			// built with three channels, so its alpha is 1.
			if (LevelManager.Instance().MaxActiveLevel != LevelManager.Instance().levels.Count() - 1)
			{
				Color fromColor = value;
				Color toColor = new Color(0f, 0f, 0f, 0.85f);
				
				// Linear interpolation formula:
				// from + the difference between the two times a t value -> Consider full = 1, half = 0.5, etc.
				var r = fromColor.r + (toColor.r - fromColor.r) * toColor.a;
				var g = fromColor.g + (toColor.g - fromColor.g) * toColor.a;
				var b = fromColor.b + (toColor.b - fromColor.b) * toColor.a;
				
				lowerColor = new Color(r, g, b);
			} else {
				lowerColor = value;
			}

		}
	}

	[SerializeField]
	private float lowerLimit;

	public float LowerLimit {
		get {
			return lowerLimit;
		}
		set {
			lowerLimit = value;
			// The limit is stored as a negative y, so the scroll content height is its positive
			// size. For example, a limit of −40 gives a content height of 40. Overflow is
			// recomputed straight away so scrolling respects the new bound.
			scroll.contentHeight = -lowerLimit;
			scroll.CalcContentOverflow();
		}
	}

	[SerializeField]
	private float upperLimit;

	public float UpperLimit {
		get {
			return upperLimit;
		}
		set {
			upperLimit = value;
		}
	}

	void Start()
	{
		// The starting position is set before the scroll view is sized. The view height is twice
		// orthographicSize because that size is half the visible height.
		targetPosition = new Vector3(0f, 5f, -10f);
		cam = GetComponent<Camera>();
		cam.transform.position = targetPosition;

		//setup for scroll
		scroll.viewHeight = Camera.main.orthographicSize * 2;

		//setup for lower limit
		scroll.contentHeight = -lowerLimit;
		scroll.CalcContentOverflow();
	}

	// The arrows to off-screen blockages follow the camera as it stands after every move.
	void LateUpdate()
	{
		SetCameraBounds();
		BlockageManager.Instance().UpdateIndicators();
	}

	public void ResetCam()
	{
		Vector3 pos = transform.position;
		transform.position = new Vector3(pos.x, 0f, pos.z);
	}

	public void UpdateCam() {
		// Resizing comes first, so the view height read on the next line reflects the new
		// orthographic size.
		SetupCameraSize();

		scroll.viewHeight = Camera.main.orthographicSize * 2;
		
		scroll.contentHeight = -lowerLimit;
		scroll.CalcContentOverflow(); // Recalculate these

	}

	public void SetupCameraForIntro()
	{
		cam.transform.position = new Vector3(0, 60, -10);
	}

	public IEnumerator TransitionFromIntro()
	{
		MoveCameraToPos(new Vector3(0, 0, -10), 3);
		// The wait is shorter than the 3-second tween, so the panel UI comes back and the intro
		// ends while the camera is still settling.
		yield return new WaitForSeconds(2.5f);
		GameManager.manager.uiManager.SetPanelUIActive(true);
		GameManager.manager.introManager.IntroOver();

	}

	private void SetupCameraSize()
	{
		// Zero marks "not yet captured", so the editor size is recorded on the first call only and
		// every later call scales from it, not from an already scaled value.
		if (_originalCamSize == 0)
			_originalCamSize = cam.orthographicSize;

		float targetAspect = 16.0f / 9.0f;
		// This is the screen's height/width ratio divided by 16/9. A 1080×1920 screen gives 1, so
		// the size is unchanged. A 1080×2340 screen gives about 2.1667 / 1.7778 ≈ 1.22, so the
		// view is made taller by that factor.
		float windowaspect = (float)Screen.height / (float)Screen.width / targetAspect;
		cam.orthographicSize = _originalCamSize * windowaspect;
	}

	void HandleMouseDrag()
	{
	}

	private void CheckMouseDrag()
	{
	}

	private void UpdateCameraPosition()
	{
	}

	private void MoveCameraToPos(Vector3 targetPos, float duration) {
		cam.transform.DOMove(targetPos, duration);
	}

	private void MoveCamera(float distance)
	{
	}

	private void SmoothCamera()
	{
	}

	public void UpdateCameraColor()
	{
		// The switch point is half the lower limit. With lowerLimit −40, the lower colour shows
		// once the camera's y is at or below −20.
		if (transform.position.y <= lowerLimit/2) {
			cam.backgroundColor = lowerColor;
		} else {
			cam.backgroundColor = upperColor;
		}
	}

	private void SetCameraBounds()
	{
		float cameraY = cam.transform.position.y;

		// orthographicSize is half the view height, so a camera at y 5 with size 10 has its top
		// edge at 15 and its bottom edge at −5.
		_aboveCamera = cameraY + cam.orthographicSize;
		_belowCamera = cameraY - cam.orthographicSize;
	}
}
