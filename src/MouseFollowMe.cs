/*
 * Moves this object and its particle system to the pointer or the first touch, but only while the
 * home panel is current. A new press restarts the particles at the new spot. A held press keeps
 * following, and a release stops the particles.
 */
using UnityEngine;

public class MouseFollowMe : MonoBehaviour {
	public bool isDown = false;
	private float startTime;
	private float journeyLength;

	private Vector3 TargetPos;

	private Vector3 TargetLocalPos;
	private Vector3 StartPos;
	private Vector3 StartLocalPos;

	public float Distance = 1000;
	public float speed = 3;
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
		// Any panel not named exactly HomePanel turns off all following.
		if(Singleton<PanelManager>.Instance.currentPanel.name != 
			"HomePanel"){
			return;
		}
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)   ) {
			gameObject.GetComponent<ParticleSystem> ().Stop();
			UpdatePosition ();
			gameObject.GetComponent<ParticleSystem> ().Play ();

		} else if (Input.GetMouseButton (0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved)) {
			UpdatePosition ();
		} else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)) {
			gameObject.GetComponent<ParticleSystem> ().Stop ();	
		}

	}

	public void UpdatePosition(){

		// Places the object Distance units along the camera ray through the mouse position, then
		// forces local z to 21, so only the ray point's x and y are kept in the parent's space.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		TargetPos = ray.GetPoint (Distance);
		this.transform.position = TargetPos;
		Vector3 newPos = this.transform.localPosition;
		newPos.z = 21;
		this.transform.localPosition = newPos;
	}

}
