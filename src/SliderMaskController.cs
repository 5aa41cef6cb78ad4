/*
 * Moves the masker horizontally to local x 1108, either tweened over half a second or at once;
 * Open has no body.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum HideDirection {
    LEFT, RIGHT, UP, DOWN
}

public class SliderMaskController : MonoBehaviour {
    public HideDirection hideDirection;
    public Image closer;
    public RectTransform masker;
    public float maxContentSize;

    public void Open( bool withAnim = true ) {
    }

    public void Close( bool withAnim = true ) {
        if ( withAnim ) {
            masker.DOLocalMoveX( 1108, 0.5f );
        }
        else {
            masker.localPosition = new Vector3( 1108, 0, 0 );
        }
    }
}
