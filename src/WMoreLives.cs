/*
 * Lives window: spins a light and shows either the life count or the infinite-life timer, along
 * with the refill and request actions. While the window is enabled it listens to LifeManager
 * events to redraw itself and to save lives and their change time.
 */
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FirebaseBackend;
using System;

public class WMoreLives : MonoBehaviour
{
    /// <summary>
    /// Refill price in gems; it appears on the button label and is charged in OnButtonClick.
    /// </summary>
    public static readonly int REFILL_COST = 60;

    public Image light;
    public Image lifeIcon;

    public TextMeshProUGUI livesText;
    public TextMeshProUGUI unlimitedText;
    public TextMeshProUGUI descText;

    public Button refillButton;
    public Button receiveButton;

    void Start()
    {
        // Linear spin of one full turn every 5 s, looping forever.
        light.transform.DORotate(new Vector3(0, 0, 360), 5.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

        UpdateView();

        // The receive button appears only on Google Play when Firebase is initialised and the
        // player is logged in.
        if (Settings.targetPlatform == TargetPlatform.GooglePlay && FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn)
        {
            this.receiveButton.gameObject.SetActive(true);
        }
        else
        {
            this.receiveButton.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        LifeManager.Instance.LivesAdded += OnLivesChanged;
        LifeManager.Instance.LivesReduced += OnLivesChanged;
        LifeManager.Instance.TimeUpdated += OnTimeUpdated;
    }

    void OnDisable()
    {
        // Skipped during app quit, so LifeManager.Instance is not touched while shutting down.
        if (Core.isQuitting)
            return;

        LifeManager.Instance.LivesAdded -= OnLivesChanged;
        LifeManager.Instance.LivesReduced -= OnLivesChanged;
        LifeManager.Instance.TimeUpdated -= OnTimeUpdated;
    }

    void UpdateView()
    {
        livesText.gameObject.SetActive(!LifeManager.Instance.IsInfiniteLife);
        unlimitedText.gameObject.SetActive(LifeManager.Instance.IsInfiniteLife);
        // Refill is offered only for finite lives below the maximum.
        refillButton.gameObject.SetActive(!LifeManager.Instance.IsInfiniteLife && LifeManager.Instance.CurrentLives < LifeManager.Instance.MaxLives);

        if (LifeManager.Instance.IsInfiniteLife)
        {
            lifeIcon.sprite = Core.Instance.windowAtlas["infinite_life"];
            unlimitedText.text = LeanLocalization.GetTranslationText("unlimited_lives_end") + " " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(LifeManager.Instance.GetInfiniteLiveTimeLeft());
            descText.text = LeanLocalization.GetTranslationText("full_live_notif");
        }
        else
        {
            lifeIcon.sprite = Core.Instance.windowAtlas["heart"];
            if (LifeManager.Instance.CurrentLives == LifeManager.Instance.MaxLives)
            {
                descText.text = LeanLocalization.GetTranslationText("full_live_notif");
            }
            else
            {
                descText.text = LeanLocalization.GetTranslationText("next_life_in") + " " + Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(LifeManager.Instance.GetNextLiveTimeLeft());
            }
            livesText.text = "" + LifeManager.Instance.CurrentLives;
        }

        refillButton.GetComponentInChildren<TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("refill") + " " + Utilities.GetIcon("gem") + REFILL_COST;

        // Green means the gems are enough and red means they are not; the button still works, and
        // TrySubtract decides.
        if (Core.Instance.gemsManager.HasAmount(REFILL_COST))
        {
            refillButton.image.sprite = Core.Instance.windowAtlas["green_button"];
        }
        else
        {
            refillButton.image.sprite = Core.Instance.windowAtlas["red_button"];
        }
    }

    void OnTimeUpdated(TimeSpan neededTimeToRecoveredNextLife)
    {
        UpdateView();
    }

    /// <summary>
    /// Redraws the count, pushes the change time and lives to the backend only when the time
    /// differs from the saved one, then always saves locally; the comparison has to run before the
    /// saved time is overwritten.
    /// </summary>
    void OnLivesChanged(int currentLives, int addedAmount)
    {
        livesText.text = currentLives + "";
        if (SaveManager.playerData.privateData.lastTimeLivesChanged != LifeManager.Instance.LastTimeLifeChanged)
        {
            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
            {
                { "private/af", LifeManager.Instance.LastTimeLifeChanged.ToUnixTimeStamp() },
                { "private/ag", LifeManager.Instance.CurrentLives }
            }, null);
        }

        SaveManager.playerData.privateData.lives = LifeManager.Instance.CurrentLives;
        SaveManager.playerData.privateData.lastTimeLivesChanged = LifeManager.Instance.LastTimeLifeChanged;
        SaveManager.SaveGame();
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "request":
                {
                    Core.Instance.windowManager.ShowWindow("Decor/WAskLives");
                }
                break;

            case "refill":
                {
                    // On success adds MaxLives and closes the window; on failure the window stays
                    // open.
                    bool ok = Core.Instance.gemsManager.TrySubtract(REFILL_COST, true);

                    if (ok)
                    {
                        LifeManager.Instance.AddLives(LifeManager.Instance.MaxLives);
                        Core.Instance.windowManager.CloseActiveWindow();
                    }
                }
                break;
        }
    }

}
