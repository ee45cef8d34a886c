/*
 * Animates a note marker: Start scales its icon up to full size with a slight overshoot, and Hide
 * shrinks it to zero in 0.2 seconds and then destroys the whole object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelNoteCircle : MonoBehaviour {

    public Vector2 pos;
    public RectTransform icon;

    public void Show()
    {
        icon.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        icon.DOScale(0.0f, 0.2f).OnComplete(Remove);
    }

    public void Remove()
    {
        Destroy(this.gameObject);
    }

    // Use this for initialization
    void Start () {
        Show();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
