/*
 * Fills one inbox row that stands for several mails of the same kind. UpdateView is the only entry
 * point. It writes a summary line from the first mail, resizes a row of avatar slots cloned from a
 * template, and fills each slot from the friends list or from the window atlas. It then listens to
 * the first sender's friend record so that a later rename can rewrite the summary. The bound
 * friend is kept in a field so that each rebind, and OnDestroy, can unhook the earlier handlers
 * first.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Interfaces;
using System.Collections.Generic;
using System;

public class InboxMultipleItem : MonoBehaviour, IView<List<Mail>>
{
    public RectTransform imageContainer;
    public RectTransform imageTemplate;
    public TextMeshProUGUI descriptionText;

    private List<Mail> data;
    private Friend boundFriend;

    /// <summary>
    /// Expects at least one mail, since data[0] is read with no count check. The first mail's type
    /// and sender set the wording and the events listened to.
    /// </summary>
    public void UpdateView(List<Mail> data)
    {
        // Drops the handlers of the previous binding first, because a recycled row would otherwise
        // keep reacting to a friend it no longer shows.
        UnsubscribeFromSender();
        this.data = data;
        if (data[0].type == MailType.SEND_LIVES)
        {

            // The count leaves out the named sender. For example, 4 mails from Ann give "Ann and 3
            // other friends".
            descriptionText.text = data[0].sender + " and " + (data.Count - 1) + " other friends" + "\n" + "<color=#FF8211FF>" + "Sent you lives";
             
        }
        else if (data[0].type == MailType.ASK_LIVES)
        {

            descriptionText.text = data[0].sender + " and " + (data.Count - 1) + " other friends" + "\n" + "<color=#FF8211FF>" + "Asked for lives";
        }

        // Removes slots past the number of mails, working from the last child down.
        for (int c = imageContainer.childCount - 1; c >= data.Count; c--)
        {
            Destroy(imageContainer.GetChild(c).gameObject);
        }

        // Caps the avatars at six. With 9 mails, six images are drawn while the text still reads
        // "8 other friends".
        int count = Mathf.Min(6, data.Count);

        while (imageContainer.childCount < count)
        {
            // Instantiate parents each clone under imageContainer, which raises childCount until
            // the loop ends.
            RectTransform rt = Instantiate(imageTemplate, imageContainer);
        }

        for (int i = 0; i < count; i++)
        {
            if (!string.IsNullOrEmpty(data[i].senderID))
            {
                Friend friend = Core.Instance.friendsManager.GetFriend(data[i].senderID);
                if(!string.IsNullOrEmpty(friend.facebookId))
                {
                    // Each template clone must contain a "Mask/Image" child path.
                    Image fbImage = imageContainer.GetChild(i).transform.Find("Mask/Image").GetComponent<Image>();
                    Core.Instance.GetFacebookSprite(friend.facebookId, (sprite, err) =>
                    {
                        // The sprite arrives asynchronously. Unity's null check on fbImage is
                        // false once the image is destroyed, so a late reply to a removed row is
                        // dropped.
                        if (string.IsNullOrEmpty(err) && fbImage != null)
                        {
                            fbImage.sprite = sprite;
                            fbImage.preserveAspect = true;
                        }
                    });
                }
                else
                {
                    Image fbImage = imageContainer.GetChild(i).transform.Find("Mask/Image").GetComponent<Image>();
                    fbImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
                }
              
            }
            else
            {
                // With no sender ID, both paths below give the same atlas image. The name check
                // only decides whether the row is handled before the shared fallback.
                if (!string.IsNullOrEmpty(data[i].sender))
                {
                    if (data[i].sender.ToLower() == "admin" || data[i].sender.ToLower() == "hazel")
                    {
                        Image fbImage = imageContainer.GetChild(i).transform.Find("Mask/Image").GetComponent<Image>();
                        fbImage.sprite = Core.Instance.windowAtlas["hazel_dp"];
                        fbImage.preserveAspect = true ;

                        continue;
                    }
                }
                Image fbImage2 = imageContainer.GetChild(i).transform.Find("Mask/Image").GetComponent<Image>();
                fbImage2.sprite = Core.Instance.windowAtlas["hazel_dp"];
                fbImage2.preserveAspect = true;
            }

        }

        // Only the first sender is tracked, because only that name appears in the text. Removing a
        // handler before adding it stops it from being attached twice.
        if(!string.IsNullOrEmpty(data[0].senderID) &&  Core.Instance.friendsManager.HasFriend(data[0].senderID))
        {
            Core.Instance.friendsManager.GetFriend(data[0].senderID).NameChanged -= OnNameChanged;
            Core.Instance.friendsManager.GetFriend(data[0].senderID).NameChanged += OnNameChanged;

            Core.Instance.friendsManager.GetFriend(data[0].senderID).FacebookIdChanged -= OnFacebookIdChanged;
            Core.Instance.friendsManager.GetFriend(data[0].senderID).FacebookIdChanged += OnFacebookIdChanged;
            boundFriend = Core.Instance.friendsManager.GetFriend(data[0].senderID);
        }
    }

    private void UnsubscribeFromSender()
    {
        if (boundFriend != null)
        {
            boundFriend.NameChanged -= OnNameChanged;
            boundFriend.FacebookIdChanged -= OnFacebookIdChanged;
            boundFriend = null;
        }
    }

    private void OnDestroy()
    {
        UnsubscribeFromSender();
    }

    /// <summary>
    /// Stores the new ID on the first mail only. Avatars already drawn are not fetched again.
    /// </summary>
    private void OnFacebookIdChanged(string facebookId)
    {
        Debug.Log("InboxMultipleItem Facebook id changed " + facebookId);
        data[0].facebookID = facebookId; 
    }

    /// <summary>
    /// Rebuilds the summary with the new name. Any type other than ASK_LIVES is worded as sent
    /// lives.
    /// </summary>
    private void OnNameChanged(string name)
    {
        data[0].sender = name;


        if (data[0].type == MailType.ASK_LIVES)
        {
            descriptionText.text = data[0].sender + " and " + (data.Count - 1) + " other friends" + "\n" + "<color=#FF8211FF>" + "Asked for lives";
        }
        else
        {
            descriptionText.text = data[0].sender + " and " + (data.Count - 1) + " other friends" + "\n" + "<color=#FF8211FF>" + "Sent you lives";
        }



    }
}
