/*
 * Sweeps a shimmer endlessly across its parent rect, from fully off the left edge to fully off the
 * right.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingPlaceholder : MonoBehaviour
{
	public RectTransform shimmer;

	void Start ()
	{
		RectTransform parentTrans = GetComponent<RectTransform>();
		shimmer.localPosition = new Vector2( -parentTrans.rect.width / 2 - shimmer.rect.width / 2, 0f);
		shimmer.DOLocalMoveX(parentTrans.rect.width/2 + shimmer.rect.width/2, 1f).SetLoops(-1);
	}
}
