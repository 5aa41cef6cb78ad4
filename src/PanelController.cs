/*
 * Slides a UI panel in and out along one axis with DOTween, moving between its anchored position
 * captured in Awake and that position shifted by hideDistance in hideDirection. Both tweens kill
 * any running tween on the same RectTransform first, block raycasts while moving, and set the
 * tweenedIn and isTweening flags when done. Global panels register their RectTransform in
 * Core.globalTweens for the length of a tween, and OnDestroy removes it.
 */
using UnityEngine;
using DG.Tweening;
using System;

public enum PanelDirection {
    UP,
    DOWN,
    LEFT,
    RIGHT
}

[RequireComponent( typeof( RectTransform ) )]
public class PanelController : MonoBehaviour {
    public int hideDistance = 250;
    public bool disableOnTweenIn = true;
    public PanelDirection hideDirection;
    /// <summary>
    /// Traced with LEFT, hideDistance 250 and start (0,0): by default TweenIn goes from (-250,0) to
    /// (0,0) and TweenOut goes to (-250,0); with startInside, TweenIn goes from (-250,0) to (250,0)
    /// and TweenOut goes back to (0,0).
    /// </summary>
    public bool startInside; // Means that the position of the panel are inside the screen area
    public bool isGlobal;
    public bool isTweening;
    public bool tweenedIn;
    public bool timeScaleDependent;

    private CanvasGroup canvasGroup;
    private Vector2 v2Dir;
    private Vector2 initialPosition;
    private RectTransform rectTransform;

    private void Awake() {
        v2Dir = GetDirectionFromPanelDirection(hideDirection);
        canvasGroup = GetComponent<CanvasGroup>();
        rectTransform = GetComponent<RectTransform>();
        // Captured once, so every tween target is relative to where the panel sat at Awake,
        // wherever it is now.
        initialPosition = rectTransform.anchoredPosition;
    }

    #region Tween In
    public void TweenIn(Action onComplete = null) {
        isTweening = true;
        // Passing false skips the killed tween's OnComplete, so its callback and flag updates
        // never run when a new tween interrupts it.
        DOTween.Kill( rectTransform, false );
        
        // Start preparing for tweening
        gameObject.SetActive( true );
        rectTransform.anchoredPosition = initialPosition + ( v2Dir * hideDistance );
        if ( canvasGroup != null ) {
            // Raycasts stay off for the whole slide and come back on only in OnComplete.
            canvasGroup.blocksRaycasts = false;
        }

        Vector2 offsetPosition = Vector2.zero;
        if ( startInside ) {
            offsetPosition = -v2Dir * hideDistance;
        }

        // Do the tweening
        rectTransform.DOAnchorPos( initialPosition + offsetPosition, 0.5f )
            .OnComplete( () => {
                if ( canvasGroup != null ) {
                    canvasGroup.blocksRaycasts = true;
                }
                if ( isGlobal ) {
                    Core.globalTweens.Remove( rectTransform );
                }
                // Here the caller's callback runs before tweenedIn and isTweening are updated,
                // unlike in TweenOut.
                if ( onComplete != null ) {
                    onComplete();
                }
                tweenedIn = true;
                isTweening = false;
            } ).SetEase( Ease.OutSine ).SetId( rectTransform ).SetUpdate( !timeScaleDependent );
        if ( isGlobal ) {
            Core.globalTweens.Add( rectTransform );
        }
    }
    #endregion
    #region Tween Out
    public void TweenOut(Action onComplete = null) {
        isTweening = true;
        if ( !gameObject.activeSelf ) {
            gameObject.SetActive( true );
        }
        DOTween.Kill( rectTransform, false );

        // Start preparing for tweening
        if ( canvasGroup != null ) {
            canvasGroup.blocksRaycasts = false;
        }

        Vector2 offsetPosition = Vector2.zero;
        if ( !startInside ) {
            offsetPosition = v2Dir * hideDistance;
        }

        // Do the tweening
        rectTransform.DOAnchorPos( initialPosition + offsetPosition, 0.5f )
            .OnComplete( () => {
                // This flag is only read when a slide out finishes, which then deactivates the
                // panel.
                if (disableOnTweenIn) {
                    gameObject.SetActive(false);
                }
                if ( canvasGroup != null ) {
                    canvasGroup.blocksRaycasts = true;
                }
                if ( isGlobal ) {
                    Core.globalTweens.Remove( rectTransform );
                }
                tweenedIn = false;
                isTweening = false;
                if ( onComplete != null ) {
                    onComplete();
                }
            } ).SetEase( Ease.InSine ).SetId( rectTransform ).SetUpdate( !timeScaleDependent );
        if ( isGlobal ) {
            Core.globalTweens.Add( rectTransform );
        }
    }
    #endregion

    private Vector2 GetDirectionFromPanelDirection(PanelDirection dir) {
        // The switch reads the hideDirection field; a value outside the four cases gives zero,
        // which makes every target equal initialPosition.
        switch ( hideDirection ) {
            case PanelDirection.UP:
                return Vector2.up;
            case PanelDirection.DOWN:
                return Vector2.down;
            case PanelDirection.LEFT:
                return Vector2.left;
            case PanelDirection.RIGHT:
                return Vector2.right;
            default:
                return Vector2.zero;
        }
    }

    #region Garbage Collection (Not Automatic)
    private void OnDestroy() {
        // Cleanup is skipped once Core reports it is quitting.
        if (Core.isQuitting) return;
        if ( Core.globalTweens.Contains( rectTransform ) ) {
            Core.globalTweens.Remove( rectTransform );
        }
        DOTween.Kill( rectTransform, false );
    }
    #endregion
}
