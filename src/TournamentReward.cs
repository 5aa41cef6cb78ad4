/*
 * Builds prize displays for a tournament reward view by instantiating prefabs under a container.
 * InitRewardGrandPrize makes one panel per reward entry, gives the first three panels colored
 * ribbons and translated rank labels, and fills each panel's prize list with icon and amount
 * items. InitRewardProgressPrize places icon and amount items straight into the container.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TournamentReward : MonoBehaviour
{
	/// <summary>
	/// sprList and amountList are read in parallel by index up to rewardCount, so both need at
	/// least rewardCount entries.
	/// </summary>
	public struct TournamentRewardPrize
	{
		public int rewardCount;

		public List<Sprite> sprList;

		public List<string> amountList;
	}

	[SerializeField]
	private Transform prizesContainer;

	[SerializeField]
	private GameObject prizePf;

	[SerializeField]
	private GameObject rewardItemPf;

	public List<Sprite> bannerSprite = new List<Sprite>();

	/// <summary>
	/// Panels accumulate here across calls. The code addresses the new panel as num - 1, which
	/// points at it only while the list started empty.
	/// </summary>
	private List<GameObject> prizesList = new List<GameObject>();

	public void InitRewardGrandPrize(List<TournamentRewardPrize> rewards)
	{
		// num is the one-based rank of the current reward. Panels from the fourth on keep the
		// prefab's banner and label.
		int num = 1;
		foreach (TournamentRewardPrize reward in rewards)
		{
			prizesList.Add(UnityEngine.Object.Instantiate(prizePf, prizesContainer));
			if (num == 1)
			{
				prizesList[num - 1].transform.Find("Banner").GetComponent<Image>().sprite = bannerSprite.Find((Sprite x) => x.name == "reward_ribbon_red");
				prizesList[num - 1].transform.Find("Banner/Prize Rank").GetComponent<TextMeshProUGUI>().text = Utilities.GetTranslationText("first_prize", "1st Prize");
			}
			else if (num == 2)
			{
				prizesList[num - 1].transform.Find("Banner").GetComponent<Image>().sprite = bannerSprite.Find((Sprite x) => x.name == "reward_ribbon_blue");
				prizesList[num - 1].transform.Find("Banner/Prize Rank").GetComponent<TextMeshProUGUI>().text = Utilities.GetTranslationText("second_prize", "2nd Prize");
			}
			else if (num == 3)
			{
				prizesList[num - 1].transform.Find("Banner").GetComponent<Image>().sprite = bannerSprite.Find((Sprite x) => x.name == "reward_ribbon_green");
				prizesList[num - 1].transform.Find("Banner/Prize Rank").GetComponent<TextMeshProUGUI>().text = Utilities.GetTranslationText("third_prize", "3rd Prize");
			}
			for (int i = 0; i < reward.rewardCount; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(rewardItemPf, prizesList[num - 1].transform.Find("Prize List").transform);
				gameObject.GetComponent<Image>().sprite = reward.sprList[i];
				// Grand prize amounts are drawn in white, while progress prize amounts are drawn
				// in black.
				gameObject.transform.Find("Amount").GetComponent<TextMeshProUGUI>().color = Color.white;
				gameObject.transform.Find("Amount").GetComponent<TextMeshProUGUI>().text = reward.amountList[i];
			}
			num++;
		}
	}

	public void InitRewardProgressPrize(TournamentRewardPrize rewards)
	{
		for (int i = 0; i < rewards.rewardCount; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(rewardItemPf, prizesContainer.transform);
			gameObject.GetComponent<Image>().sprite = rewards.sprList[i];
			gameObject.transform.Find("Amount").GetComponent<TextMeshProUGUI>().color = Color.black;
			gameObject.transform.Find("Amount").GetComponent<TextMeshProUGUI>().text = rewards.amountList[i];
		}
	}
}
