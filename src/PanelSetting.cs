/*
 * ScriptableObject asset holding four private preferred heights for panel sections, each starting
 * at zero.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PanelSetting : ScriptableObject {

    private float headerPreferredHeight = 0;

    private float searchBarPreferredHeight = 0;

    private float actionBarPreferredHeight = 0;

    private float bannerBarPreferredHeight = 0;
}
