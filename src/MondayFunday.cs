using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Monday Funday progress bar: one booster container per step, an arrow over the current step
/// and a wheel that turns with it. While shown it is the manager's active prefab.
/// </summary>
public class MondayFunday : MonoBehaviour
{
    const float DURATION = 0.5f;

    public GameObject BottomContainer;
    public List<GameObject> boostersContainers = new List<GameObject>();
    public ScrollRect scrollRect;
    public RectTransform arrow;
    public RectTransform wheel;

    void OnEnable()
    {
        Core.Instance.mondayFundayManager.activePrefab = this;
    }

    void OnDisable()
    {
        if (!Core.isQuitting && Core.Instance.mondayFundayManager.activePrefab == this)
            Core.Instance.mondayFundayManager.activePrefab = null;
    }

    public void ShowBar(bool useAnim)
    {
        gameObject.SetActive(true);
        ScrollToPosition(Core.Instance.mondayFundayManager.CurrentStep, useAnim);
        SetArrowAndWheelPos(0, useAnim);
    }

    public void ScrollToPosition(int step, bool useAnim)
    {
        float target = boostersContainers.Count > 1 ? Mathf.Clamp01(step / (boostersContainers.Count - 1f)) : 0f;
        DOTween.To(() => (double)scrollRect.horizontalNormalizedPosition, x => scrollRect.horizontalNormalizedPosition = (float)x, target, useAnim ? DURATION : 0f);
    }

    /// <summary>
    /// Moves the arrow to the container direction steps away from the current one (1 up, -1 down).
    /// </summary>
    public void SetArrowAndWheelPos(int direction, bool useAnim, Action onComplete = null)
    {
        int step = Mathf.Clamp(Core.Instance.mondayFundayManager.CurrentStep + direction, 0, boostersContainers.Count - 1);
        float duration = useAnim ? DURATION : 0f;
        wheel.DORotate(new Vector3(0f, 0f, -360f * step / boostersContainers.Count), duration, RotateMode.FastBeyond360);
        arrow.DOMove(new Vector3(boostersContainers[step].transform.position.x, arrow.position.y, arrow.position.z), duration).OnComplete(() => onComplete?.Invoke());
    }

    /// <summary>
    /// Shrinks and removes the quest panel this bar belongs to, then runs onClosed.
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
