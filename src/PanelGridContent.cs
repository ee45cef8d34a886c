/*
 * Turns a tap on the grid into a grid click. A press clears the drag flag and OnGridScoll sets it.
 * A release without scrolling sends the pointer position, converted into this object's local
 * space, to the current panel's OnGridClick.
 */
using UnityEngine;

public class PanelGridContent : MonoBehaviour {

	bool isDrag;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		isDrag = false;
	}

	void OnMouseUp () {
		if (!isDrag) {
			Vector2 screenPos;
			if (Input.touchCount > 0) {
				
				screenPos = Input.touches [0].position;
			} else {
				
				screenPos = Input.mousePosition;
			}
			Vector3 p = transform.InverseTransformPoint (Camera.main.ScreenToWorldPoint(screenPos));
			Singleton<PanelManager>.Instance.GetCurrentPanel ().SendMessage ("OnGridClick", p, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnGridScoll(Vector2 p) {
		isDrag = true;
	}
}
