/*
 * Lets the user choose a music box setting and a background on two tabs, and holds both choices
 * locally until the panel is left. Each time the panel is enabled, Init reloads the choices from
 * MusicBoxManager and marks the matching buttons. A click on a select button updates the held
 * index for that button's type. Play or Back hides the panel, applies any changed choice through
 * CheckDiff, saves it to PlayerPrefs and returns to the home panel.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PanelMusicBox : Panel {

    public Transform contentWrapper;
    public PanelTab tab;
    public RectTransform scollContent;
    public GameObject boxGroup;
    public GameObject bgGroup;

    /// <summary>
    /// Held selections; they reach MusicBoxManager only through CheckDiff and are overwritten by
    /// the next Init.
    /// </summary>
    public int boxSelectIndex = 0;
    public int bgSelectIndex = 0;

    public int tabIndex = 0;

    public List<PanelListItem> itemList = new List<PanelListItem>();
    public List<PanelSelectButton> boxSelectButtons = new List<PanelSelectButton>();
    public List<PanelSelectButton> bgSelectButtons = new List<PanelSelectButton>();

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
       
        // Runs on every enable, so reopening the panel starts on the first tab with the stored
        // choices marked.
        Init();
    }

    public void CheckDiff()
    {
        // A changed index is applied only when it differs, which avoids resetting the music box
        // without need. The current box is fetched before its setting is replaced and
        // ResetMusicBox is called.
        if (boxSelectIndex != Singleton<MusicBoxManager>.Instance.currentMusicBoxSetting)
        {
            MusicBox m = Singleton<MusicBoxManager>.Instance.GetCurrentMusicBox();
            Singleton<MusicBoxManager>.Instance.currentMusicBoxSetting = boxSelectIndex;
            m.setting = Singleton<MusicBoxManager>.Instance.musicBoxSetting[boxSelectIndex];
            Singleton<MusicBoxManager>.Instance.ResetMusicBox();
            // Writing to PlayerPrefs keeps the choice across sessions.
            PlayerPrefs.SetInt("MusicBoxSetting", boxSelectIndex);
        }

        if (bgSelectIndex != Singleton<MusicBoxManager>.Instance.currentBGSetting)
        {
            Singleton<MusicBoxManager>.Instance.currentBGSetting = bgSelectIndex;
            Singleton<MusicBoxManager>.Instance.SetBG(bgSelectIndex);
            PlayerPrefs.SetInt("BGSetting", bgSelectIndex);
        }
    }

    public override void Init()
    {
        base.Init();
        tabIndex = 0;
        tab.SetTab(tabIndex);
        boxGroup.SetActive(true);
        bgGroup.SetActive(false);
        boxSelectIndex = Singleton<MusicBoxManager>.Instance.currentMusicBoxSetting;
        bgSelectIndex = Singleton<MusicBoxManager>.Instance.currentBGSetting;
        SelectItem(boxSelectIndex, 0);
        SelectItem(bgSelectIndex, 1);
        
    }

    public override void OnPanelButtonClick(PanelButton button)
    {
        base.OnPanelButtonClick(button);
        switch (button.actionID)
        {
            case ActionID.PlayMusicButton:
                {
                    Hide();
                    // CheckDiff runs before GoTo, so the home step that enables the current music
                    // box acts on the newly applied setting.
                    CheckDiff();
                    Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                }
                break;
            case ActionID.BackButton:
                {
                    Debug.Log("Back");
                    Hide();
                    CheckDiff();
                    Singleton<PanelManager>.Instance.GoTo(ActionID.GoToHome);
                }
                break;
            case ActionID.ListItemSelect:
                {
                    // Buttons that send ListItemSelect must be PanelSelectButtons, or this cast
                    // throws.
                    PanelSelectButton s = (PanelSelectButton)button;
                    Debug.Log(s.index + " " + s.type);
                    SelectItem(s.index, s.type);
                    
                }
                break;
            case ActionID.LibraryTab:
                {
                    boxGroup.SetActive(true);
                    bgGroup.SetActive(false);
                    tabIndex = 0;
                    // Resetting the scroll content position puts the newly shown group at the
                    // start of the list.
                    scollContent.localPosition = new Vector3(0, 0, 0);
                }
                break;
            case ActionID.YourMusicTab:
                {
                    boxGroup.SetActive(false);
                    bgGroup.SetActive(true);
                    tabIndex = 1;
                    scollContent.localPosition = new Vector3(0, 0, 0);
                }
                break;
               
        }
    }

    /// <summary>
    /// A type of 0 selects among music box buttons; any other value selects among background
    /// buttons. Buttons are matched by their own index field, not by list position: with button
    /// indexes 0, 1 and 2 and an index of 2, only the third shows its mark, and an index with no
    /// match clears every mark but is still stored.
    /// </summary>
    public void SelectItem(int index, int type)
    {
        List<PanelSelectButton> selectButtons;
        if (type == 0)
        {
            selectButtons = boxSelectButtons;
            boxSelectIndex = index;
        }
        else
        {
            selectButtons = bgSelectButtons;
            bgSelectIndex = index;

        }
        for (int i = 0; i < selectButtons.Count; i++)
        {
            
            if (selectButtons[i].index == index)
            {
                Debug.Log("Match " + i + " " + index);
                selectButtons[i].SetStatus(true);
            }
            else
            {
                selectButtons[i].SetStatus(false);
            }
        }
    }
}
