/*
 * Shows one mail as a row with an avatar, the sender's name and a line of text. UpdateView picks
 * the avatar from the sender's friend record or the window atlas and sets the text by mail type.
 * It also listens to that friend's events so that a rename refreshes the shown name. A bind
 * counter stops a late avatar download from overwriting the row after it has been rebound to
 * another mail.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Interfaces;

public class InboxSingleItem : MonoBehaviour, IView<Mail>
{
    public Image fbImage;
    public TextMeshProUGUI senderText;
    public TextMeshProUGUI description;

    private Friend boundFriend;
    /// <summary>
    /// Goes up on every UpdateView call. Async callbacks compare it against the value they
    /// captured.
    /// </summary>
    private int bindVersion;

    public void UpdateView(Mail data)
    {
        Friend friend = null;
        bindVersion++;
        // Example: binding mail A gives version 1, and binding B gives version 2 before A's sprite
        // arrives. A's callback then sees 1 != 2 and does nothing.
        int version = bindVersion;
        if (boundFriend != null)
        {
            boundFriend.NameChanged -= OnNameChanged;
            boundFriend.FacebookIdChanged -= OnFacebookIdChanged;
            boundFriend = null;
        }
        if (!string.IsNullOrEmpty(data.senderID) &&  Core.Instance.friendsManager.HasFriend(data.senderID))
        {
            friend = Core.Instance.friendsManager.GetFriend(data.senderID);

            friend.NameChanged -= OnNameChanged;
            friend.NameChanged += OnNameChanged;

            friend.FacebookIdChanged -= OnFacebookIdChanged;
            friend.FacebookIdChanged += OnFacebookIdChanged;
            boundFriend = friend;

            if (!string.IsNullOrEmpty(friend.facebookId))
            {
                Core.Instance.GetFacebookSprite(friend.facebookId, (sprite, err) => {
                    if (string.IsNullOrEmpty(err) && fbImage != null && version == bindVersion)
                    {
                        fbImage.sprite = sprite;
                    }
                });
            }
            else
            {
                fbImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
            }
        }
        else
        {
            // Senders without a friend record get the special atlas image only for the names
            // "admin" or "hazel", compared in lower case. Every other sender gets the placeholder.
            if (!string.IsNullOrEmpty(data.sender))
            {
                if (data.sender.ToLower() == "admin" || data.sender.ToLower() == "hazel")
                {
                    fbImage.sprite = Core.Instance.windowAtlas["hazel_dp"];
                }
                else
                {
                    fbImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
                }
            }
            else
            {
                fbImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
            }
        }
        // Set on every path, including the async one, where it applies once the sprite is
        // assigned.
        fbImage.preserveAspect = true;

        // Mail types outside these four leave the previous texts in place on a recycled row.
        if (data.type == MailType.ASK_LIVES)
        {
            senderText.text = data.sender;

            description.text = "Asked for a life";


        }
        else if (data.type == MailType.SEND_LIVES)
        {
            senderText.text = data.sender;

            description.text = "Sent you a life";
        }
        else if (data.type == MailType.MESSAGE || data.type == MailType.GIFT)
        {
            senderText.text = data.sender;

            // Replaces the "[player]" token in the title with the local player's saved name.
            description.text = data.title.Replace("[player]", SaveManager.playerData.publicData.playerName);
        }
    }

    private void OnDestroy()
    {
        if (boundFriend != null)
        {
            boundFriend.NameChanged -= OnNameChanged;
            boundFriend.FacebookIdChanged -= OnFacebookIdChanged;
            boundFriend = null;
        }
    }

    /// <summary>
    /// Only logs. The avatar is not fetched again for the new ID.
    /// </summary>
    private void OnFacebookIdChanged(string facebookId)
    {
        Debug.Log("InboxSingleItem Facebook Id Changed " + facebookId);
    }

    /// <summary>
    /// Updates only the name label. The description does not contain the name, so it stays as it
    /// is.
    /// </summary>
    private void OnNameChanged(string name)
    {
        senderText.text = name;
    }
}
