/*
 * Shows the clear button while the search text is non-empty and hides it when the text is empty.
 * Each value is forwarded to the current panel as an OnSearchBarValueChange message, which panels
 * may ignore. OnClear empties the child input field and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSeachBar : PanelComponent {

    public Panel.ActionID actionID;
    public Button cleareButton;
    public virtual void OnValueChange(string value)
    {
        if (value.Length > 0 && !cleareButton.IsActive())
        {
            cleareButton.gameObject.SetActive(true);
        }
        else if (value.Length == 0)
        {
            cleareButton.gameObject.SetActive(false);
        }
        Singleton<PanelManager>.Instance.GetCurrentPanel().SendMessage("OnSearchBarValueChange", value, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnClear()
    {
        GetComponentInChildren<InputField>().text = string.Empty;
        cleareButton.gameObject.SetActive(false);
    }

}
