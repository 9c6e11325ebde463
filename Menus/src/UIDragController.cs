/*
 * Turns vertical drags into events. A y delta above sliderDelta fires modUIDown, and one below
 * -sliderDelta fires modUIUp. Smaller moves fire nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIDragController : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public float sliderDelta = 3;

    public MyUnityEvent modUIUp = new MyUnityEvent();
    public MyUnityEvent modUIDown = new MyUnityEvent();

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.delta.y > sliderDelta)
        {
            // During the drag the events are passed 0; only OnEndDrag passes the actual delta.
            modUIDown.Invoke(0);
        }
        if (eventData.delta.y < -sliderDelta)
        {
            modUIUp.Invoke(0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.delta.y > sliderDelta)
        {
            modUIDown.Invoke(eventData.delta.y);
        }
        if (eventData.delta.y < -sliderDelta)
        {
            modUIUp.Invoke(eventData.delta.y);
        }
    }
}

/// <summary>
/// Concrete subclass of UnityEvent&lt;float&gt;, so the events can be serialized and wired up in
/// the inspector.
/// </summary>
public class MyUnityEvent : UnityEvent<float>
{

}
