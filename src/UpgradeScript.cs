/*
 * Passes drag events from this element on to the ScrollRect in yourScrollRect, so dragging over it
 * still scrolls the parent list. Begin and end events are always passed on. passingEvent makes
 * sure only drags that began here have their drag updates passed on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UpgradeScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public ScrollRect yourScrollRect;    // this should point to the parent of the event
    private bool passingEvent;          // this boolean denotes that we are currently passing events

    public void OnBeginDrag(PointerEventData pointerEventData)
    {
        ExecuteEvents.Execute(yourScrollRect.gameObject, pointerEventData, ExecuteEvents.beginDragHandler);
        passingEvent = true;
    }   

    public void OnDrag(PointerEventData pointerEventData)
    {
        if (passingEvent)
        {
            ExecuteEvents.Execute(yourScrollRect.gameObject, pointerEventData, ExecuteEvents.dragHandler);
        }
    }
    
    public void OnEndDrag(PointerEventData pointerEventData)
    {
        ExecuteEvents.Execute(yourScrollRect.gameObject, pointerEventData, ExecuteEvents.endDragHandler);
        // Cleared after the end is passed on, so stray drag calls after this are ignored.
        passingEvent = false;
    }
}
