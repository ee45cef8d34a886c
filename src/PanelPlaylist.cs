/*
 * Shows the playlist GameManager builds from musicIDs, with each row's toggle restored from its
 * MusicData's selected flag. Toggling a row writes that state back into the matching musicIDs
 * entry, so the selection survives saving. Play gathers the selected rows in display order into
 * currentPlayList, goes home, starts playback, saves and raises SWITCH_ON. Like the library panel,
 * search hides and deselects rows that do not match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelPlaylist : Panel {
    public GameObject libraryListItemRef;
    public Transform contentWrapper;
    
    public PanelSeachBar searchBar;
    public PanelToggleButton toggleButton;
    
    public GameObject emptyButton;
    public GameObject deleteButton;

    public PanelButton playButton;

    public List<PanelListItem> itemList = new List<PanelListItem>();

    // Use this for initialization
    protected override void Start () {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Init();
    }

    public override void Init()
    {
        base.Init();
        searchBar.OnClear();
        
        StartCoroutine(LoadLibrary());
    }

    /////////////////////////////////////////////Methods for Library list/////////////////////////////////////////////////////////////

    public override void OnPanelItemToggled(PanelListItem item)
    {
        base.OnPanelItemToggled(item);

        Debug.Log(item.Id);
        // The entry is matched by the MusicData Id rather than the row Id, and only the first
        // match is used.
        GameManager.playlistItemData entry = Singleton<GameManager>.Instance.musicIDs.Find(w => w.Id == ((MusicData)item.data).Id);
        if (!entry.Equals(null))
        {   
            int index = Singleton<GameManager>.Instance.musicIDs.IndexOf(entry);
            entry.selected = item.status;
            // The changed entry is stored back in its slot by index, so the updated selected flag
            // is what musicIDs holds.
            Singleton<GameManager>.Instance.musicIDs[index] = entry;
        }
        DeleteButtonShowHide();
    }

    public void DeleteButtonShowHide()
    {   
        // Delete and play become usable together as soon as at least one row is selected.
        if (itemList.FindAll(w => w.status == true).Count > 0)
        {
            deleteButton.GetComponent<Button>().interactable = true;
            playButton.GetComponent<Button>().interactable = true;
        }else
        {
            deleteButton.GetComponent<Button>().interactable = false;
            playButton.GetComponent<Button>().interactable = false;
        }
   
    }

    public IEnumerator LoadLibrary()
    {
        while (Singleton<GameManager>.Instance == null)
        {
            Debug.Log("NULLLLL");
            yield return null;
        }
       
        // ProcessPlaylist is called first, and then the rows are built from myPlayList.
        Singleton<GameManager>.Instance.ProcessPlaylist();
        LoadList(Singleton<GameManager>.Instance.myPlayList);
        // LoadList disables delete, but rows can come back preselected, so both buttons are
        // recomputed here.
        DeleteButtonShowHide();
        yield return null;
    }
    
    public void LoadList(List<MusicData> d)
    {
        Debug.Log("LoadList");
        itemList.Clear();
        toggleButton.SetStatus(false);
        deleteButton.GetComponent<Button>().interactable = false;
        ObjectUtils.RemoveAllChild(contentWrapper);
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
                o.transform.localScale = new Vector3(1, 1, 1);
                PanelListItem l = o.GetComponent<PanelListItem>();
                l.data = d[i];
                l.SetText(d[i].title, d[i].composer);
                l.Id = i;
                // Restores the saved selection for this entry.
                l.SetStatus(d[i].selected);
                itemList.Add(l);
                l.keywords.Add(d[i].title.ToLower());
                l.keywords.Add(d[i].composer.ToLower());
            }
        }
        SynButtonThemeColor();
    }

    public override void OnPanelButtonClick(PanelButton button)
    {
        base.OnPanelButtonClick(button);
        
        switch (button.actionID)
        {
            case ActionID.BackButton:
                Debug.Log("Back");
                Hide();
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                break;

            case ActionID.NextButton:
                Debug.Log("Next");
                break;

            case ActionID.ToggleAllListItem:

                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].SetStatus(((PanelToggleButton)button).status);
                    // Written back to musicIDs like a row's own toggle, so Play keeps it.
                    OnPanelItemToggled(itemList[i]);
                }
                DeleteButtonShowHide();
                break;
           
            case ActionID.ListItemClick:
                // A click button sits two levels under its row, while the delete button sits three
                // levels under it.
                PanelListItem item = button.transform.parent.parent.GetComponent<PanelListItem>();
                Debug.Log(item.Id + " clicked");
                break;
            case ActionID.ListItemDelete:
                item = button.transform.parent.parent.parent.GetComponent<PanelListItem>();
                // Delete here only collapses the row's height to zero. The row stays in itemList
                // and musicIDs, and its selection is unchanged.
                item.GetComponent<LayoutElement>().preferredHeight = 0;
                break;
            case ActionID.PlayMusicButton:
                List<PanelListItem> selected = itemList.FindAll(w => w.status == true);
                List<MusicData> playList = new List<MusicData>();
                for (int i = 0; i < selected.Count; i++)
                {
                    // Playback order follows itemList, which is display order, and includes only
                    // selected rows.
                    playList.Add((MusicData)selected[i].data);
                }

                //Play
                Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                Singleton<GameManager>.Instance.currentPlayList = playList;
                Singleton<GameManager>.Instance.PlayPlaylist();//Play
                // Saving after a play stores the selected flags that the row toggles wrote into
                // musicIDs.
                Singleton<GameManager>.Instance.SaveMyPlaylist();
                EventManager.TriggerEvent("SWITCH_ON", null);//play
                break;
            default:
                Debug.Log("Unhandle action:" + button.actionID);
                break;
        }
    }

    public override void OnSearchBarValueChange(string value)
    {
        base.OnSearchBarValueChange(value);
        Debug.Log(value);
        for (int i = 0; i < itemList.Count; i++)
        {
            PanelListItem l = itemList[i];
            // Unlike the library panel, DeleteButtonShowHide below updates the buttons on every
            // call, so deselecting hidden rows immediately disables delete and play when nothing
            // visible is selected.
            if (l.keywords.Find(w => MatchKeywords(value.ToLower(), w)) != null)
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
    /// keywords is the query and value is one item keyword. Any space-separated query word found
    /// inside value counts as a match; empty words between spaces are skipped, and a query with no
    /// word matches every row.
    /// </summary>
    protected bool MatchKeywords(string keywords, string value)
    {
        string[] splitted = keywords.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (splitted.Length == 0)
            return true;
        for (int i = 0; i < splitted.Length; i++)
        {
            // For example, the query "bach" matches the keyword "j.s. bach", and the empty query
            // returns true before this loop runs.
            if (value.Contains(splitted[i]))
                return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update () {
    }
}
