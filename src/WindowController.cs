using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Gives a window its show and close scale animations, and passes ShowWindow and CloseWindow on to
/// Core's window manager. isTweening is true from the start of either animation until its
/// completion callback runs.
/// </summary>
public class WindowController : MonoBehaviour {

    public bool closableByPressingBack = true;
    [HideInInspector]
    private bool _isTweening;
    public bool isTweening {
        get { return _isTweening; }
    }

    public void AnimateShowWindow( Vector2 windowPosition = default(Vector2), Action onComplete = null ) {
        // A zero vector means the current position is kept, so a window cannot be sent to the
        // world origin through this parameter.
        if ( windowPosition != Vector2.zero ) {
            this.transform.position = windowPosition;
        }
        this.transform.localScale = new Vector3( 0.001f, 0.001f, 1 );
        this.gameObject.SetActive( true );
        _isTweening = true;
        // The tween runs on unscaled time, so windows still animate while Time.timeScale is zero.
        this.transform.DOScale( Vector3.one, 0.2f ).SetEase( Ease.InOutQuad ).SetUpdate( true ).OnComplete( () => {
            _isTweening = false;
            if ( onComplete != null ) {
                onComplete();
            }
        } );
    }

    public void AnimateCloseWindow( Action onComplete = null, Action onDeactivate = null ) {
        _isTweening = true;
        this.transform.DOScale( Vector3.zero, 0.2f ).SetEase( Ease.InQuad ).SetUpdate( true ).OnComplete( () => {
            _isTweening = false;
            if ( onComplete != null ) {
                onComplete();
            }
            // onComplete runs while the window is still active, and onDeactivate runs after it has
            // been hidden.
            this.gameObject.SetActive( false );
            if ( onDeactivate != null ) {
                onDeactivate();
            }
        } );
    }

    public void ShowWindow(Vector2 position = default(Vector2), bool useAnim = true, Action activatedAction = null) {
        Core.Instance.windowManager.ShowWindow( this, position, useAnim, activatedAction );
    }

    public void CloseWindow(bool useAnim = true, bool destroyOnClose = true, Action closedAction = null) {
        Core.Instance.windowManager.CloseWindow( this, useAnim, destroyOnClose, closedAction );
    }

    /// <summary>
    /// This parameterless overload can be bound to a UnityEvent such as a Button click, and
    /// animates the close and destroys the window.
    /// </summary>
    public void CloseWindow() {
        CloseWindow(true, true, null);
    }
}
