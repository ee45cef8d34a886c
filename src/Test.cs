/*
 * Scrubs the ControlAction clip by vertical mouse drag, with the animator frozen at speed zero and
 * normalized time set directly. Dragging offsets the position from currentFrame, upward moving it
 * back, and releasing tweens it to 0 or 1 over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class Test : MonoBehaviour {

	public GameObject root;
	float currentFrame;
	float initFrame;
	Animator anim;
	Vector3 lastPos;
	Tweener snapTween;

	void Start () 
	{
		anim = root.GetComponent<Animator> ();
		anim.speed = 0;
		anim.Play("ControlAction",-1,0);
	}


	void OnMouseDown()
	{
		// A new press stops the snap of the last release, so it no longer moves the clip.
		if (snapTween != null)
			snapTween.Kill ();
		lastPos = Input.mousePosition;

	}

	void OnMouseDrag()
	{

		Vector3 diff = Input.mousePosition - lastPos;
		float dist = Mathf.Clamp(Mathf.Abs(diff.y) , 0 , 100) ;
		// A 100-pixel vertical move spans the whole clip; 50 pixels up from 0.8 gives 0.3.
		float normalizeDist = MathUtils.Remap (dist, 0, 100, 0, 1);
		if (diff.y > 0)
			normalizeDist *= -1;

		anim.Play("ControlAction",-1, Mathf.Clamp( currentFrame + normalizeDist  , 0, 1) );
		initFrame = currentFrame + normalizeDist;
		initFrame = Mathf.Clamp (initFrame, 0, 1);
	}


	void OnMouseUp()
	{
		currentFrame = initFrame;

		// Positions up to 0.5 snap back to the start, later ones to the end.
		if (currentFrame >= 0 && currentFrame <= 0.5) 
		{
			snapTween = DOTween.To (()=>currentFrame, x => currentFrame = x, 0, 0.5f)
				.OnUpdate (()=>{anim.Play("ControlAction",-1,currentFrame);});

		} else 
		{
			snapTween = DOTween.To (()=>currentFrame, x => currentFrame = x, 1, 0.5f)
				.OnUpdate (()=>{anim.Play("ControlAction",-1,currentFrame);});
		}

	}
}
