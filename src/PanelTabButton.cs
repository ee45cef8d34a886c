/*
 * A tab button whose Image shows pressedColor when selected and normalColor otherwise. On click it
 * clears its owning PanelTab, selects itself, then sends OnPanelButtonClick with itself to
 * PanelManager's current panel, with no receiver required.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTabButton : PanelButton
{

    public PanelTab tab;
    public bool status;
    public Color normalColor;
    public Color pressedColor;

    public void SetStatus(bool s)
    {
        status = s;
        if (status)
        {
            GetComponent<Image>().color = pressedColor;
        }
        else
        {
            GetComponent<Image>().color = normalColor;
        }
    }


    void Start()
    {
        SetStatus(status);
    }

    public void OnClick()
    {
        tab.Reset();
        SetStatus(true);
        Singleton<PanelManager>.Instance.GetCurrentPanel().SendMessage("OnPanelButtonClick", this, SendMessageOptions.DontRequireReceiver);
    }



}
