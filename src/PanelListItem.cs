/*
 * Drives one row of a panel list. Start shows or hides the more button, the icon and the toggle
 * from the inspector flags, and sizes the sideways slide that reveals the option buttons. SetText
 * fills the two text lines and, one frame later, grows the row if its text block is tall. Toggle
 * changes are copied into status and announced to PanelManager's current panel by message, while
 * SetStatus changes the state without announcing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelListItem : PanelComponent {
    public int Id;
    public object data;
    public bool showMoreButton = false;
    public PanelToggleButton moreButton;
    public PanelOptionWrapper optionWrapper;
    public bool showIcon = false;
    public string iconTxt;
    public PanelButton icon;
    public bool showToggleButton = false;
    public PanelToggleButton toggleButton;
    public RectTransform wrapper;
    public RectTransform txtWrapper;

    [HideInInspector]
    public float optionMenuOffset;
    [HideInInspector]
    public bool status = false;
    public List<string> keywords = new List<string>();

    public void OnToggleStatus()
    {
        status = GetStatus();
        // DontRequireReceiver lets a panel with no OnPanelItemToggled handler ignore the message
        // instead of logging an error.
        Singleton<PanelManager>.Instance.GetCurrentPanel().SendMessage("OnPanelItemToggled", this, SendMessageOptions.DontRequireReceiver);
    }

    public void ToggleStatus()
    {
        toggleButton.SetStatus(!GetStatus());
        OnToggleStatus();
    }

    public void SetStatus(bool s)
    {
        status = s;
        toggleButton.SetStatus(s);
    }

    public bool GetStatus()
    {
        return toggleButton.status;
    }

    public void OnDelete()
    {

    }

    /// <summary>
    /// Expects children of txtWrapper named MainText and SubText, and sub must not be null because
    /// its Length is read. An empty sub hides the second line and centres the main line vertically.
    /// </summary>
    public void SetText(string main, string sub)
    {
        Text mainText = txtWrapper.transform.Find("MainText").GetComponent<Text>();
        Text subText = txtWrapper.transform.Find("SubText").GetComponent<Text>();
        subText.text = sub;
        mainText.text = main;
        if(sub.Length == 0)
        {
            mainText.alignment = TextAnchor.MiddleLeft;
            subText.gameObject.SetActive(false);
        }
        else
        {
            mainText.alignment = TextAnchor.LowerLeft;
            subText.gameObject.SetActive(true);
        }
        StartCoroutine(UpdateHeight());
    }

    IEnumerator UpdateHeight()
    {
        // Waits one frame so the layout system can size txtWrapper for the new text before its
        // height is read; a wrapper 80 high gives the row a preferred height of 120.
        yield return null;
        if (txtWrapper.sizeDelta.y > 60)
        {
            Debug.Log("Here");
            GetComponent<LayoutElement>().preferredHeight = txtWrapper.sizeDelta.y + 40;
        }
        yield return null;
    }

    public void OnToggleMore()
    {
        if (moreButton.status)
        {
            ShowOptionBar();
        }
        else
        {
            HideOptionBar();
        }
    }

    public void ShowOptionBar()
    {
        // Both offsets move by the same amount, so the content keeps its width and slides left by
        // optionMenuOffset, uncovering the option buttons behind it.
        wrapper.offsetMin = new Vector2(-optionMenuOffset, wrapper.offsetMin.y);
        wrapper.offsetMax = new Vector2(-optionMenuOffset, wrapper.offsetMax.y);

    }

    public void HideOptionBar()
    {
        wrapper.offsetMin = new Vector2(0, wrapper.offsetMin.y);
        wrapper.offsetMax = new Vector2(0, wrapper.offsetMax.y);
    }


    public void SynThemeColor(Color c)
    {
       // Passes the colour to every PanelButton under this row, the icon included; by default,
       // components on inactive objects are not returned.
       PanelButton[] l =  GetComponentsInChildren<PanelButton>();
        for(int i=0;i<l.Length;i++)
        {
            l[i].SynThemeColor(c);
        }
    }

    void OnEnable()
    {
    }
    // Use this for initialization
    void Start () {
        // Each option button is given 60 units, so three buttons slide the row 180 units; until
        // Start runs the offset is 0 and ShowOptionBar moves nothing.
        optionMenuOffset = optionWrapper.buttons.Length * 60;
        moreButton.gameObject.SetActive(showMoreButton);
        if (showIcon)
        {
            icon.SetText(iconTxt);
            icon.gameObject.SetActive(true);
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
        toggleButton.gameObject.SetActive(showToggleButton);
    }
}
