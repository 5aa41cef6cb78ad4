/*
 * An info window for redeemed items, with an optional title, a message and a row of reward icons.
 * InitWithData parses the text from a single '|'-separated string. SetRegularItems fills the icon
 * row and records whether any reward has no icon. If one is missing, OnWindowOpen closes the
 * window at once, so that method has to run before the window opens. closedAction is invoked
 * whenever the window closes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WRedeemInfo : WindowBase
{
    public GameObject goTitle;
    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtMessage;
    public Button btnClose;
    public GameObject itemsContainer;

    public System.Action closedAction;

    /// <summary>
    /// Set by SetRegularItems for any reward whose texture has no icon. It is not cleared again
    /// within this class.
    /// </summary>
    private bool noTextureReward = false;

    public override void InitWithData(object data)
    {
        string dataStructString = (string)data;
        string[] splitResult = dataStructString.Split('|');

        // Example: "Gift|5 gems added" gives the title "Gift" and the message "5 gems added". Text
        // with no '|' becomes the message with the title hidden.
        if (splitResult.Length == 1)
        {
            this.SetTitle(string.Empty);
            this.SetMessage(splitResult[0]);
        }
        else
        {
            this.SetTitle(splitResult[0]);
            this.SetMessage(splitResult[1]);

            if (splitResult.Length > 2)
                Debug.LogWarning("WRedeemInfo:InitWithData() : more than two parts of data being sent into here, only displays first (as title) and second part (as message)");
        }
    }

    public void OnButtonClick(string btnName)
    {
        SoundManager.PlaySFX("button_click");

        switch (btnName)
        {
            case "close":
            // Both buttons simply close the window.
            case "claim":
                this.GetComponent<WindowController>().CloseWindow();
                break;

        }
    }

    public void SetTitle(string title)
    {
        this.txtTitle.text = title;

        // Hides the title object when the title is null or empty.
        this.goTitle.SetActive(!string.IsNullOrEmpty(title));
    }

    public void SetMessage(string desc)
    {
        this.txtMessage.text = desc;
    }

    public void SetRegularItems(List<string> items)
    {
        // Removes old entries from the last child to the first, so that repeated calls start from
        // an empty row.
        for (int i = itemsContainer.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(itemsContainer.transform.GetChild(i).gameObject);
        }
        foreach (string item in items)
        {
            // Each string can yield several rewards, each with an amount.
            List<RegularData> rewards = Utilities.ParseRegular(item, ParseRegularFormat.NormalWithAmount);
            foreach (RegularData reward in rewards)
            {
                if (Core.Instance.iconsAtlas.ContainsKey(reward.texture))
                {

                    // The item prefab is loaded from Resources for every reward that has an icon.
                    GameObject rewardImage = Resources.Load<GameObject>("AllScene/RedeemItem");
                    rewardImage = GameObject.Instantiate(rewardImage);
                    rewardImage.transform.Find("Icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[reward.texture];
                    rewardImage.transform.Find("TextAmount").GetComponent<TextMeshProUGUI>().text = reward.amount.ToString();
                    // Passing false makes the item keep its prefab's local layout under the
                    // container.
                    rewardImage.transform.SetParent(itemsContainer.transform, false);
                }
                else
                {
                    noTextureReward = true;
                }
            }
        }
    }

    public override void OnWindowOpen()
    {
        if (noTextureReward)
        {
            // The window closes as it opens when some reward had no icon.
            Core.Instance.windowManager.CloseWindow(GetComponent<WindowController>(), true, true);
        }
    }

    public override void OnWindowClosed()
    {
        if (closedAction != null)
            closedAction();
    }
}
