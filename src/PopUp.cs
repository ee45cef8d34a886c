/*
 * Shows or hides its GameObject and keeps status in step: true when shown, false when hidden.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {

    public bool status;

	void Start () 
    {
	}
	
        // Update is called once per frame
        void Update () 
    {
	}

    public void Show()
    {
        status = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        status = false;
        gameObject.SetActive(false);

    }

}
