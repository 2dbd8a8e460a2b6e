/*
 * Animates a UI button's scale in response to presses and runs an optional repeating attention
 * pulse. Pointer down shrinks the button and kills any running alert. Pointer up scales it back
 * and adds a punch. Alert() builds a looping DOTween sequence, and StopAlert() ends that loop once
 * the current cycle finishes. The _alerting and _pointerDown flags keep the alert and the press
 * animation from overlapping.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private Sequence _alertSequence;
	private bool _alerting; 
	private bool _pointerDown = false;
	private Button _btn;
	private ColorManager _colorManager;

	void Start() {
		_colorManager = new ColorManager();
		_colorManager.Setup();
		_btn = GetComponent <Button> ();
	}

	public void OnPointerDown (PointerEventData data)
	{
		if (_btn.interactable) {
			_pointerDown = true;
			if(_alertSequence != null){
				// Killing the sequence drops the alert for the rest of this press; clearing
				// _alerting lets a later Alert() call build a new one.
				_alertSequence.Kill();
				_alerting = false;
			}
			transform.DOScale (0.97f, 0.1F);
		}
	}



	public void OnPointerUp (PointerEventData data)
	{
		if (_btn.interactable) {
			_pointerDown = false; 
			var releaseSequence = DOTween.Sequence ();
			releaseSequence.Append(transform.DOScale (1.0f, 0.1f));
			releaseSequence.Append(transform.DOPunchScale (new Vector3(0.05f, 0.05f, 0.05f), 0.5f, 3, 1f));
		}
	}

	public void Alert() {
		// Skipped while an alert already runs, so repeated calls don't stack sequences, and while
		// the button is held.
		if(!_alerting && !_pointerDown) {
			_alerting = true;
			_alertSequence = DOTween.Sequence().SetAutoKill(false);
			_alertSequence.AppendInterval(1.0f);
			_alertSequence.Append(transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0.05f), 1, 4, 1f));
			_alertSequence.OnComplete(() => {
				// Because auto-kill is off, the finished sequence survives to be restarted from
				// the start, including its 1 second delay, giving an endless wait-then-punch loop.
				_alertSequence.Restart(true);
			});
		}
	}

	public void StopAlert() {
		_alerting = false; 
		if(_alertSequence != null) {
			// Replacing OnComplete stops the restart loop; auto-kill can't be turned back on once
			// the sequence has started, so the running cycle kills it when it ends.
			Sequence stopped = _alertSequence;
			_alertSequence.OnComplete(() => stopped.Kill());
		}
	}
}
