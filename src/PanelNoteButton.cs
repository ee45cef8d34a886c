/*
 * Tweens a note button's image to one of two highlight colours, chosen by isSharp, over 0.2
 * seconds, then back to the colour saved at Start over the next 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelNoteButton : PanelButton {

    public int index;
    public bool isSharp= false;
    Color oriColor;
    Image image;

    void Start()
    {
        image = GetComponent<Image>();
        oriColor = image.color;
    }

    public void Flash()
    {
        if (isSharp)
        {
            image.DOColor(new Color(1, 0.63529414f, 0), 0.2f);
        }
        else
        {
            image.DOColor(new Color(1, 0.972549f, 0), 0.2f);
        }
        image.DOColor(oriColor, 0.2f).SetDelay(0.2f);
         
    }
}
