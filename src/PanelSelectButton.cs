using UnityEngine;
using UnityEngine.UI;

public class PanelSelectButton : PanelButton {
    public int index;
    public int type;
    public Text icon;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The icon marks this button as selected.
    /// </summary>
    public void SetStatus(bool s)
    {
        Debug.Log(index + " " + type + " " + s);
        icon.gameObject.SetActive(s);
    }

    public override void OnClick()
    {
        base.OnClick();
        // Clicking marks it immediately; the owning panel then unmarks the others.
        icon.gameObject.SetActive(true);
    }

}
