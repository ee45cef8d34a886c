/*
 * Tags a UI button with an action code and forwards its clicks to whichever panel is current. It
 * can also tint its background or text with the panel's theme color.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelButton : MonoBehaviour {

	public Panel.ActionID actionID;
	public bool synThemeColorToBG;
	public bool synThemeColorToTxt;

	public void SynThemeColor(Color c) {
		if (synThemeColorToBG) {
			Button button = GetComponent<Button> ();
			// Only the normal and highlighted states are replaced; pressed and disabled keep their
			// colors.
			ColorBlock colors = button.colors;
			colors.normalColor = c;
			colors.highlightedColor = c;
			button.colors = colors;
		}
		if (synThemeColorToTxt) {
			Text[] txt = GetComponentsInChildren<Text> ();
			for (int i = 0; i < txt.Length; i++) {
				txt [i].color = c;
			}
		}
	}

	public void SetText(string txt) {
		GetComponentInChildren<Text> ().text = txt;
	}

	void OnEnable() {

	}

	public virtual void OnClick() {
		// Dispatches by name and passes this button, so the handler can read actionID or cast to a
		// subtype.
		Singleton<PanelManager>.Instance.GetCurrentPanel ().SendMessage ("OnPanelButtonClick", this, SendMessageOptions.DontRequireReceiver);
	}

}
