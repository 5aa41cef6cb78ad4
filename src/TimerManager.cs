/*
 * Drives a countdown bar. Init sets the total and the times-up callback. Update subtracts scaled
 * frame time and redraws the fill and its two edge effects. The callback fires once per run,
 * latched by calledTimesUp, until ResetTimer starts a new run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TimerManager : MonoBehaviour
{
    public Sprite redEffect, yellowEffect, greenEffect;
    public Image timerFill;
    public Image timerEffect1, timerEffect2;
    public bool yellowRed, paused, disabled;
    public float timeLeft, actualTimeLeft, totalTime;
    public UnityAction timesUpAction;
    public bool timesUp;
    public bool calledTimesUp;
    public float timeScale;
    public float timerWidth;
    public float timeElapsed;

    bool initialized;

    public void Init(float totalTime, UnityAction timesUpAction, float timeScale = 1f)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Total Time: " + totalTime);
        }
        // Runs before the new totals are assigned, so it draws the previous values, or returns at
        // once while totalTime is at most 0.01.
        UpdateTimerEffect();
        this.totalTime = timeLeft = actualTimeLeft = totalTime;
        this.timesUpAction = timesUpAction;
        this.timeScale = timeScale;
        // The fill's preferred width is captured once here; the effect positions in
        // UpdateTimerEffect scale against it.
        timerWidth = timerFill.preferredWidth;
        initialized = true;
    }

    void Update()
    {
        if (!initialized) return;

        // Counts every frame after Init, paused or not, and ignores timeScale.
        timeElapsed += Time.deltaTime;
        if (paused || disabled || calledTimesUp) return;

        // actualTimeLeft may go below zero; timeLeft is the clamped copy used for display. E.g.
        // timeScale 2 removes twice the frame time.
        actualTimeLeft -= Time.deltaTime * timeScale;
        timeLeft = Mathf.Max(actualTimeLeft, 0f);
        UpdateTimerEffect();
        if (timeLeft <= 0f)
        {
            timesUp = true;
            calledTimesUp = true;
            if (timesUpAction != null) timesUpAction.Invoke();
        }
    }

    public void ResetTimer(float percent = 1)
    {
        // E.g. percent 0.5 with totalTime 60 restores 30 seconds.
        actualTimeLeft = timeLeft = percent * totalTime;
        timerEffect1.sprite = greenEffect;
        timerEffect2.sprite = yellowEffect;
        timerEffect2.color = new Color(1, 1, 1, 0);
        timesUp = false;
        calledTimesUp = false;
    }

    public void UpdateTimerEffect()
    {
        if (totalTime <= 0.01f) return;
        float percentage = timeLeft / totalTime;
        timerFill.fillAmount = percentage;
        float xAnchor = timerWidth / 2;
        // Keeps the effect on the fill edge: with timerWidth 400 and 25% left, x = -200 + 100 =
        // -100.
        timerEffect1.transform.localPosition = new Vector3(-xAnchor + percentage * timerWidth, -3);
        if (percentage > 0.99f)
        {
            timerEffect2.color = timerEffect1.color = new Color(1, 1, 1, 0);
        }
        else if (percentage > 0.28f && percentage <= 0.99f)
        {
            yellowRed = false;
            timerEffect1.sprite = greenEffect;
            timerEffect1.color = Color.white;
            timerEffect2.color = new Color(1, 1, 1, 0);
        }
        else if (percentage > 0.055f && percentage <= 0.28f)
        {
            timerEffect2.transform.localPosition = new Vector3(-xAnchor + percentage * timerWidth, -3);
            // Fades the green effect as time drains, e.g. 28% gives alpha 0.36 and 20% gives 0.2.
            timerEffect1.color = new Color(1, 1, 1, (percentage - 0.1f) * 2);
            timerEffect2.color = Color.white;
        }
        else if (percentage < 0.005f)
        {
            timerEffect2.color = timerEffect1.color = new Color(1, 1, 1, 0);
        }
        else
        {
            timerEffect2.transform.localPosition = new Vector3(-xAnchor + percentage * timerWidth, -3);
            // The red swap and reordering happen once per entry into this band; the green band
            // clears yellowRed so the swap can happen again.
            if (!yellowRed)
            {
                yellowRed = true;
                timerEffect1.sprite = redEffect;
                timerEffect1.color = Color.white;
                timerEffect2.transform.SetAsFirstSibling();
            }
            // Here percentage lies between 0.005 and 0.055, so this alpha stays at most 0.055.
            timerEffect2.color = new Color(1, 1, 1, percentage);
        }
    }
}
