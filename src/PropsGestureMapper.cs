/*
 * Lets a drag scrub an Animator state like a switch: the animator is frozen at speed 0, and motion
 * on one axis since the press sets the normalized time. On release, with snapBack, the frame
 * tweens to 0 or 1 and SWITCH_OFF or SWITCH_ON is raised. Without snapBack, an event is raised
 * only when the frame sits exactly at an end.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class PropsGestureMapper : MonoBehaviour {

	public GameObject root;
	public enum Mapping {MOUSE_POSITION_X, MOUSE_POSITION_Y};

	public string stateName;

	public Mapping mapTo;
	public bool snapBack = true;
	public float minRange = 0;
	public float maxRange = 100;
	[Range(0,1)]
	public float initFrame;

	private float currentFrame = 0;

	private Animator anim;
	private Vector3 lastPos;
	private Tweener snapTween;

	// Use this for initialization
	void Start () {
		anim = root.GetComponent<Animator>();
		anim.speed = 0;
		// Shows the state at initFrame without letting it advance, because speed is 0.
		anim.Play(stateName, -1, initFrame);
	}
		
	void OnMouseDown() {
		if (!this.enabled)
			return;

		// A new press stops the snap of the last release, so it no longer moves the frame.
		if (snapTween != null)
			snapTween.Kill();
		lastPos = Input.mousePosition;
	}
	void OnMouseDrag() {
		if (!this.enabled)
			return;
		
		// lastPos is set only on press, so diff is the total motion since the press, not the
		// motion per frame.
		Vector3 diff = Input.mousePosition - lastPos;
		float axisChange = (mapTo.Equals(Mapping.MOUSE_POSITION_X)?diff.x:diff.y);

		// The magnitude is clamped to [minRange, maxRange] and mapped to 0..1 by MathUtils.Remap;
		// positive motion, right or up, makes it negative, so it lowers the frame.
		float truncateValue = Mathf.Clamp(Mathf.Abs(axisChange), minRange, maxRange);
		float value = MathUtils.Remap(truncateValue, minRange, maxRange, 0, 1);
		if (axisChange > 0) {
			value *= -1;
		}

		anim.Play(stateName, -1, Mathf.Clamp(currentFrame+value, 0, 1));
		// initFrame holds the pending frame, while currentFrame keeps its press-time value until
		// release, so each drag event is measured from that same base.
		initFrame = currentFrame+value;
		initFrame = Mathf.Clamp(initFrame, 0, 1);

	}

	void OnMouseUp() {
		if (!this.enabled)
			return;

		currentFrame = initFrame;
		if (snapBack) {
			// Frames up to 0.5 snap to 0 and turn the switch off, higher ones snap to 1 and turn
			// it on; the event fires at once while the tween runs for 0.5 seconds.
			if (currentFrame >= 0 && currentFrame <= 0.5f) {
				snapTween = DOTween.To(
					() => currentFrame ,
					x => currentFrame = x,
					0, 0.5f
				).OnUpdate(delegate {
						anim.Play(stateName, -1, currentFrame);
				});
				Off();
			} else {
				snapTween = DOTween.To(
					() => currentFrame ,
					x => currentFrame = x,
					1, 0.5f
				).OnUpdate(delegate {
						anim.Play(stateName, -1, currentFrame);
				});
				On();
			}
		} else {
			// Exact equality, so only a drag clamped at an end raises an event here.
			if (currentFrame == 0)
				Off();
			if (currentFrame == 1)
				On();
		}
	}

	void On() {
		EventManager.TriggerEvent("SWITCH_ON");
	}

	void Off() {
		EventManager.TriggerEvent("SWITCH_OFF");
	}
}
