/*
 * Runs a music list screen with two tabs: the shared library (GameManager.musicData) and the
 * user's own music (GameManager.myMusicData). Each tab is shown as rows cloned from a prefab under
 * contentWrapper, and itemList mirrors those rows. Every time the panel is enabled, Init clears
 * the search and returns to tab 0, then a coroutine waits for the GameManager singleton before
 * building rows. Button clicks then drive the other actions: editing a copy in the composer,
 * previewing one entry, deleting selected rows from myMusicData and saving, or moving selected
 * entries to the front of musicIDs. The search bar hides and deselects rows whose keywords do not
 * match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PanelLibrary : Panel {
    public GameObject libraryListItemRef;
    public GameObject yourMusicListItemRef;
    public Transform contentWrapper;

    public PanelSeachBar searchBar;
    public PanelTab tab;
    public PanelToggleButton toggleButton;

    public GameObject emptyButton;
    public GameObject deleteButton;
    /// <summary>
    /// 0 means the library tab and 1 means the your-music tab; DeleteButtonShowHide only acts on
    /// tab 1.
    /// </summary>
    public int tabIndex;

    /// <summary>
    /// Rows currently built by LoadList, in source-list order; deletes remove entries here as well
    /// as destroying their objects.
    /// </summary>
    public List<PanelListItem> itemList = new List<PanelListItem>();

    // Use this for initialization
    protected override void Start () {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Runs on every enable, so reopening the panel always lands on the library tab with an
        // empty search.
        Init();
    }

    public override void Init()
    {
        base.Init();
        searchBar.OnClear();
        tabIndex = 0;
        tab.SetTab(tabIndex);
        // Loading runs as a coroutine because the GameManager singleton may not exist yet when the
        // panel is enabled.
        StartCoroutine(LoadLibrary());
        emptyButton.SetActive(true);
        deleteButton.SetActive(false);
    }
    /////////////////////////////////////////////Methods for Library list/////////////////////////////////////////////////////////////
    public IEnumerator LoadLibrary()
    {
        // Polls once per frame, logging each time, until the singleton exists.
        while(Singleton<GameManager>.Instance ==null) {
            Debug.Log("NULLLLL");
            yield return null;
        }
        LoadList(Singleton<GameManager>.Instance.musicData);
        yield return null;
    }

    public void LoadList(List<MusicData> d)
    {
        Debug.Log("LoadList");
        // After a rebuild nothing is selected, so the select-all toggle is reset and delete is
        // made non-interactable before the old rows are removed.
        itemList.Clear();
        toggleButton.SetStatus(false);
        deleteButton.GetComponent<Button>().interactable = false;
        ObjectUtils.RemoveAllChild(contentWrapper);
        // An empty source list only logs a warning and leaves the wrapper with no rows.
        if (d.Count == 0)
        {
            Debug.LogWarning("Zero data");
        }
        else
        {
            //Instantiate stuff in itemList
            for (int i = 0; i < d.Count; i++)
            {
                GameObject o = Instantiate(libraryListItemRef, contentWrapper.position, contentWrapper.rotation) as GameObject;
                o.transform.SetParent(contentWrapper);
                // Scale is forced back to 1 because SetParent keeps world scale by default, which
                // would distort rows under a scaled canvas.
                o.transform.localScale = new Vector3(1, 1, 1);
                PanelListItem l = o.GetComponent<PanelListItem>();
                l.data = d[i];
                l.SetText(d[i].title, d[i].composer);
                // Id is the index in d at load time and is not renumbered when other rows are
                // deleted.
                l.Id = i;
                itemList.Add(l);
                // Keywords are stored lowercased and the search lowercases the query, which makes
                // matching case-insensitive.
                l.keywords.Add(d[i].title.ToLower());
                l.keywords.Add(d[i].composer.ToLower());
            }
        }
        SynButtonThemeColor();
    }

    public override void OnPanelItemToggled(PanelListItem item)
    {
        base.OnPanelItemToggled(item);
        DeleteButtonShowHide();
    }

    /// <summary>
    /// On tab 0 the delete button is inactive, so only tab 1 updates its interactable state to
    /// match whether any row is selected.
    /// </summary>
    public void DeleteButtonShowHide()
    {
        if(tabIndex == 1)
        {
            //delete button
            if (itemList.FindAll(w => w.status == true).Count > 0)
            {
                deleteButton.GetComponent<Button>().interactable = true;
            }else
            {
                deleteButton.GetComponent<Button>().interactable = false;
            }
        }
    }

    public override void OnPanelButtonClick(PanelButton button)
    {
        base.OnPanelButtonClick(button);
        switch (button.actionID)
        {
            case ActionID.ListItemEdit:
                Debug.Log("Edit");
                // The row component sits three transforms above the edit button, so this depends
                // on the row prefab's nesting. The composer receives an Instantiate copy, so
                // composer edits do not touch the listed entry.
                PanelListItem _item = button.transform.parent.parent.parent.GetComponent<PanelListItem>();
                ((PanelComposer)Singleton<PanelManager>.Instance.panelList[1]).data = Instantiate((MusicData)_item.data);
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToComposer);
                break;

            case ActionID.ListItemDelete:
                // selected keeps the rows, so they can still be destroyed after RemoveAll
                // drops them from itemList.
                List<PanelListItem> selected = itemList.FindAll(w => w.status == true);
                if (selected.Count > 0)
                {
                    itemList.RemoveAll(w => w.status == true);
                    for (int i = 0; i < selected.Count; i++)
                    {
                        // Deletes always come out of myMusicData, which the your-music tab is
                        // built from, and the change is saved right after.
                        Singleton<GameManager>.Instance.myMusicData.Remove((MusicData)selected[i].data);
                        Destroy(selected[i].gameObject);
                    }
                    // No selected rows remain after removal, so this disables the delete button.
                    DeleteButtonShowHide();
                    Singleton<GameManager>.Instance.SaveMyMusic();
                }
                else
                {
                    Debug.Log(0);
                }
                    break;

            case ActionID.ToggleAllListItem:

                // This also applies to rows that the search has hidden.
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].SetStatus(((PanelToggleButton)button).status);
                }
                DeleteButtonShowHide();
                break;

            // Previewing plays a one-entry playlist on the home panel and raises SWITCH_ON.
            case ActionID.ListItemPreview:
                List<MusicData> playList = new List<MusicData>();
                PanelListItem _listItem = button.transform.parent.parent.parent.GetComponent<PanelListItem>();
                playList.Add((MusicData)_listItem.data);
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                Singleton<GameManager>.Instance.currentPlayList = playList;
                Singleton<GameManager>.Instance.PlayPlaylist();
                EventManager.TriggerEvent("SWITCH_ON", null);
                break;
            case ActionID.BackButton:
                Debug.Log("Back");
                Hide();
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                break;
            case ActionID.LibraryTab:
                // LoadList runs before tabIndex changes, which does not matter here because
                // LoadList disables delete on its own.
                LoadList(Singleton<GameManager>.Instance.musicData);
                searchBar.OnClear();
                emptyButton.SetActive(true);
                deleteButton.SetActive(false);
                tabIndex = 0;
                break;
            case ActionID.YourMusicTab:
                LoadList(Singleton<GameManager>.Instance.myMusicData);
                searchBar.OnClear();
                emptyButton.SetActive(false);
                deleteButton.SetActive(true);
                tabIndex = 1;
                break;
            case ActionID.PlayMusicButton:
                List<PanelListItem> l = itemList.FindAll(w => w.status == true);
                // Walking backwards while inserting at 0 keeps the selection order at the front.
                // For example, selecting A, B, C inserts C, then B, then A, giving A, B, C
                // followed by the earlier entries.
                for (int i = l.Count - 1; i >=0 ; i--)
                {
                    List<GameManager.playlistItemData> existing = Singleton<GameManager>.Instance.musicIDs.FindAll(w => w.Id == ((MusicData)l[i].data).Id);
                    // Only the first existing entry with the same Id is removed before the new
                    // one, which is marked selected, is inserted.
                    if (existing.Count > 0)
                    {
                        Singleton<GameManager>.Instance.musicIDs.Remove(existing[0]);
                    }
                    Singleton<GameManager>.Instance.musicIDs.Insert(0, new GameManager.playlistItemData(((MusicData)l[i].data).Id, true));
                }
                Singleton<GameManager>.Instance.ProcessPlaylist();
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToPlaylist);
                Singleton<GameManager>.Instance.SaveMyPlaylist();
                break;
        }
    }

    public override void OnSearchBarValueChange(string value)
    {
        base.OnSearchBarValueChange(value);
        Debug.Log(value);        
        // A row stays visible if any of its keywords matches. Hidden rows are deselected so that
        // delete and play only act on rows the user can see.
        for (int i = 0; i < itemList.Count; i++)
        {
            PanelListItem l = itemList[i];
            if(l.keywords.Find(w => MatchKeywords(value.ToLower(), w)) != null)
            {
                l.gameObject.SetActive(true);
            }
            else
            {
                l.gameObject.SetActive(false);
                l.SetStatus(false);
            }
        }
        DeleteButtonShowHide();
    }

    /// <summary>
    /// keywords is the query and value is one item keyword. This returns true if any
    /// space-separated word of the query occurs inside value. Empty words between spaces are
    /// skipped, and a query with no word matches every value, so clearing the search shows all rows.
    /// </summary>
    protected bool MatchKeywords(string keywords, string value)
    {
        string[] splitted = keywords.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (splitted.Length == 0)
            return true;
        for (int i = 0; i < splitted.Length; i++)
        {
            // Contains is case-sensitive, so both sides must already be lowercase. For example,
            // the query " blue  jazz" splits to ["blue","jazz"], and the keyword "blue monk"
            // matches on "blue".
            if (value.Contains(splitted[i]))
                return true;
        }
        return false;
    }
	// Update is called once per frame
	void Update () {
    }
}
