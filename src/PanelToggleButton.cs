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
	/// Uses the first Text found on this object or its children, active or not, so a hidden row's
	/// toggle can be set too, and shows the on or off icon string.
	/// </summary>
	public void SetStatus(bool s)
	{
		status = s;
		if(s)
			GetComponentInChildren<Text>(true).text = txtIconOn;
		else
			GetComponentInChildren<Text>(true).text = txtIconOff;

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
