// Stands in for FancyScrollView's ScrollPositionController: holds the scroll position, eases it to an
// index on ScrollTo and reports every new position to the view.
using System;
using UnityEngine;

namespace FancyScrollView
{
    public class ScrollPositionController : MonoBehaviour
    {
        public float scrollSensitivity = 1f;

        Action<float> onUpdatePosition;
        int dataCount;
        float position, from, to, duration, elapsed;
        bool scrolling;

        public void OnUpdatePosition(Action<float> callback) => onUpdatePosition = callback;

        public void SetDataCount(int count) => dataCount = count;

        public void ScrollTo(int index, float duration)
        {
            from = position;
            to = Mathf.Clamp(index, 0, Mathf.Max(0, dataCount - 1));
            this.duration = duration;
            elapsed = 0;
            scrolling = true;
        }

        void Update()
        {
            if (!scrolling) return;
            elapsed += Time.unscaledDeltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            position = Mathf.Lerp(from, to, 1f - (1f - t) * (1f - t) * (1f - t));
            scrolling = t < 1f;
            onUpdatePosition?.Invoke(position);
        }
    }
}
