/*
 * Passes pointer drag and drag-end events from this trigger to the level select panel through its
 * static instance, so dragging pages the level grid.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LevelSelectDragControl : EventTrigger
{
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        LevelSelectControl.instance.MoveView(eventData.delta);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        LevelSelectControl.instance.MoveViewEnd();
    }
}
