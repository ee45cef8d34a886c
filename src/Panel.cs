/*
 * Base class for the app's screens. Init starts a coroutine that waits for the PanelManager
 * singleton and then makes this panel current if autoRegisterPanel is set. Button clicks reach the
 * current panel through OnPanelButtonClick. Enabling the panel pushes themeColor into each
 * PanelButton below it, and subclasses override the empty hooks they need.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel : MonoBehaviour {
	/// <summary>
	/// Action codes carried by PanelButton; panels switch on them, and the GoTo values are passed
	/// to PanelManager.GoTo.
	/// </summary>
	public enum ActionID {
		NoAction,
		BackButton, NextButton, ToggleAllListItem, SearchItem, PlayMusicButton,
		ListItemClick, ListItemDelete, ListItemPreview, ListItemEdit,
		GoToHome, GoToComposer, GoToPlaylist, GoToMusicBox, GoToLibrary, GoToShop,
		PanelNoteButtonClick,
		CloseAllPopUp, OpenSaveMenu, OpenReloadMenu,
		OpenLeaveConfirmPopup,OpenSettingPopup,
		SaveButton, SaveAndPlayButton, CloseButton, ReloadButton, ClearButton,
		LibraryTab, YourMusicTab, ListItemAdd, ListItemInfo, ListItemSelect
	}

	public Color themeColor;

	public bool autoRegisterPanel = true;

	protected virtual void Start () {
	}

	protected virtual void OnEnable() {
		SynButtonThemeColor ();
	}

	protected void SynButtonThemeColor() {
		// The default overload skips inactive children, so only buttons that are active now get
		// the color.
		PanelButton [] buttons = GetComponentsInChildren<PanelButton> ();
		for(int i=0; i<buttons.Length; i++) {
			buttons [i].SynThemeColor (themeColor);
		}
	}

	public virtual void SaveData() {
	}

	public virtual void LoadData() {
	}

	public virtual void OnPanelItemToggled(PanelListItem item) {
	}

	public virtual void OnPanelButtonClick(PanelButton button) {	}

	public virtual void OnSearchBarValueChange(string value) {	}

	public virtual void Init() {
		StartCoroutine(RegisterPanel ());
	}

	protected virtual IEnumerator RegisterPanel() {
		// Polls once per frame until the singleton's Awake has run, because Init may be called
		// before that.
		while (Singleton<PanelManager>.Instance == null) {
			yield return null;
		}

		if (autoRegisterPanel)
			Singleton<PanelManager>.Instance.SetCurrentPanel (this);

		yield return null;
	}
	
	public virtual void Search() {
	}

	public virtual void Show() {
		gameObject.SetActive (true);
	}
	public virtual void Hide() {
		gameObject.SetActive (false);
	}
	public virtual void OnShowComplete() {	}
	public virtual void OnHideComplete() {	}
}
