/*
 * Keeps the registered panels and tracks which one is current, and switches between them when a
 * navigation action arrives. GoTo addresses panels by list position, so registration order decides
 * what each action opens: index 0 is shown by GoToHome, 1 by GoToComposer, 2 by GoToPlaylist, 3 by
 * GoToLibrary and 4 by GoToMusicBox. Other components reach the current panel through
 * GetCurrentPanel to send it UI messages.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : Singleton<PanelManager> {

    public Panel currentPanel;
    public List<Panel> panelList = new List<Panel>();

    public void RegisterPanel(Panel p)
    {
        // A repeated registration is refused with a warning, so each panel appears in the list
        // once.
        if (!panelList.Contains(p))
        {
            panelList.Add(p);
        }
        else
        {
            Debug.LogWarning("Panel is on the list!");
        }
    }

    public void GoTo(Panel.ActionID actionID)
    {
        switch (actionID)
        {
            case Panel.ActionID.GoToComposer:
                {
                    Debug.Log(actionID);
                    Singleton<GameManager>.Instance.isLoop = false;
                    // Returning early when the target is already current avoids hiding and
                    // re-showing it. The home panel at index 0 is not hidden when it is left, so
                    // it stays shown beneath the opened panel.
                    if (currentPanel == panelList[1])
                        return;
                    if (currentPanel != panelList[0])
                        currentPanel.Hide();
                    currentPanel = panelList[1];
                    currentPanel.Show();
                }
                break;

            case Panel.ActionID.GoToPlaylist:
                {
                    Debug.Log(actionID);
                    if (currentPanel == panelList[2])
                        return;
                    if (currentPanel != panelList[0])
                        currentPanel.Hide();
                    currentPanel = panelList[2];
                    currentPanel.Show();
                }
                break;

            case Panel.ActionID.GoToMusicBox:
                {
                    Debug.Log(actionID);
                    if (currentPanel == panelList[4])
                        return;
                    if (currentPanel != panelList[0])
                        currentPanel.Hide();
                    currentPanel = panelList[4];
                    currentPanel.Show();
                }
                break;

            case Panel.ActionID.GoToLibrary:
                {
                    Debug.Log(actionID);
                    if (currentPanel == panelList[3])
                        return;
                    if (currentPanel != panelList[0])
                        currentPanel.Hide();
                    currentPanel = panelList[3];
                    currentPanel.Show();
                }
                break;

            case Panel.ActionID.GoToShop:
                {
                    Debug.Log(actionID);
                }
                break;

            case Panel.ActionID.GoToHome:
                {
                    Debug.Log(actionID);
                    Singleton<Music>.Instance.text.text = string.Empty;
                    // These home steps run before the already-home check, so they take effect even
                    // when home is current: the music text is cleared, looping turns on and the
                    // current music box is enabled again.
                    Singleton<GameManager>.Instance.isLoop = true;
                    Singleton<MusicBoxManager>.Instance.GetCurrentMusicBox().SetEnable(true);
                    if (currentPanel == panelList[0])
                        return;
                    // At this point the panel being left is never the home panel, so it is hidden
                    // unconditionally.
                    currentPanel.Hide();
                    currentPanel = panelList[0];
                    currentPanel.Show();
                }
                break;
        }
    }

    public Panel GetCurrentPanel()
    {
        return currentPanel;
    }

    public void SetCurrentPanel(Panel p)
    {
        currentPanel = p;
    }

    public void UnRegisterPanel(Panel p)
    {
        panelList.Remove(p);
    }

    public Panel PopLastPanel()
    {
        Panel p = GetCurrentPanel();
        // Removes the last list entry and returns the current panel; when no current panel is set,
        // nothing is removed and null is returned.
        if (p != null)
        {
            panelList.RemoveAt(panelList.Count - 1);
            return p;
        }
        return null;
    }
}
