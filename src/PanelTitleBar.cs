using UnityEngine;

/// <summary>
/// Only holds inspector colours; nothing in this class applies them.
/// </summary>
public class PanelTitleBar:PanelComponent {

	public Color BGColor;
	public Color FontColor;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

}
