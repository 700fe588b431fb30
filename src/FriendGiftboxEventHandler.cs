/*
 * Forwards pointer-up on a dragged gift item to the shared giftbox handler, which ends the drag;
 * pointer-down only logs.
 */
using UnityEngine;
using UnityEngine.EventSystems; // Required when using Event data.

public class FriendGiftboxEventHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public void OnPointerUp(PointerEventData data) {
        FriendGiftboxesHandler.instance.ReleaseCursor();

        Utils.debug("OnPointerUp");
    }

    public void OnPointerDown(PointerEventData data) {
        Utils.debug("OnPointerDown");
    }
}
