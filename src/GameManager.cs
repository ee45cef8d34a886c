using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tunes: the built-in musicData from Resources/MusicData, the user's myMusicData, and the
/// playlist, musicIDs in order with their selected flags. The user's tunes and the playlist are
/// kept in PlayerPrefs.
/// </summary>
public class GameManager : Singleton<GameManager> {

	[System.Serializable]
	public struct playlistItemData {
		public long Id;
		public bool selected;

		public playlistItemData(long Id, bool selected) {
			this.Id = Id;
			this.selected = selected;
		}
	}

	[System.Serializable]
	public class DataList<T> {
		public List<T> items = new List<T>();
	}

	public List<MusicData> musicData = new List<MusicData>();
	public List<MusicData> myMusicData = new List<MusicData>();
	public List<playlistItemData> musicIDs = new List<playlistItemData>();
	public List<MusicData> myPlayList = new List<MusicData>();
	public List<MusicData> currentPlayList = new List<MusicData>();
	public bool isLoop = true;

	/// <summary>
	/// Loads everything before Instance is set, since the panels wait for Instance and then read.
	/// With no saved playlist it holds every built-in tune, selected.
	/// </summary>
	protected override void Awake() {
		musicData = JsonUtility.FromJson<DataList<MusicData>>(Resources.Load<TextAsset>("MusicData").text).items;
		if (PlayerPrefs.HasKey("MyMusic")) {
			myMusicData = JsonUtility.FromJson<DataList<MusicData>>(PlayerPrefs.GetString("MyMusic")).items;
		}
		if (PlayerPrefs.HasKey("MyPlaylist")) {
			musicIDs = JsonUtility.FromJson<DataList<playlistItemData>>(PlayerPrefs.GetString("MyPlaylist")).items;
		} else {
			for (int i = 0; i < musicData.Count; i++) {
				musicIDs.Add(new playlistItemData(musicData[i].Id, true));
			}
		}
		ProcessPlaylist();
		currentPlayList = myPlayList;
		base.Awake();
	}

	void Start() {
		// At the end of a tune the next one of currentPlayList plays, and after the last the first.
		EventManager.StartListening("MUSIC_END", delegate(object[] obj) {
			if (isLoop) {
				int next = (currentPlayList.IndexOf(Singleton<Music>.Instance.data) + 1) % currentPlayList.Count;
				Singleton<Music>.Instance.Init(currentPlayList[next]);
				Singleton<Music>.Instance.Play();
			}
		});
		if (currentPlayList.Count > 0) {
			Singleton<Music>.Instance.Init(currentPlayList[0]);
		}
	}

	/// <summary>
	/// Fills myPlayList from musicIDs in their order, each tune with its selected flag; an Id whose
	/// tune no longer exists is skipped.
	/// </summary>
	public void ProcessPlaylist() {
		myPlayList = new List<MusicData>();
		for (int i = 0; i < musicIDs.Count; i++) {
			long id = musicIDs[i].Id;
			MusicData d = musicData.Find(m => m.Id == id);
			if (d == null) {
				d = myMusicData.Find(m => m.Id == id);
			}
			if (d != null) {
				d.selected = musicIDs[i].selected;
				myPlayList.Add(d);
			}
		}
	}

	public void PlayPlaylist() {
		Singleton<Music>.Instance.Init(currentPlayList[0]);
		Singleton<Music>.Instance.Play();
	}

	public void SaveMyMusic() {
		DataList<MusicData> list = new DataList<MusicData>();
		list.items = myMusicData;
		PlayerPrefs.SetString("MyMusic", JsonUtility.ToJson(list));
		PlayerPrefs.Save();
	}

	public void SaveMyPlaylist() {
		DataList<playlistItemData> list = new DataList<playlistItemData>();
		list.items = musicIDs;
		PlayerPrefs.SetString("MyPlaylist", JsonUtility.ToJson(list));
		PlayerPrefs.Save();
	}
}
