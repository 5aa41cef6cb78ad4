/*
 * Drives a full-screen overlay panel whose rows animate between a wide 1500-unit size and a normal
 * 485x240 size. The single instance is created from a Resources prefab on first access. Each tween
 * method runs a one-time layout setup, raises the panel above the rest of the overlay canvas, then
 * starts a coroutine that animates the rows one after another. When that coroutine ends it sets
 * tweenedOut and calls the callback.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class EventPanel : MonoBehaviour {

    private bool initialized;
    private Vector2 normalItemSize = new Vector2(485, 240);
    public List<RectTransform> buttonList;
    /// <summary>
    /// Starts true because Init leaves the rows wide. Only the end of the tween-in coroutine sets
    /// it false.
    /// </summary>
    public bool tweenedOut = true;
    public RectTransform layout;

    private static EventPanel _instance;
    public static EventPanel Instance {
        get {
            if (_instance == null) {
                _instance = Instantiate(Resources.Load<GameObject>("Windows/AllScene/EventPanel"), Core.Instance.overlayCanvas).GetComponent<EventPanel>();
                
            }
            return _instance;
        }
    }

    public void Initialize() {
        if (initialized) {
            return;
        }

        initialized = true;
        Init();

    }

    private void Init() {

        RectTransform rect = GetComponent<RectTransform>();
        // Zero offsets with anchors from 0 to 1 stretch the panel over its whole parent.
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;



        for(int i = 0; i < buttonList.Count; i ++) {
            RectTransform item = buttonList[i];
            item.sizeDelta = new Vector2(1500, normalItemSize.y);

            RectTransform rectButton = item.Find("Container/Button").GetComponent<RectTransform>();
            // Anchors the button to the row's right edge, so it keeps its place relative to that
            // edge as the row resizes.
            rectButton.anchorMax = rectButton.anchorMin = rectButton.pivot = new Vector2(1f, 0.5f);
            rectButton.sizeDelta = new Vector2(245, 245);
            rectButton.anchoredPosition = new Vector2(-345f, 0f);
            
        }

    }

    public void TweenInItem(System.Action onComplete = null) {

        if (!initialized) {
            Initialize();
        }
        transform.SetParent(Core.Instance.overlayCanvas);
        // Being the last sibling makes the panel draw above the other children of the overlay
        // canvas.
        transform.SetAsLastSibling();

        for (int i = 0; i < buttonList.Count; i++) {
            EventPanelButton button = (EventPanelButton)buttonList[i].GetComponent(typeof(EventPanelButton));

            if (button != null) {
                button.UpdateView();
            }
            
        }

        StartCoroutine(AnimateTweenInItem(onComplete));
    }

    IEnumerator AnimateTweenInItem(System.Action onComplete = null) {

        WaitForSeconds delay = new WaitForSeconds(0.2f);

        // With three rows, the tweens start at 0, 0.2 and 0.4 s. The last one ends at 0.8 s, and
        // the callback runs at about 1.1 s.
        for(int i = 0; i < buttonList.Count; i ++) {
            RectTransform item = buttonList[i];
            item.DOSizeDelta(normalItemSize, 0.4f).SetEase(Ease.OutBack);

            yield return delay;
        }

        yield return new WaitForSeconds(0.5f);
        tweenedOut = false;
        if (onComplete != null) {
            onComplete();
        }

    }

    public void TweenOutItem(System.Action onComplete = null) {

        if (!initialized) {
            Initialize();
        }

        transform.SetParent(Core.Instance.overlayCanvas);
        transform.SetAsLastSibling();

        StartCoroutine(AnimateTweenOutItem(onComplete));


    }

    IEnumerator AnimateTweenOutItem(System.Action onComplete = null) {
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        Vector2 outPos = new Vector2(1500, normalItemSize.y);

        for (int i = 0; i < buttonList.Count; i++) {
            RectTransform item = buttonList[i];
            item.DOSizeDelta(outPos, 0.2f).SetEase(Ease.InBack);

            yield return delay;

        }

        // Each row tween here lasts 0.2 s, so this pause lets the last one finish before
        // tweenedOut is set.
        yield return new WaitForSeconds(0.3f);
        tweenedOut = true;
        if (onComplete != null) {
            onComplete();
        }
    }


}
