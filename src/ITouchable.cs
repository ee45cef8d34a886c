/*
 * Callbacks for touch down, up, stay, hover and exit, each given the 2D raycast hit.
 */
using UnityEngine;

public interface ITouchable
{
    void OnTouchDown(RaycastHit2D hitInfo);
    void OnTouchUp(RaycastHit2D hitInfo);
    void OnTouchStay(RaycastHit2D hitInfo);
    void OnTouchHover(RaycastHit2D hitInfo);
    void OnTouchExit(RaycastHit2D hitInfo);
}
