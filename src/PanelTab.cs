/*
 * Keeps a group of tab buttons with one selected: Reset turns every tab off, Start selects the
 * first, and SetTab selects the given index or leaves all off when the index is out of range.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelTab : PanelComponent
{
    public List<PanelTabButton> tabs = new List<PanelTabButton>();

    public void Reset()
    {
        for (int i = 0; i < tabs.Count; i++) {
            tabs[i].SetStatus(false);
        }
    }

    void Start()
    {
        Reset();
        if (tabs.Count > 0) tabs[0].SetStatus(true);
    }

    public void SetTab(int index)
    {
        Reset();
        if (index >= 0 && index < tabs.Count && tabs.Count > 0) {
            tabs[index].SetStatus(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

}
