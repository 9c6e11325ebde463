/*
 * Turns a horizontal drag into a swipe. The start position is stored when the drag begins. When it
 * ends, a move of more than 100 pixels to the right fires leftEvent and more than 100 to the left
 * fires rightEvent. Moves of 100 pixels or less fire neither.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISliderController : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public UnityEvent leftEvent = new UnityEvent();

    public UnityEvent rightEvent = new UnityEvent();

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    private Vector2 pos;
    public void OnBeginDrag(PointerEventData eventData)
    {
        pos = eventData.position;
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        var tempPos = eventData.position - pos;
        if (tempPos.x > 100)
        {
            leftEvent.Invoke();
        }

        if (tempPos.x < -100)
        {
            rightEvent.Invoke();
        }
    }
}
