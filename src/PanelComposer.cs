/*
 * Music editor screen where the user toggles notes on a grid of 19-unit cells, with columns as
 * time steps and rows as 24 pitches. Notes live in noteData by column. Save writes them into
 * tmpData, a clone of data, as "column,row" strings. Save(false) then copies the result into data
 * and stores it in GameManager's list. Enabling the panel runs Init once PanelManager exists, and
 * disabling it drops the data and clears the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelComposer : Panel {
	public Object girdPrefab;
	public Object notePrefab;

	public float defaultDuration;
	public float duration;

	public RectTransform noteContent;
	public RectTransform gridWrapper;
	public RectTransform noteWrapper;

	public GameObject mask;

	public PanelToggleButton playButton;

	public ScrollRect gridScrollRect;

	public Slider tempSlider;
	public Text tempoTxt;

	public Text PanelTitle;
	public InputField musicTitle;
	public InputField composerName;

	public float defaultTempo = 420;
	public int defaultStartNote = 24;

	/// <summary>
	/// Index into solfa of the lowest row; row r plays clip r+startNote, so a value of 24 makes the
	/// rows cover C4 to B5.
	/// </summary>
	public int startNote = 24;

	/// <summary>
	/// Maps a column index to the circles in that column; empty columns are removed, so the largest
	/// key is the last used column.
	/// </summary>
	Dictionary<float, List<PanelNoteCircle>> noteData = new Dictionary<float, List<PanelNoteCircle>>();

	public MusicData tmpData;
	public MusicData data;


	/// <summary>
	/// Twelve pitch names per octave; Init appends octaves 2 to 5 to them, giving 48 solfa names
	/// and clip paths.
	/// </summary>
	string[] noteName = {"C", "C_","D", "D_","E","F", "F_","G", "G_","A", "A_","B"};
	public List<PanelNoteButton> noteButtons = new List<PanelNoteButton>();

	List<AudioClip> clips = new List<AudioClip>();

	public AudioSource audio;
	public PopUp[] popups;

	public List<string> solfa = new List<string>();

	protected override void Start () {
		base.Start ();
		CreateGrid ();

		// When Music reports the end of playback, the play toggle is reset and the mask shown
		// during play is hidden.
		EventManager.StartListening ("MUSIC_END", delegate(object[] obj) {
			playButton.SetStatus (false);
			hideMask ();
		});
	}





	public override void Init () {
		base.Init ();

		Debug.Log ("Init");
		// CreateGrid runs only from Start, so resetting duration here does not rebuild the grid.
		duration = defaultDuration;
		startNote = defaultStartNote;

		solfa.Clear ();

		for (int i=2; i<=5; i++) {
			for (int j=0; j<noteName.Length; j ++) {
				solfa.Add (noteName[j] + i);
			}
		}

		// Clip i matches solfa[i]; PlayNote depends on this alignment.
		clips.Clear ();
		for (int i=0; i<solfa.Count; i++) {
			clips.Add (Resources.Load<AudioClip> ("Sounds/Classic/" + solfa[i]));
		}

		if (data == null) {
			data = new MusicData ();
			data.Id = GenID ();
			data.tempo = (int)defaultTempo;
			data.offset = defaultStartNote;
			data.title = "Untitled";
			data.composer = "Me";

			musicTitle.text = data.title;
			composerName.text = data.composer;

			PanelTitle.text = "CREATE MUSIC";
		} else {
			PanelTitle.text = "EDIT MUSIC";

			// Pieces that are not custom get a fresh Id and composer, and Save looks them up in
			// myMusicData by that new Id.
			if (!data.isCustom) {
				data.Id = GenID ();
				data.composer = "Me";
			}

			startNote = data.offset;

			musicTitle.text = data.title;
			composerName.text = data.composer;
		}
		ReloadSave ();
	}

	public void ReloadSave() {
		// Edits and previews work on this clone. data changes only in Save(false), and the reload
		// action reverts by cloning again.
		tmpData = Object.Instantiate (data);
		LoadSave (tmpData.data);
		tempSlider.value = tmpData.tempo;
		UpdateTempo (tmpData.tempo);

	}

	public void HighlightNote(object[] obj) {
		// obj[0] must hold a row index as text; anything that does not parse to an int is ignored.
		string note = obj[0].ToString();
		int noteIndex;
		if (int.TryParse (note, out noteIndex)) {
			
			noteButtons [noteIndex].Flash ();
		}
	}

	protected void showMask() {
		mask.SetActive (true);
	}

	protected void hideMask () {
		mask.SetActive (false);
	}

	public void UpdateTempo(float value) {
		// The labels cover 120 to 720, so 450 shows Normal. A value outside that range leaves the
		// old label but is still stored.
		if (value >= 120 && value < 240) {
			tempoTxt.text = "Very Slow";
		} else if (value >= 240 && value < 360) {
			tempoTxt.text = "Slow";
		} else if (value >= 360 && value < 480) {
			tempoTxt.text = "Normal";
		} else if (value >= 480 && value < 600) {
			tempoTxt.text = "Fast";
		} else if (value >= 600 && value <= 720) {
			tempoTxt.text = "Very Fast";
		}

		tmpData.tempo = (int)value;
	}

	bool isMute = false;

	public void LoadSave(string [] data) {
		
		if (data == null) {
			return;
		}
		// Muted so that rebuilding each note through CheckNote does not play its sound.
		isMute = true;

		ObjectUtils.RemoveAllChild(noteWrapper.transform);
		for (int i=0; i<data.Length; i++) {

			string pos = data[i];
			// Each entry is "column,row" with a positive row; the row is negated to get back the
			// downward grid coordinate, and entries that fail to parse are skipped.
			string [] p = pos.Split (',');
			float x = 0;
			float y = 0;
			if (float.TryParse (p[0], out x) && float.TryParse (p[1], out y)) {
				CheckNote(x, -y);
			}


		}

		isMute = false;
	}

	public void Ticking(){
		// Scrolls the notes left by one 19-unit column, which is one time step.
		Vector3 pos = noteContent.localPosition;
		noteContent.localPosition = new Vector3(pos.x-19,0,0);
	}



	public void Save(bool isPreview) {
		// Duration is the index of the last used column, not a count of columns.
		tmpData.duration = FindDataDuration ();

		// Columns are written in ascending order, and notes within a column keep the order they
		// were added.
		List<float> columns = new List<float>(noteData.Keys);
		columns.Sort ();
		List<string> saveData = new List<string>(); 
		for (int i=0; i<columns.Count; i++) {
			List<PanelNoteCircle> circles = noteData[columns[i]];
			for (int j=0; j<circles.Count; j++) {
				saveData.Add(circles[j].pos.x + "," + circles[j].pos.y);
			}
		}

		List<string> solfaNames = new List<string> ();
		// Stores the 24 pitch names the rows use, starting at startNote; startNote above 24 would
		// run past solfa's 48 entries.
		for (int i=startNote; i<startNote+24; i++) {
			solfaNames.Add (solfa [i]);
		}

		tmpData.data = saveData.ToArray ();
		tmpData.offset = startNote;
		tmpData.isCustom = true;
		tmpData.sound = "Classic";
		tmpData.solfa = solfaNames.ToArray ();
		tmpData.title = musicTitle.text;
		tmpData.composer = composerName.text;

		// A preview stops here, leaving data and the saved list untouched.
		if (!isPreview) {
			data.solfa = tmpData.solfa;
			data.title = tmpData.title;
			data.composer = tmpData.composer;
			data.data = tmpData.data;
			data.tempo = tmpData.tempo;
			data.duration = tmpData.duration;
			data.isCustom = tmpData.isCustom;
			data.sound = tmpData.sound;
			// Replaces the entry with the same Id or appends a new one, then persists the list.
			MusicData savedData = Singleton<GameManager>.Instance.myMusicData.Find (delegate(MusicData obj) {
				return obj.Id == data.Id;
			});
			if (savedData == null) {
				Singleton<GameManager>.Instance.myMusicData.Add(data);
			} else {
				int index = Singleton<GameManager>.Instance.myMusicData.IndexOf(savedData);
				Singleton<GameManager>.Instance.myMusicData[index] = data;

			}

			Singleton<GameManager>.Instance.SaveMyMusic ();
		}
	}

	/// <summary>
	/// Example: if columns 3, 10 and 7 are in use, the result is 10.
	/// </summary>
	public float FindDataDuration() {
		List<float> keys = new List<float>(noteData.Keys);
		keys.Sort ();
		if (keys.Count == 0) {
			return 0;
		}

		return keys [keys.Count - 1];

	}

	public void OnGridClick(Vector3 p) {
		
		// Rows count downward, so local y -30 gives floor(-1.58)+1 = -1, which is row 1; clicks at
		// -24 or lower fall below the 24 rows and are ignored.
		if (Mathf.Floor(p.y/19)+1 <= -24) {
			return;
		}
		// The column is floor(x/19), so p = (40, -30) toggles column 2, row 1.
		CheckNote (Mathf.Floor (p.x/19), Mathf.Floor (p.y/19)+1);
	}


	/// <summary>
	/// Toggles the note at column x, row |y|. It adds a circle if none is there; otherwise it hides
	/// and removes it, dropping the column when it empties. The row's pitch plays in both cases
	/// unless muted.
	/// </summary>
	public void CheckNote(float x, float y) {
		if (noteData.ContainsKey (x)) {
			PanelNoteCircle note = noteData [x].Find (delegate (PanelNoteCircle obj) { return obj.pos.y == Mathf.Abs (y); });
			if (note == null) {
				// not found note
				noteData [x].Add (createNote (x, y));
			} else {
				// found note => remove
				noteData[x].Remove(note);
				if (noteData [x].Count == 0) {
					noteData.Remove (x);
				}
				note.Hide ();
			}
		} else {
			// not found data
			List<PanelNoteCircle> circles = new List<PanelNoteCircle> ();
			circles.Add(createNote (x, y));
			noteData.Add (x, circles);

		}

		PlayNote (Mathf.Abs (y));
	}

	public PanelNoteCircle createNote(float x, float y) {
		// The circle is placed at (x*19, y*19) using the negative grid row, while pos keeps the
		// positive row used for lookups and saving.
		GameObject newNote = Object.Instantiate(notePrefab, noteWrapper.position, noteWrapper.rotation) as GameObject;
		newNote.transform.parent = noteWrapper;
		newNote.transform.localPosition = new Vector3 (x * 19, y * 19, 0);
		newNote.transform.localScale = new Vector3 (1, 1, 1);
		PanelNoteCircle newCircle = newNote.GetComponent<PanelNoteCircle> ();
		newCircle.pos = new Vector2 (x, Mathf.Abs (y));
		return newCircle;
	}


	public override void OnPanelButtonClick (PanelButton button) {
		base.OnPanelButtonClick (button);

		switch (button.actionID) {
		case ActionID.PlayMusicButton:


			// Refreshes tmpData from the grid without touching data, so Music plays the current
			// edits.
			Save (true);
			
			if (((PanelToggleButton)button).status) {
				
				Singleton<Music>.Instance.Init (tmpData);
				// At or past the last note column, the view rewinds and plays from the start;
				// otherwise playback starts at the column under the playhead.
				if (FindDataDuration () <= GetCurrentTime ()) {
					noteContent.localPosition = new Vector3 (0, 0, 0);
					Singleton<Music>.Instance.Play ();
				} else {
					Singleton<Music>.Instance.Play (GetCurrentTime ());

				}
				showMask();
			} else {
				Debug.Log ("Stop");
				Singleton<Music>.Instance.Stop ();
				hideMask ();
			}

			break;
		case ActionID.BackButton:


			Singleton<GameManager>.Instance.currentPlayList = Singleton<GameManager>.Instance.myPlayList;
			// Leaving loads the first tune of the user playlist, if it has one.
			if (Singleton<GameManager>.Instance.currentPlayList.Count > 0)
				Singleton<Music>.Instance.Init (Singleton<GameManager>.Instance.currentPlayList [0]);

			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (ActionID.GoToHome);
			break;
		case ActionID.PanelNoteButtonClick:
			// Toggles the button's row at the column under the playhead.
			CheckNote (GetCurrentTime (), -((PanelNoteButton)button).index);
			GetCurrentTime ();
			break;
		case ActionID.OpenSaveMenu:
			CloseAllPopUp ();
			// popups holds settings at 0, save at 1 and reload at 2; opening any of them stops
			// playback and resets the play toggle.
			popups [1].Show ();
			musicTitle.text = tmpData.title;
			composerName.text = tmpData.composer;

			Singleton<Music>.Instance.Stop ();
			playButton.SetStatus (false);
			hideMask();
			break;
		case ActionID.SaveButton:
			CloseAllPopUp ();
			Save (false);
			break;
		case ActionID.SaveAndPlayButton:
			CloseAllPopUp ();
			Save (false);

			// Plays only the saved piece from the home screen; SWITCH_ON makes PanelHome start it
			// if Music is not already playing.
			Singleton<GameManager>.Instance.currentPlayList = new List<MusicData> { data };
			Singleton<GameManager>.Instance.PlayPlaylist ();

			Singleton<PanelManager>.Instance.GoTo (ActionID.GoToHome);
			EventManager.TriggerEvent ("SWITCH_ON");
			break;
		case ActionID.OpenSettingPopup:
			CloseAllPopUp ();
			popups [0].Show ();

			Singleton<Music>.Instance.Stop ();
			playButton.SetStatus (false);
			hideMask();
			break;
		case ActionID.OpenReloadMenu:
			CloseAllPopUp ();
			popups [2].Show ();

			Singleton<Music>.Instance.Stop ();
			playButton.SetStatus (false);
			hideMask();
			break;
		case ActionID.CloseAllPopUp:
			CloseAllPopUp ();
			break;
		case ActionID.ReloadButton:
			// Rewinds, clears, and rebuilds the grid and tempo from data, dropping unsaved edits.
			noteContent.localPosition = new Vector3 (0, 0, 0);
			ClearAll ();
			ReloadSave ();
			CloseAllPopUp ();
			break;
		case ActionID.ClearButton:
			// Clears the grid only; tmpData is not reset here.
			noteContent.localPosition = new Vector3 (0, 0, 0);
			ClearAll ();
			CloseAllPopUp ();
			break;
		}
	}

	protected long GenID() {
		// Whole seconds since the Unix epoch times 100000, so 1,000,000,000 s gives
		// 100,000,000,000,000; two calls in the same second return the same Id.
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		long timeStamp = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		return timeStamp * 100000;
	}

	protected void CloseAllPopUp() {
		for (int i=0; i<popups.Length; i++) {
			if (popups [i].status) {
				popups [i].Hide ();
			}
		}
	}


	/// <summary>
	/// Snaps noteContent to a column boundary and returns that column. Example: x = -45.3 floors to
	/// -46, whose absolute value is 46; 46/19 floors to 2, so x becomes -38 and 2 is returned.
	/// </summary>
	protected virtual float GetCurrentTime() {
		float pos = noteContent.localPosition.x;
		pos = Mathf.Abs(Mathf.Floor(pos));
		float id = Mathf.Floor (pos/19);
		noteContent.localPosition = new Vector3(-(id*19),0,0);
		return id;
	}

	/// <summary>
	/// index is the positive row; the clip is found at row plus startNote, and noteButtons is
	/// indexed by row.
	/// </summary>
	protected virtual void PlayNote(float index) {
		if (isMute) {
			return;
		}
		audio.PlayOneShot (clips[(int)index+startNote]);
		noteButtons [(int)index].Flash ();
	}

	protected virtual void CreateGrid() {
		Debug.Log ("CreateGrid");

		float x = 0;
		ObjectUtils.RemoveAllChild (gridWrapper);
		// Makes duration*60*2 cells, so duration 3 gives 360 cells spanning 360*19 = 6840 units;
		// even-numbered cells are tinted light gray to mark alternate columns.
		for (int i = 0; i < duration*60*2; i++) {
			GameObject newGrid = Object.Instantiate(girdPrefab, gridWrapper.position, gridWrapper.rotation) as GameObject;
			newGrid.transform.parent = gridWrapper;
			newGrid.transform.localPosition = new Vector3 (x, 0, 0);
			newGrid.transform.localScale = new Vector3 (1, 1, 1);
			newGrid.name = "grid" + i;

			if (i % 2 == 0) {
				newGrid.GetComponent<Image> ().color = new Color (0.95f, 0.95f, 0.95f, 1.0f);
			}
				x += 19;
		}

		StartCoroutine(UpdateNoteContentWidth ());
	}

	public IEnumerator UpdateNoteContentWidth() {
		// Waits a frame before copying gridWrapper's width to noteContent, so layout over the new
		// cells can run first.
		yield return null;
		Vector2 newWidth = noteContent.sizeDelta;
		newWidth.x = gridWrapper.sizeDelta.x;
		noteContent.sizeDelta = newWidth;
		yield return null;
	}

	public IEnumerator InitOnEnable() {
		// Init is put off until the PanelManager singleton exists, since base.Init registers with
		// it.
		while (Singleton<PanelManager>.Instance == null) {
			yield return null;
		}

		Init ();

		yield return null;
	}

	protected override void OnEnable() {
		base.OnEnable ();
		StartCoroutine (InitOnEnable());
	}

	void OnDisable () {
		// Clearing data means the next enable starts a new piece unless data is set again before
		// Init runs.
		data = null;
		tmpData = null;
		noteContent.localPosition = new Vector3 (0, 0, 0);
		ClearAll ();
	}

	protected void ClearAll() {
		// Inactive ones too, since OnDisable clears a panel that is no longer active.
		PanelNoteCircle[] nc = GetComponentsInChildren<PanelNoteCircle> (true);
		for(int i=0; i<nc.Length; i++) {
			nc [i].Hide ();
		}
		// Cleared along with the circles so noteData never refers to hidden notes.
		noteData.Clear ();
	}
}
