using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one MusicData a column each 60/tempo seconds. Each column shows the title; each of its notes
/// sounds and goes to the current panel's HighlightNote, then the panel gets Ticking; past the last
/// column MUSIC_END fires.
/// </summary>
public class Music : Singleton<Music> {
	public enum MusicStatus { STOPPED, PLAYING, PAUSED }

	public MusicStatus currentStatus = MusicStatus.STOPPED;
	public bool isEnd;
	public Text text;
	public AudioSource audio;
	public MusicData data;

	List<AudioClip> clips = new List<AudioClip>();
	Dictionary<int, List<int>> columns = new Dictionary<int, List<int>>();
	int column;
	float timer;

	/// <summary>
	/// Takes the tune and its clips, stopped at column 0.
	/// </summary>
	public void Init(MusicData d) {
		data = d;
		clips.Clear();
		for (int i = 0; i < d.solfa.Length; i++) {
			clips.Add(Resources.Load<AudioClip>("Sounds/" + d.sound + "/" + d.solfa[i]));
		}
		columns.Clear();
		for (int i = 0; d.data != null && i < d.data.Length; i++) {
			string[] p = d.data[i].Split(',');
			int x = (int)float.Parse(p[0]);
			if (!columns.ContainsKey(x)) {
				columns.Add(x, new List<int>());
			}
			columns[x].Add((int)float.Parse(p[1]));
		}
		Stop();
	}

	/// <summary>
	/// Resumes after Pause, otherwise starts at column 0.
	/// </summary>
	public void Play() {
		if (currentStatus == MusicStatus.PAUSED) {
			currentStatus = MusicStatus.PLAYING;
		} else {
			Play(0);
		}
	}

	public void Play(float startColumn) {
		column = (int)startColumn;
		// The first column sounds on the next frame.
		timer = 60f / data.tempo;
		isEnd = false;
		currentStatus = MusicStatus.PLAYING;
	}

	public void Pause() {
		if (currentStatus == MusicStatus.PLAYING) {
			currentStatus = MusicStatus.PAUSED;
		}
	}

	public void Stop() {
		currentStatus = MusicStatus.STOPPED;
		column = 0;
		timer = 0;
	}

	void Update() {
		if (currentStatus != MusicStatus.PLAYING) {
			return;
		}
		timer += Time.deltaTime;
		while (currentStatus == MusicStatus.PLAYING && timer >= 60f / data.tempo) {
			timer -= 60f / data.tempo;
			Tick();
		}
	}

	void Tick() {
		if (column > data.duration) {
			currentStatus = MusicStatus.STOPPED;
			isEnd = true;
			column = 0;
			EventManager.TriggerEvent("MUSIC_END");
			return;
		}
		text.text = data.title;
		Panel panel = Singleton<PanelManager>.Instance.GetCurrentPanel();
		List<int> rows;
		if (columns.TryGetValue(column, out rows)) {
			for (int i = 0; i < rows.Count; i++) {
				audio.PlayOneShot(clips[rows[i]]);
				panel.SendMessage("HighlightNote", new object[] { rows[i] }, SendMessageOptions.DontRequireReceiver);
			}
		}
		panel.SendMessage("Ticking", null, SendMessageOptions.DontRequireReceiver);
		column++;
	}
}
