using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A star that flies from the source to the target, then runs the callback and removes itself.
/// </summary>
public class EarnStarAnim : MonoBehaviour
{
    public float duration = 1f;

    public bool IsPlaying { get; private set; }

    public void Play(Transform source, Transform target, Action onComplete)
    {
        IsPlaying = true;
        transform.position = source.position;
        transform.DOMove(target.position, duration).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            IsPlaying = false;
            SoundManager.PlaySFX("collect_star");
            onComplete?.Invoke();
            Destroy(gameObject);
        });
    }
}
