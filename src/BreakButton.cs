/*
 * Forwards UI pointer presses on this object to the static TouchDownEvent, with true on press and
 * false on release, the same for every BreakButton instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void BreakButtonPressed(bool touchDown);
public delegate void BreakButtonHandler();

public class BreakButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public static event BreakButtonPressed TouchDownEvent;


    public void OnPointerDown(PointerEventData eventData)
    {
        TouchDownEvent(true);        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TouchDownEvent(false);        
    }
}
