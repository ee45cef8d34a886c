using UnityEngine;

/// <summary>
/// The box on the home screen; setting is the look it was built from.
/// </summary>
public class MusicBox : MonoBehaviour {

	public GameObject setting;

	/// <summary>
	/// Turns the switch props on or off, so the switch can't be turned while another screen covers
	/// home.
	/// </summary>
	public void SetEnable(bool enable) {
		PropsGestureMapper[] props = GetComponentsInChildren<PropsGestureMapper>();
		for (int i = 0; i < props.Length; i++) {
			props[i].enabled = enable;
		}
	}
}
