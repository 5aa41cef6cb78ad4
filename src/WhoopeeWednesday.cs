using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The Whoopee Wednesday cookie jar; lines are the cookie levels of the steps. While shown it is
/// the manager's active prefab.
/// </summary>
public class WhoopeeWednesday : MonoBehaviour
{
    public List<GameObject> lines = new List<GameObject>();

    void OnEnable()
    {
        Core.Instance.whoopeeWednesdayManager.activePrefab = this;
    }

    void OnDisable()
    {
        if (!Core.isQuitting && Core.Instance.whoopeeWednesdayManager.activePrefab == this)
            Core.Instance.whoopeeWednesdayManager.activePrefab = null;
    }

    /// <summary>
    /// Shows the jar at the local position (x, y), rising into place when animated.
    /// </summary>
    public void ShowJar(float x, float y, bool useAnim)
    {
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(x, useAnim ? y - 10f : y, 0f);
        if (useAnim) transform.DOLocalMoveY(y, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Shrinks and removes the quest panel this jar belongs to, then runs onClosed.
    /// </summary>
    public void CloseThis(Action onClosed = null)
    {
        Transform instance = transform;
        while (!instance.name.EndsWith("(Clone)") && instance.parent != null) instance = instance.parent;
        instance.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            Destroy(instance.gameObject);
            onClosed?.Invoke();
        });
    }
}
