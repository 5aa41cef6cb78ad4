/*
 * Lists the rewards passed in as a List<RegularData>, one icon and amount per entry. The first row
 * in the layout is the template for later rows. The window stays interactive through Core's
 * unblockable-object registration until it closes. Closing, whether by claim or otherwise, removes
 * that registration and grants the rewards through Utilities.AddRegular.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WGotRewards : WindowBase
{
	public GameObject firstRewardItem;
	/// <summary>
	/// Kept so that the same list can be granted when the window closes.
	/// </summary>
	List<RegularData> rewards;

	public override void InitWithData(object data)
	{
		List<RegularData> rewards = ((List<RegularData>)data);
		this.rewards = rewards;
		for (int i = 0; i < rewards.Count; i++)
		{
			// A reward with no texture hides the whole list container and stops the loop. Rows
			// already filled are hidden along with it.
			if (rewards[i].texture == null)
			{
				firstRewardItem.transform.parent.gameObject.SetActive(false);
				break;
			}

			GameObject rewardItem;
			// Entry 0 reuses the existing template row, and every later entry clones it under the
			// same parent.
			if(i > 0)
				rewardItem = Instantiate(firstRewardItem, firstRewardItem.transform.parent);
			else
				rewardItem = firstRewardItem;

			Image img = rewardItem.transform.Find("Image").GetComponent<Image>();
			TextMeshProUGUI count = rewardItem.transform.Find("Count").GetComponent<TextMeshProUGUI>();
			img.sprite = Core.Instance.iconsAtlas[rewards[i].texture];
            img.SetNativeSize();
            // The icon is set to native size first, then fitted into a 70×70 area.
            Utilities.FitImageIntoRect(img, 70, 70);
			count.SetText("x" + rewards[i].amount);
		}

		Core.Instance.SetUnblockableObject(gameObject);
    }

    public void OnButtonClick(string btnName)
	{
		SoundManager.PlaySFX("button_click");

		switch (btnName)
		{
			case "claim":
				Core.Instance.windowManager.CloseActiveWindow();
			break;
		}
	}

	public override void OnWindowClosed()
	{
		Core.Instance.RemoveUnblockableObject(gameObject);
        // Rewards are granted on close, not when "claim" is pressed.
        Utilities.AddRegular(this.rewards, true, Vector2.zero);
    }
}
