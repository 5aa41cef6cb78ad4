/*
 * Fills one recycled inbox row from the list of mails at its index and handles the row's action
 * button. A list of two or more mails gets a multi-item prefab. A single mail gets a single-item
 * prefab with message text, and gifts also get a row of gift icons and an accept button. The
 * action button expands or collapses messages and gifts, sends lives back for life requests, and
 * collects received lives. Each action writes changes under the player's social data through
 * FirebaseManager and asks InboxController to rebuild the list. Row height follows the shared
 * InboxItemStatus for the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using FirebaseBackend;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

public class InboxItem : LoopScrollItem
{


    public RectTransform contentContainer;
    public Image icon;
    public Button actionButton;
    public TMPro.TextMeshProUGUI buttonText;

    public RectTransform messageBG;
    public GameObject dropDownIcon;

    public GameObject giftItemContainer;
    public GameObject giftItemTemplate;

    public TMPro.TextMeshProUGUI bodyText;
    public Button acceptGiftButton;

    private List<Mail> mailData;


    private InboxController controller;

    private  int currentIndex;
    private  MailType mailType;

    /// <summary>
    /// Owned by InboxController and looked up by index on each bind, so the expanded state belongs
    /// to the index, not to this row object.
    /// </summary>
    private  InboxItemStatus status;
    /// <summary>
    /// The running expand or collapse animation. It is stopped before a new one starts or the row
    /// is rebound, so two animations never resize the row at once.
    /// </summary>
    private  Coroutine messageRoutine;
    public override void ScrollCellIndex(int idx)
    {
        // The controller is looked up once and cached, so the row must sit under an
        // InboxController.
        if (controller == null)
        {
            controller = GetComponentInParent<InboxController>();
        }

        status = controller.inboxItemStatus[idx];

        if (messageRoutine != null)
        {
            StopCoroutine(messageRoutine);
            messageRoutine = null;
        }

        mailData = Core.Instance.mailManager.GetMails(idx);
        currentIndex = idx;
        // Each old child is detached before Destroy because Destroy only takes effect at the end
        // of the frame. Without detaching, childCount would never drop and this loop would not
        // end.
        while (contentContainer.transform.childCount > 0)
        {
            Transform child = contentContainer.transform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }



        // Two or more mails use the multi item, and the type comes from the first mail. Only
        // SEND_LIVES and ASK_LIVES set an icon and button label in this branch.
        if (mailData.Count > 1)
        {
            InboxMultipleItem item = Instantiate(Resources.Load<InboxMultipleItem>("Windows/Decor/WInbox/InboxMultipleItem"));
            item.transform.SetParent(contentContainer);
            RectTransform rtItem = item.GetComponent<RectTransform>();
            // Offsets of zero and one stretch the item over the container. Scale is reset because
            // SetParent without a second argument keeps world scale.
            rtItem.offsetMax = Vector2.one;
            rtItem.offsetMin = Vector2.zero;
            rtItem.localScale = Vector3.one;
            mailType = mailData[0].type;
            item.UpdateView(mailData);

            giftItemContainer.SetActive(false);
            dropDownIcon.SetActive(false);
            acceptGiftButton.gameObject.SetActive(false);

            if (mailType == MailType.SEND_LIVES)
            {
                icon.sprite = global::Core.Instance.windowAtlas["receive_lives_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("receive");

            }
            else if (mailType == MailType.ASK_LIVES)
            {
                icon.sprite = global::Core.Instance.windowAtlas["send_lives_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("send");
            }


        }

        else
        {
            InboxSingleItem item = Instantiate(Resources.Load<InboxSingleItem>("Windows/Decor/WInbox/InboxSingleItem"));
            item.transform.SetParent(contentContainer);
            RectTransform rtItem = item.GetComponent<RectTransform>();
            rtItem.offsetMax = Vector2.one;
            rtItem.offsetMin = Vector2.zero;
            rtItem.localScale = Vector3.one;
            Mail _mail = mailData[0];
            mailType = _mail.type;
            // Body text is cleared first so a reused row does not keep the previous mail's
            // message.
            bodyText.text = string.Empty;
            item.UpdateView(_mail);

            giftItemContainer.SetActive(false);
            dropDownIcon.SetActive(false);
            acceptGiftButton.gameObject.SetActive(false);

         
          
       

            if (mailType == MailType.GIFT)
            {
                icon.sprite = global::Core.Instance.windowAtlas["accept_gift_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("read");
                // "[player]" in the message is replaced with the saved player name.
                if (!string.IsNullOrEmpty(_mail.message))
                {
                    bodyText.text = _mail.message.Replace("[player]", SaveManager.playerData.publicData.playerName);
                }

                dropDownIcon.SetActive(true);

                // Gift entries reuse existing children of the container by position, create more
                // from the template as needed, then trim extras from the end. For example, going
                // from 4 shown gifts to 2 reuses children 0 and 1 and destroys children 3 and then
                // 2.
                List<RegularData> regularData = _mail.items.ParseRegular(ParseRegularFormat.NormalWithAmount);

                for (int i = 0; i < regularData.Count; i++)
                {
                    Transform gift;
                    if (giftItemContainer.transform.childCount > i)
                    {
                        gift = giftItemContainer.transform.GetChild(i);
                    }
                    else
                    {
                        gift = Instantiate(giftItemTemplate, giftItemContainer.transform).transform;
                    }

                    gift.Find("Gift Icon").GetComponent<Image>().sprite = global::Core.Instance.iconsAtlas[regularData[i].texture];
                    gift.Find("Gift Text").GetComponent<TMPro.TextMeshProUGUI>().text = regularData[i].amountString;
                }

                while (giftItemContainer.transform.childCount > regularData.Count)
                {
                    Transform gift = giftItemContainer.transform.GetChild(giftItemContainer.transform.childCount - 1);
                    gift.SetParent(null);
                    Destroy(gift.gameObject);
                }

                giftItemContainer.SetActive(true);
                acceptGiftButton.gameObject.SetActive(true);

                acceptGiftButton.onClick.RemoveAllListeners();
                // Accepting grants the parsed items, removes the mail locally and rebuilds the
                // list. It then writes null to the mail's path in one backend update.
                acceptGiftButton.onClick.AddListener(() =>
                {
                    _mail.items.ParseRegular(ParseRegularFormat.NormalWithAmount).AddRegular();
                    Core.Instance.mailManager.RemoveMail(_mail);
                    controller.UpdateView();

                    Dictionary<string, object> socialObject = new Dictionary<string, object>();

             
                    // "c" selects the admin mail branch and "g" every other location. Read flags
                    // use the same path.
                    string valueToAppend = _mail.mailLocation == MailLocation.ADMIN ? "c" : "g";
                    socialObject.Add("social/" + valueToAppend + "/" + _mail.id, null);
                    FirebaseManager.Instance.UpdatePlayerData(socialObject);
                   
                });
            }
            else if (mailType == MailType.SEND_LIVES)
            {
                icon.sprite = global::Core.Instance.windowAtlas["receive_lives_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("receive");

            }
            else if (mailType == MailType.ASK_LIVES)
            {
                icon.sprite = global::Core.Instance.windowAtlas["send_lives_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("send");
            }
            else
            {
                icon.sprite = global::Core.Instance.windowAtlas["message_icon"];
                buttonText.text = LeanLocalization.GetTranslationText("read");
                if (!string.IsNullOrEmpty(_mail.message))
                {
                    bodyText.text = _mail.message.Replace("[player]", SaveManager.playerData.publicData.playerName);
                }
                dropDownIcon.SetActive(true);


            }


        }

        // 805 is the expanded height and 235 the collapsed height. On bind the height is set
        // directly, with no animation.
        RectTransform cellTransform = GetComponent<RectTransform>();

        if (status.isRead)

            cellTransform.sizeDelta = new Vector2(cellTransform.sizeDelta.x, 805f);

        else

            cellTransform.sizeDelta = new Vector2(cellTransform.sizeDelta.x, 235f);

        // index is copied for the listener, but mailType is read from the field when the click
        // happens, so it follows the latest bind.
        int index = idx;

        actionButton.onClick.RemoveAllListeners();
        actionButton.onClick.AddListener(() =>
        {
            OnItemClicked(mailType, index);
        });

    }

    /// <summary>
    /// Any tooltip is hidden first, whatever the mail type.
    /// </summary>
    private void OnItemClicked(MailType type, int index)
    {
        Core.Instance.tooltipManager.HideTooltipImmediately();
        switch (type)
        {
            case MailType.MESSAGE:

                // The first click on an unread message sets its read flag locally and writes true
                // to its "/i" path, under "c" for admin mail or "g" otherwise. It then saves the
                // game and refreshes the notification; later clicks skip this step.
                if (!mailData[0].readStatus)
                {
                    mailData[0].readStatus = true;

                    string valueToAppend = mailData[0].mailLocation == MailLocation.ADMIN ? "c" : "g";

                    Dictionary<string, object> read = new Dictionary<string, object>();
                    read.Add("social/" + valueToAppend + "/" + mailData[0].id + "/i", true);

                    FirebaseManager.Instance.UpdatePlayerData(read);
                    SaveManager.SaveGame(true, false, true);
                    Core.Instance.mailManager.UpdateNotification();

                   
                }

                // Toggles between expanding and collapsing. Expanding sets the unread label and
                // flips the arrow with a negative y scale. Any running animation is stopped first,
                // so the new one starts from the current height.
                if (!status.isRead)
                {
                    status.isRead = true;
                    buttonText.text = LeanLocalization.GetTranslationText("unread");
                    if (messageRoutine != null)
                    {
                        StopCoroutine(messageRoutine);
                    }
                    messageRoutine = StartCoroutine(ReadMessage(1f));
                    dropDownIcon.transform.localScale = new Vector3(1f, -1f, 1f);

                  
                }
                else
                {
                    status.isRead = false;
                    buttonText.text = LeanLocalization.GetTranslationText("read");
                    if (messageRoutine != null)
                    {
                        StopCoroutine(messageRoutine);
                    }
                    messageRoutine = StartCoroutine(UnReadMessage(1f));
                    dropDownIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                break;

            // Gifts use the same read-flag and toggle steps as messages. Items are granted only
            // through acceptGiftButton.
            case MailType.GIFT:

                if (!mailData[0].readStatus)
                {
                    mailData[0].readStatus = true;

                    string valueToAppend = mailData[0].mailLocation == MailLocation.ADMIN ? "c" : "g";

                    Dictionary<string, object> read = new Dictionary<string, object>();
                    read.Add("social/" + valueToAppend + "/" + mailData[0].id + "/i", true);

                    FirebaseManager.Instance.UpdatePlayerData(read);
                    SaveManager.SaveGame(true, false, true);
                    Core.Instance.mailManager.UpdateNotification();

                   
                }

              
                if (!status.isRead)
                {
                    status.isRead = true;
                    buttonText.text = LeanLocalization.GetTranslationText("unread");
                    if (messageRoutine != null)
                    {
                        StopCoroutine(messageRoutine);
                    }
                    messageRoutine = StartCoroutine(ReadMessage(1f));
                    dropDownIcon.transform.localScale = new Vector3(1f, -1f, 1f);
                }
                else
                {
                    status.isRead = false;
                    buttonText.text = LeanLocalization.GetTranslationText("read");
                    if (messageRoutine != null)
                    {
                        StopCoroutine(messageRoutine);
                    }
                    messageRoutine = StartCoroutine(UnReadMessage(1f));
                    dropDownIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                }


             
                break;

            case MailType.ASK_LIVES:
                // Answers every request in the list. Each sender id is collected, each mail's
                // "social/g" entry is set to null, and each mail is removed. One SendLives call
                // and one backend update then cover the whole list.
                if (mailData.Count > 1)
                {
                    List<Mail> currentMails = mailData;

                    List<string> receiverIds = new List<string>();

                    var socialObject = new Dictionary<string, object>();

                    // The loop reads the last element and never removes it itself, so it ends only
                    // when RemoveMail takes the mail out of this same list.
                    while (currentMails.Count > 0)
                    {
                        receiverIds.Add(currentMails[currentMails.Count - 1].senderID);
                        socialObject.Add("social/g/" + currentMails[currentMails.Count - 1].id, null);
                        Core.Instance.mailManager.RemoveMail(currentMails[currentMails.Count - 1]);
                    }

                    controller.UpdateView();
                    Core.Instance.friendsManager.SendLives(receiverIds);

                    FirebaseManager.Instance.UpdatePlayerData(socialObject);


                 
                }
                else
                {
                    // The mail is held in a local before removal, so its sender and id are still
                    // available afterwards.
                    Mail mail = mailData[0];
                    Core.Instance.mailManager.RemoveMail(mailData[0]);
                    controller.UpdateView();
                    Core.Instance.friendsManager.SendLives(new List<string>() { mail.senderID });

                    var socialObject = new Dictionary<string, object>();

                    socialObject.Add("social/g/" + mail.id, null);

                    FirebaseManager.Instance.UpdatePlayerData(socialObject);
                   



                }
                break;

            case MailType.SEND_LIVES:
                // With full lives, a tooltip appears 80 units above the button label and nothing
                // is collected.
                if (LifeManager.Instance.IsFull)
                {
                    Core.Instance.tooltipManager.ShowTooltip(string.Empty, LeanLocalization.GetTranslationText("your_lives_are_full"), buttonText.transform.position + new Vector3(0, 80f, 0), TooltipArrow.TOP, 350f, 0.5f, 4f, TooltipTheme.Black);
                    return;
                }

                // Lives are added once per mail before any removal; for example, a list of 3 adds
                // 3. Backend entries are then cleared and the list rebuilt. A heart flies from the
                // button through WInbox.TweenHeart, which blocks input until it lands.
                if (mailData.Count > 1)
                {
                    List<Mail> removedMails = mailData;
                    LifeManager.Instance.AddLives(removedMails.Count);

                    Dictionary<string, object> socialObject = new Dictionary<string, object>();

                    // As with requests, this loop ends only if RemoveMail shrinks this same list.
                    while (removedMails.Count > 0)
                    {
                        string id = removedMails[removedMails.Count - 1].id;
                        socialObject.Add("social/g/" + id, null);
                        Core.Instance.mailManager.RemoveMail(removedMails[removedMails.Count - 1]);
                    }
                    FirebaseManager.Instance.UpdatePlayerData(socialObject);
                    controller.UpdateView();
                    controller.GetComponentInParent<WInbox>().TweenHeart(actionButton.transform.position);

                    WrapperClass.LogEvent("Receive Lives");
                }
                else
                {
                    Mail mail = mailData[0];
                    LifeManager.Instance.AddLives(1);

                    Dictionary<string, object> socialObject = new Dictionary<string, object>();

                    string id = mail.id;
                    socialObject.Add("social/g/" + id, null);


                    Core.Instance.mailManager.RemoveMail(mail);

                    FirebaseManager.Instance.UpdatePlayerData(socialObject);

                    controller.UpdateView();
                    controller.GetComponentInParent<WInbox>().TweenHeart(actionButton.transform.position);

                    WrapperClass.LogEvent("Receive Lives");
                }

                break;

            default:
                break;
        }

    }


    /// <summary>
    /// Grows the row to 805 over the given duration and scrolls the content so the row's top moves
    /// toward 15 units below the scroll view's top. Each frame lerps from the current height toward
    /// 805 by time/duration. The change is therefore front-loaded and lands exactly on 805 when
    /// time reaches duration.
    /// </summary>
    private IEnumerator ReadMessage(float duration)
    {
        float time = 0;

        RectTransform rt = GetComponent<RectTransform>();
        RectTransform parentRT = rt.parent.GetComponent<RectTransform>();

        RectTransform svRT = rt.GetComponentInParent<InboxController>().GetComponent<RectTransform>();
        while (duration > time)
        {
            time = Mathf.Min(time + Time.deltaTime, duration);
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, Mathf.Lerp(rt.sizeDelta.y, 805f, time / duration));

            // Top edges are taken as position plus half the height. diff is how far the row must
            // move up to sit 15 units below the scroll view's top.
            float svYPos = svRT.position.y + svRT.rect.height / 2f - 15;
            
            float rtYPos = rt.position.y + rt.rect.height / 2;

            float diff = svYPos - rtYPos ;

            yield return null;

            // After the frame, the content moves by diff times time/duration. On the last step
            // that fraction is 1, so the row reaches the target.
            parentRT.position = new Vector3(parentRT.position.x, Mathf.Lerp(parentRT.position.y, parentRT.position.y + diff,   time / duration), 0);
        }
    }

    /// <summary>
    /// Shrinks the row back to 235 the same way, but leaves the scroll position as it is.
    /// </summary>
    private IEnumerator UnReadMessage(float duration)
    {
        float time = 0;

        RectTransform rt = GetComponent<RectTransform>();
        RectTransform parentRT = rt.parent.GetComponent<RectTransform>();

        while (duration > time)
        {
            time = Mathf.Min(time + Time.deltaTime, duration);
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, Mathf.Lerp(rt.sizeDelta.y, 235f, time / duration));
            yield return null;
        }
    }
}
