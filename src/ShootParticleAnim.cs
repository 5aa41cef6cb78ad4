using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A particle that flies from a source to a target, then runs the callback and removes itself.
/// </summary>
public class ShootParticleAnim : MonoBehaviour
{
    public float duration = 0.8f;

    Vector3 target;

    public void SetSourceAndTarget(Vector3 source, Vector3 target)
    {
        transform.position = source;
        this.target = target;
    }

    public void Play(Action onComplete)
    {
        transform.DOMove(target, duration).SetEase(Ease.InQuad).OnComplete(() =>
        {
            onComplete?.Invoke();
            Destroy(gameObject);
        });
    }
}
