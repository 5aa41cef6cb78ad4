/*
 * Relays the five EventSystem pointer callbacks to public Action fields and passes this GameObject
 * as the sender, so one handler can serve many objects. Each relay does nothing when its field is
 * null, and the event data is not passed on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerEventDispatcher : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler {

    /// <summary>
    /// These are plain delegate fields, so assigning with = replaces earlier subscribers while +=
    /// adds to them.
    /// </summary>
    public Action<GameObject> PointerClick;
    public Action<GameObject> PointerDown;
    public Action<GameObject> PointerEnter;
    public Action<GameObject> PointerExit;
    public Action<GameObject> PointerUp;

    public void OnPointerClick(PointerEventData eventData) {
        if ( PointerClick != null ) {
            PointerClick( this.gameObject );
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if ( PointerDown != null ) {
            PointerDown( this.gameObject );
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if ( PointerEnter != null ) {
            PointerEnter( this.gameObject );
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        if ( PointerExit != null ) {
            PointerExit( this.gameObject );
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if ( PointerUp != null ) {
            PointerUp( this.gameObject );
        }
    }

}
