/*
 * Drives a UI Slider as a timer. Each frame while running, it adds elapsed time multiplied by
 * timeScale and a ratio, and raises TimerFullEvent or TimerEmptyEvent when the value reaches the
 * slider's maximum or minimum. A negative time scale counts down. The timer starts paused and also
 * holds still while the loading controller animates.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Elvevan.UI
{
    [RequireComponent(typeof(Slider))]
    public class GameTimerController : MonoBehaviour
    {
        public UnityEvent TimerFullEvent;
        public UnityEvent TimerEmptyEvent;

        public Slider slider;
        public float timeScale = 1;
        public bool isPaused = true;
        /// <summary>
        /// An extra multiplier on top of timeScale, set through setRatio.
        /// </summary>
        private float ratio = 1f;

        private void Update()
        {
            if (!isPaused && timeScale != 0 && !Core.Instance.loadingController.IsAnimating)
            {
                // Example: timeScale -1 and ratio 0.5 take 0.5 off per second, so a slider from 0
                // to 10 that starts full empties in 20 seconds.
                AddTime(Time.deltaTime * timeScale * ratio);
            }
        }

        public void AddTime(float deltaTime)
        {

            // The Slider clamps its value to min and max. Once a limit is reached, further
            // additions change nothing, so the event is not fired again every frame.
            float orig = slider.value;
            slider.value += deltaTime;
            if (orig != slider.value)
            {
                CheckForEvent();
            }
        }

        void CheckForEvent()
        {
            // Full is tested first, so when min equals max only TimerFullEvent fires.
            if (IsTimerFull())
            {
                if (TimerFullEvent != null)
                {
                    TimerFullEvent.Invoke();
                }
            }
            else if (IsTimerEmpty())
            {
                if (TimerEmptyEvent != null)
                {
                    TimerEmptyEvent.Invoke();
                }
            }
        }

        public bool IsTimerFull()
        {
            return slider.value == slider.maxValue;
        }

        public bool IsTimerEmpty()
        {
            return slider.value == slider.minValue;
        }

        public void StartTimer()
        {
            isPaused = false;
        }

        public void StopTimer()
        {
            isPaused = true;
        }

        public void SetTimeScale(float timeScale)
        {
            this.timeScale = timeScale;
        }

        public float getValue()
        {
            return slider.value;
        }

        public float getNormalizedValue()
        {
            return slider.normalizedValue;
        }

        public void setValue(float value)
        {
            slider.value = value;
            // Unlike AddTime, this checks events even when the value does not change.
            CheckForEvent();
        }

        public float getMinValue()
        {
            return slider.minValue;
        }

        public void setMinValue(float value)
        {
            slider.minValue = value;
        }

        public float getMaxValue()
        {
            return slider.maxValue;
        }

        public void setMaxValue(float value)
        {
            slider.maxValue = value;
        }

        public void setRatio(float value)
        {
            ratio = value;
        }
    }
}
