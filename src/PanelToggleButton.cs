using UnityEngine;
using UnityEngine.UI;

public class PanelToggleButton : PanelButton {
	
	public bool status;
	public string txtIconOn;
	public string txtIconOff;

	// Use this for initialization
	void Start () 
	{
		SetStatus (status);
			
	}
	
	/// <summary>
	/// Uses the first Text found on this object or its children, and shows the on or off icon
	/// string.
	/// </summary>
	public void SetStatus(bool s)
	{
		status = s;
		if(s)
			GetComponentInChildren<Text>().text = txtIconOn;
		else
			GetComponentInChildren<Text>().text = txtIconOff;

	}
	
	public		override void OnClick()
	{
		// Flip before the base call so anything base.OnClick triggers sees the new state.
		SetStatus (!status);
		base.OnClick ();
	}


	void OnEnable()
	{
	}






}
