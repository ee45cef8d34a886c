/*
 * Init calls ObjectUtils.RemoveAllChild on this transform and then creates one child from each
 * prefab in buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOptionWrapper : PanelComponent {

    public GameObject[] buttons;
    public PanelListItem item;

    // Use this for initialization
    void Start () {
        Init();
    }

    public void Init()
    {
        ObjectUtils.RemoveAllChild(this.transform);
        for (int i = 0; i < buttons.Length; i++)
        {
            var go = Instantiate(buttons[i], transform.position, transform.rotation) as GameObject;
            go.transform.SetParent(transform);
            // SetParent keeps world scale by default, so local scale is reset to 1 to undo any
            // scaling from the parent.
            go.transform.localScale = new Vector3(1, 1, 1);
        }

    }
	
}
