using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the box on the home screen, the box looks to choose from (indexed like PanelMusicBox's
/// select buttons) and the backgrounds. The saved choices are applied on start.
/// </summary>
public class MusicBoxManager : Singleton<MusicBoxManager> {

	public MusicBox currentMusicBox;
	public List<GameObject> musicBoxSetting = new List<GameObject>();
	public List<GameObject> backgrounds = new List<GameObject>();

	public int currentMusicBoxSetting = 0;
	public int currentBGSetting = 0;

	void Start() {
		currentMusicBoxSetting = PlayerPrefs.GetInt("MusicBoxSetting", 0);
		currentBGSetting = PlayerPrefs.GetInt("BGSetting", 0);
		currentMusicBox.setting = musicBoxSetting[currentMusicBoxSetting];
		ResetMusicBox();
		SetBG(currentBGSetting);
	}

	public MusicBox GetCurrentMusicBox() {
		return currentMusicBox;
	}

	/// <summary>
	/// Replaces the current box with one built from its setting, in the same place.
	/// </summary>
	public void ResetMusicBox() {
		MusicBox old = currentMusicBox;
		GameObject box = Instantiate(old.setting, old.transform.position, old.transform.rotation) as GameObject;
		box.transform.SetParent(old.transform.parent);
		currentMusicBox = box.GetComponent<MusicBox>();
		currentMusicBox.setting = old.setting;
		Destroy(old.gameObject);
	}

	/// <summary>
	/// Shows that background only.
	/// </summary>
	public void SetBG(int index) {
		for (int i = 0; i < backgrounds.Count; i++) {
			backgrounds[i].SetActive(i == index);
		}
	}
}
