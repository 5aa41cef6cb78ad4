/*
 * Renders one row of a tournament leaderboard in a looping scroll list. When the list assigns a
 * cell index, ScrollCellIndex stops the row's previous coroutines and loading placeholders. It
 * then starts UpdateView, which fills the name, progress, target icon and Facebook picture, and
 * UpdateRank, which sets colors, medal, rank text and prize icons. Both coroutines poll the
 * tournament data each frame until the participant at the stored index exists.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TournamentListItem : LoopScrollItem
{
	public Image medalImage;

	public Image facebookImage;

	public Image bgImage;

	public Image targetImage;

	public Image rankBGImage;

	public GameObject crown;

	public GameObject goldMask;

	public TextMeshProUGUI playerNameText;

	public TextMeshProUGUI progressText;

	public TextMeshProUGUI rankText;

	public RectTransform progressBG;

	public List<GameObject> tournamentPrizeItems;

	/// <summary>
	/// Cell index last assigned by ScrollCellIndex. Both coroutines read it to fetch the
	/// participant, and the Facebook callback compares against it to detect a recycled row.
	/// </summary>
	private int idx;

	private Dictionary<string, Sprite> spriteAtlas;

	/// <summary>
	/// Signed-in Firebase user's id, compared with each participant's id to color the current
	/// player's row blue.
	/// </summary>
	private string userID;

	private string loadingPlaceholderId;

	private string facebookImagePlaceholderId;

	private readonly Color32 blueColor = new Color32(176, byte.MaxValue, 251, byte.MaxValue);

	private readonly Color32 yellowColor = new Color32(byte.MaxValue, 236, 177, byte.MaxValue);

	private Coroutine updateRankCor;

	private Coroutine updateViewCor;

	private void Awake()
	{
		// Needs an object tagged GameController that carries a DecorSceneController, and a
		// signed-in Firebase user.
		spriteAtlas = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().tournamentAtlas;
		userID = FirebaseBackend.FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
	}

	public override void ScrollCellIndex(int idx)
	{
		this.idx = idx;
		if (updateViewCor != null)
		{
			StopCoroutine(updateViewCor);
		}
		if (!string.IsNullOrEmpty(loadingPlaceholderId))
		{
			Core.Instance.loadingPlaceholderManager.StopLoading(loadingPlaceholderId);
			loadingPlaceholderId = null;
		}
		if (!string.IsNullOrEmpty(facebookImagePlaceholderId))
		{
			Core.Instance.loadingPlaceholderManager.StopLoading(facebookImagePlaceholderId);
			facebookImagePlaceholderId = null;
		}
		updateViewCor = StartCoroutine(UpdateView(idx));
		if (updateRankCor != null)
		{
			StopCoroutine(updateRankCor);
		}
		updateRankCor = StartCoroutine(UpdateRank());
	}

	/// <summary>
	/// index is the cell index captured for the Facebook callback, where -1 accepts any index.
	/// Passing data skips the polling for the participant.
	/// </summary>
	public IEnumerator UpdateView(int index = -1, UserTournamentData data = null)
	{
		if (!string.IsNullOrEmpty(loadingPlaceholderId))
		{
			Core.Instance.loadingPlaceholderManager.StopLoading(loadingPlaceholderId);
			loadingPlaceholderId = null;
		}
		if (!string.IsNullOrEmpty(facebookImagePlaceholderId))
		{
			Core.Instance.loadingPlaceholderManager.StopLoading(facebookImagePlaceholderId);
			facebookImagePlaceholderId = null;
		}
		// Text and progress bar share one placeholder, revealed once data arrives. The avatar has
		// its own placeholder, which stays until the picture download ends.
		loadingPlaceholderId = Core.Instance.loadingPlaceholderManager.SetLoading(new List<RectTransform>
		{
			playerNameText.GetComponent<RectTransform>(),
			progressBG
		});
		facebookImagePlaceholderId = Core.Instance.loadingPlaceholderManager.SetLoading(new List<RectTransform>
		{
			facebookImage.GetComponent<RectTransform>()
		});
		WTournament tournamentWindow = GetComponentInParent<WTournament>();
		string tournamentID = tournamentWindow.tournamentID;
		TournamentData tournamentData = Core.Instance.tournamentManager.GetTournamentData(tournamentID);
		if (data == null)
		{
			data = tournamentData.GetParticipantInIndex(idx);
			// GetParticipantInIndex returns null until that participant is available. The loop
			// retries once per frame with no time limit.
			while (data == null)
			{
				data = tournamentData.GetParticipantInIndex(idx);
				yield return null;
			}
		}
		progressText.text = data.progress + string.Empty;
		playerNameText.text = data.playerName;
		targetImage.sprite = Core.Instance.iconsAtlas[tournamentData.settings.targets[0].conditions[0].GetTargetSprite()];
		if (!string.IsNullOrEmpty(loadingPlaceholderId))
		{
			Core.Instance.loadingPlaceholderManager.StopLoading(loadingPlaceholderId);
			loadingPlaceholderId = null;
		}
		if (!string.IsNullOrEmpty(data.facebookId))
		{
			Core.Instance.GetFacebookSprite(data.facebookId, delegate(Sprite sprite, string err)
			{
				// The callback may run after the row was destroyed or reused. The bool cast checks
				// that the Unity object still exists, and the index check drops the picture if the
				// row has moved on. For example, a download started for index 4 is ignored once
				// idx is 7.
				if ((bool)this && (index == -1 || index == idx))
				{
					if (string.IsNullOrEmpty(err))
					{
						facebookImage.sprite = sprite;
					}
					else
					{
						facebookImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
					}
					if (!string.IsNullOrEmpty(facebookImagePlaceholderId))
					{
						Core.Instance.loadingPlaceholderManager.StopLoading(facebookImagePlaceholderId);
						facebookImagePlaceholderId = null;
					}
				}
			});
		}
		else
		{
			if (!string.IsNullOrEmpty(facebookImagePlaceholderId))
			{
				Core.Instance.loadingPlaceholderManager.StopLoading(facebookImagePlaceholderId);
				facebookImagePlaceholderId = null;
			}
			facebookImage.sprite = Core.Instance.windowAtlas["image_placeholder"];
		}
	}

	public IEnumerator UpdateRank(UserTournamentData data = null)
	{
		WTournament tournamentWindow = GetComponentInParent<WTournament>();
		string tournamentID = tournamentWindow.tournamentID;
		TournamentData tournamentData = Core.Instance.tournamentManager.GetTournamentData(tournamentID);
		if (data == null)
		{
			data = tournamentData.GetParticipantInIndex(idx);
			while (data == null)
			{
				data = tournamentData.GetParticipantInIndex(idx);
				yield return null;
			}
		}
		bgImage.gameObject.SetActive(true);
		rankBGImage.gameObject.SetActive(true);
		medalImage.gameObject.SetActive(true);
		rankText.gameObject.SetActive(true);
		// The first-ranked participant's row gets no color or circle change here. Other rows turn
		// blue for the signed-in user and yellow for everyone else.
		if (data.userId != tournamentData.firstRankTournamentData.userId)
		{
			if (data.userId == userID)
			{
				bgImage.color = blueColor;
				rankBGImage.sprite = spriteAtlas["circle_blue_bg"];
			}
			else
			{
				bgImage.color = yellowColor;
				rankBGImage.sprite = spriteAtlas["circle_yellow_bg"];
			}
		}
		// A stored rank other than -1 is used directly. Otherwise the rank is derived from
		// progress, polling each frame while GetRank returns -1.
		int rank = -1;
		if (data.rank != -1)
		{
			rank = data.rank;
		}
		else
		{
			while (tournamentData.GetRank(data.progress) == -1)
			{
				yield return null;
			}
			rank = tournamentData.GetRank(data.progress);
		}
		// Medal, gold mask and crown are reset first because rows are reused. Ranks 1 to 3 get
		// gold, silver or bronze, rank 1 also gets the crown and mask, and any other rank hides
		// the medal.
		medalImage.gameObject.SetActive(true);
		goldMask.SetActive(false);
		crown.SetActive(false);
		switch (rank)
		{
		case 1:
			medalImage.sprite = spriteAtlas["gold_medal"];
			goldMask.SetActive(true);
			crown.SetActive(true);
			break;
		case 2:
			medalImage.sprite = spriteAtlas["silver_medal"];
			break;
		case 3:
			medalImage.sprite = spriteAtlas["bronze_medal"];
			break;
		default:
			medalImage.gameObject.SetActive(false);
			break;
		}
		List<RegularData> regularDatas = new List<RegularData>();
		// Only the first prize tier whose range holds the rank is used. Slots are reused from
		// tournamentPrizeItems, and extra ones are cloned from the first slot. For example, three
		// prizes with two slots clones one more.
		for (int i = 0; i < tournamentData.settings.tournamentPrizes.Count; i++)
		{
			if (tournamentData.settings.tournamentPrizes[i].IsPrizeInRange(rank))
			{
				regularDatas = Utilities.ParseRegular(tournamentData.settings.tournamentPrizes[i].prizes, ParseRegularFormat.NormalWithAmount);
				for (int j = 0; j < regularDatas.Count; j++)
				{
					GameObject gameObject;
					if (tournamentPrizeItems.Count > j)
					{
						gameObject = tournamentPrizeItems[j];
					}
					else
					{
						gameObject = UnityEngine.Object.Instantiate(tournamentPrizeItems[0], tournamentPrizeItems[0].transform.parent);
						tournamentPrizeItems.Add(gameObject);
					}
					gameObject.gameObject.SetActive(true);
					gameObject.transform.Find("Prize Image").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[regularDatas[j].texture];
					gameObject.transform.Find("Prize Amount BG/Prize Amount Text").GetComponent<TextMeshProUGUI>().text = regularDatas[j].amountString;
				}
				break;
			}
		}
		// Slots beyond the prize count are hidden. With no matching tier regularDatas stays empty,
		// so every slot is hidden.
		for (int k = regularDatas.Count; k < tournamentPrizeItems.Count; k++)
		{
			tournamentPrizeItems[k].gameObject.SetActive(false);
		}
		rankText.text = rank + string.Empty;
	}
}
