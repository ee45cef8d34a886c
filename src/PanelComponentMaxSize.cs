/*
 * Each frame, keeps this RectTransform within maxWidth and maxHeight by insetting its offsets
 * equally on both sides whenever the screen is larger. A limit of zero leaves that axis alone.
 */
using UnityEngine;

public class PanelComponentMaxSize : MonoBehaviour {

	public float maxWidth;
	public float maxHeight;

	// Use this for initialization
	void Start () {
		
	}

	protected virtual void CheckMax() {
		if (maxWidth != 0) {
			RectTransform rt = GetComponent<RectTransform> (); 
			if (rt != null) {
				if (Screen.width >= maxWidth) {
					// Example: a screen 1280 wide with maxWidth 1000 gives offsetMin.x 140 and
					// offsetMax.x -140, an inset of 140 on each side.
					rt.offsetMin = new Vector2 ((Screen.width - maxWidth)/2, rt.offsetMin.y);
					rt.offsetMax = new Vector2 (-(Screen.width - maxWidth)/2, rt.offsetMax.y);
				} else {
					// A narrower screen leaves no padding, so the panel fills it again.
					rt.offsetMin = new Vector2 (0, rt.offsetMin.y);
					rt.offsetMax = new Vector2 (0, rt.offsetMax.y);
				}
			}
		}
		if (maxHeight != 0) {
			RectTransform rt = GetComponent<RectTransform> (); 
			if (rt != null) {
				if (Screen.height >= maxHeight) {
					rt.offsetMin = new Vector2 (rt.offsetMin.x, (Screen.height - maxHeight)/2);
					rt.offsetMax = new Vector2 (rt.offsetMax.x, -(Screen.height - maxHeight)/2);
				} else {
					rt.offsetMin = new Vector2 (rt.offsetMin.x, 0);
					rt.offsetMax = new Vector2 (rt.offsetMax.x, 0);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		CheckMax ();
	}
}
