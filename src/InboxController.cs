/*
 * Keeps the inbox list in step with the mail manager. On enable, at Start and on every
 * MailListChanged event, it rebuilds one view status per mail manager entry and resets the scroll
 * view to that count. At zero it shows an empty-inbox message instead. InboxItem rows read
 * inboxItemStatus by index, so the statuses must be rebuilt before the cells are refilled.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0108

/// <summary>
/// Per-row view state kept outside the recycled rows, so it survives a row being reused. isRead
/// selects the expanded height in InboxItem.
/// </summary>
public class InboxItemStatus {
    public bool isRead = false;
    public bool isSendingOrAskingLives = false;
}

public class InboxController : MonoBehaviour {

    public LoopVerticalScrollRect scrollView;
    public RectTransform container;
    public GameObject loadingSpinner;
    public TextMeshProUGUI description;
    
    public List<InboxItemStatus> inboxItemStatus = new List<InboxItemStatus>();

    private void Awake() {
    }

    void Start() {
        loadingSpinner.SetActive(false);
        UpdateView();
    }

    void OnEnable() {
        Core.Instance.mailManager.MailListChanged += UpdateView;
        UpdateView();
    }

    void OnDisable() {
        if (Core.isQuitting) return;
        Core.Instance.mailManager.MailListChanged -= UpdateView;
    }

    public void UpdateView() {
        // Statuses are recreated from scratch, so every row comes back collapsed after any mail
        // change.
        inboxItemStatus.Clear();
        for (int i = 0; i < Core.Instance.mailManager.Count; i++) {
            inboxItemStatus.Add(new InboxItemStatus());
        }

        scrollView.content.gameObject.SetActive(true);
        if (Core.Instance.mailManager.Count > 0) {
            scrollView.totalCount = Core.Instance.mailManager.Count;
            scrollView.RefillCells();
            description.gameObject.SetActive(false);
        } else {
            scrollView.totalCount = 0;
            scrollView.RefillCells();
            description.text = Lean.Localization.LeanLocalization.GetTranslationText("inbox_is_empty") + " :(";
            description.gameObject.SetActive(true);
        }
    }
}
