/*
 * Callbacks for swipes in four directions or a swipe exit, each given the 2D raycast hit.
 */
using UnityEngine;

public interface ISwipeable
{
    void OnSwipeRight(RaycastHit2D hitInfo);
    void OnSwipeLeft(RaycastHit2D hitInfo);
    void OnSwipeUp(RaycastHit2D hitInfo);
    void OnSwipeDown(RaycastHit2D hitInfo);
    void OnSwipeExit(RaycastHit2D hitInfo);
}
