/*
 * Holds no fields or behavior; it only adds a component type.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelComponent : MonoBehaviour {
}
