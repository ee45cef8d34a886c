using UnityEngine;

/// <summary>
/// One tune: data holds "column,row" notes, and solfa the note name of each row, whose clip is
/// Sounds/sound/name.
/// </summary>
[System.Serializable]
public class MusicData : ScriptableObject {
	public long Id;
	public string title;
	public string composer;
	public int tempo;
	public int offset;
	public float duration;
	public string[] data;
	public string[] solfa;
	public string sound;
	public bool isCustom;
	public bool selected;
}
