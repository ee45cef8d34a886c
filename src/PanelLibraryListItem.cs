using UnityEngine;

/// <summary>
/// List item used by the library panel; all behaviour comes from PanelListItem.
/// </summary>
public class PanelLibraryListItem : PanelListItem {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
