/*
 * Window holding the mail and friends tabs. At Start the two tab panels move under the overlay
 * canvas root, and they are destroyed along with the window. Switching tabs slides the chosen
 * panel to x 0 and the other to -260, swaps the active container and sets the title. InitWithData
 * picks the starting tab without animation. TweenHeart flies a heart to the lives icon while input
 * is blocked.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WInbox : WindowBase {

    [Space]
    public RectTransform friendsContainer;
    public RectTransform inboxContainer;

    [Space]
    public RectTransform mailPanel;
    public RectTransform friendsPanel;
    public TextMeshProUGUI titleTMP;

    string inviteLink;
    [Space]
    public InboxController inboxController;
    public FriendsController friendsController;
    public RectTransform heartParticle;

    private void Start() {
        // Passing false keeps the panels' local layout values under the new parent. Because they
        // leave this hierarchy, OnDestroy must destroy them explicitly.
        mailPanel.transform.SetParent(Singleton<Core>.Instance.overlayCanvas.transform.root.transform, false);
        friendsPanel.transform.SetParent(Singleton<Core>.Instance.overlayCanvas.transform.root.transform, false);
    }

    public override void InitWithData(object data) {
        // Only "mail" and "friend" are handled. Any other value, including non-string data that
        // becomes null, leaves the tabs as they are.
        switch (data as string) {
            case "mail":
                MailButtonClick(false);
                break;
            case "friend":
                FriendsButtonClick(false);
                break;
        }
    }

    /// <summary>
    /// anim is false when the window opens, so positions are set at once instead of tweened.
    /// </summary>
    private void MailButtonClick(bool anim = true) {
        if (anim) {
            mailPanel.DOAnchorPos(new Vector2(0, mailPanel.anchoredPosition.y), 0.5f);
            friendsPanel.DOAnchorPos(new Vector2(-260, friendsPanel.anchoredPosition.y), 0.5f);
        } else {
            mailPanel.anchoredPosition = new Vector2(0, mailPanel.anchoredPosition.y);
            friendsPanel.anchoredPosition = new Vector2(-260, friendsPanel.anchoredPosition.y);
        }
        
        inboxContainer.gameObject.SetActive(true);
        friendsContainer.gameObject.SetActive(false);
        titleTMP.text = Lean.Localization.LeanLocalization.GetTranslationText("mail");
    }
    private void FriendsButtonClick(bool anim = true) {
        if (anim) {
            mailPanel.DOAnchorPos(new Vector2(-260, mailPanel.anchoredPosition.y), 0.5f);
            friendsPanel.DOAnchorPos(new Vector2(0, friendsPanel.anchoredPosition.y), 0.5f);
        } else {
            mailPanel.anchoredPosition = new Vector2(-260, mailPanel.anchoredPosition.y);
            friendsPanel.anchoredPosition = new Vector2(0, friendsPanel.anchoredPosition.y);
        }

        inboxContainer.gameObject.SetActive(false);
        friendsContainer.gameObject.SetActive(true);
        titleTMP.text = Lean.Localization.LeanLocalization.GetTranslationText("friends");
    }

    public void OnButtonClick(string name) {
        Singleton<Core>.Instance.tooltipManager.HideTooltipImmediately();
        switch (name) {
            case "mail":
                MailButtonClick();
                Singleton<Core>.Instance.tooltipManager.HideTooltipImmediately();
                break;
            case "friends":
                FriendsButtonClick();
                break;
        }
    }

    public override void OnWindowClosed() {
        Singleton<Core>.Instance.tooltipManager.HideTooltipImmediately();
    }

    private void OnDestroy() {
        Destroy(mailPanel.gameObject);
        Destroy(friendsPanel.gameObject);
    }

    /// <summary>
    /// Input is blocked from the start until the sequence completes and the decor scene refreshes
    /// its view. The target is the lives icon's screen point from the main camera.
    /// </summary>
    public void TweenHeart(Vector3 from) {
        Singleton<Core>.Instance.blockInput = true;
        heartParticle.position = from;
        heartParticle.localScale = Vector3.one;
        heartParticle.gameObject.SetActive(true);

        var image = heartParticle.transform.Find("Heart Image").GetComponent<UnityEngine.UI.Image>();
        image.color = new Color(1, 1, 1, 1);

        // This requires an object tagged GameController that carries a DecorSceneController.
        DecorSceneController dsc = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
        Vector3 target = Singleton<Core>.Instance.cameraMain.WorldToScreenPoint(dsc.livesIcon.position);

        // The move runs from 0 to 0.7 s and the fade from 0.4 to 0.7 s, alongside the move. The
        // shrink runs from 0.7 to 1.2 s, so completion comes at 1.2 s.
        Sequence s = DOTween.Sequence();
        s.Append(heartParticle.DOMove(target, 0.7f));
        s.Insert(0.4f, image.DOFade(0, 0.3f));
        s.Append(heartParticle.DOScale(Vector3.zero, 0.5f));
        s.Play().OnComplete(() => {
            dsc.UpdateView();
            Singleton<Core>.Instance.blockInput = false;
        });
    }
}
