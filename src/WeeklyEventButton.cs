/*
 * Shows or hides the weekly event entry button and keeps its cooldown label current from the
 * WeeklyEvent singleton. Awake hides the button, runs one UpdateView, then starts an endless
 * one-second DOTween loop that calls UpdateView again; OnDestroy kills that loop by its id.
 * UpdateView sets Status, which OnClick reads to choose between an info message and opening the
 * event window.
 */
using DG.Tweening;
using UnityEngine;

public class WeeklyEventButton : MonoBehaviour
{
    public enum ButtonStatus
    {
        Ready,
        NotAvailable,
        NotReady
    }

    public WeeklyEventButton.ButtonStatus Status { get; set; }
    public TMPro.TextMeshProUGUI cooldownText;
    private DecorSceneController decorSceneController;

    private void Awake()
    {
        // Starts hidden; only UpdateView can show it, and UpdateView leaves it hidden until the
        // event data is initialized and its progress synced.
        gameObject.SetActive(false);
        UpdateView();
        UpdateTime();
    }

    private void Start()
    {
        decorSceneController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
    }

    private void UpdateTime()
    {
        // The loop is not tied to this object's active state, so it keeps polling while the button
        // is hidden and can show it again; SetUpdate(true) keeps it running when the time scale is
        // zero.
        DOVirtual.DelayedCall(1f, UpdateView).SetLoops(-1).SetId("weeklyEvent").SetUpdate(true);
    }

    private void UpdateView()
    {
        if(!WeeklyEvent.Instance.Initialized || !WeeklyEvent.Instance.ProgressSynced)
        {
            return;
        }

        if(WeeklyEvent.Instance.IsAnyEventAvailable() && !WeeklyEvent.Instance.currentActiveEvent.HasExpired())
        {
            Status = ButtonStatus.Ready;
            gameObject.SetActive(WeeklyEvent.Instance.HasUnlocked());

            if(WeeklyEvent.Instance.currentActiveEvent.IsReady())
            {
                double timeLeft = WeeklyEvent.Instance.currentActiveEvent.GetEventTimeLeft();
                cooldownText.text = Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(timeLeft);
            }
            else if(WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.Countdown && WeeklyEvent.Instance.currentActiveEvent.leveling.IsReady())
            {
                cooldownText.text = Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(WeeklyEvent.Instance.currentActiveEvent.GetCountdownTimeLeft());
            }
            else
            {
                // Overrides the earlier SetActive, so the button stays visible here unless the
                // event status is NotReady.
                Status = ButtonStatus.NotReady;
                gameObject.SetActive(WeeklyEvent.Instance.currentActiveEvent.Status != EventStatus.NotReady);
            }
        }
        else
        {
            Status = ButtonStatus.NotAvailable;
            gameObject.SetActive(false);
            return;
        }
    }

    public void OnClick()
    {
        if(!WeeklyEvent.Instance.Initialized)
        {
            return;
        }

        if(Status == ButtonStatus.NotReady)
        {
            Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("fetching_weekend_overhaul"), null, null, null, null, null, null, false, true);
        }
        else
        {
            decorSceneController.TweenOutAllUI();
            Core.Instance.windowManager.ShowWindow("AllScene/WWeeklyEvent", null, true, null);
        }
    }

    private void OnDestroy()
    {
        DOTween.Kill("weeklyEvent");
    }
}
