/*
 * Shows one page of the login bonus table, with itemImageList.Count consecutive rows per page. The
 * page is chosen from the row after the last claimed one, or is the last full page once the final
 * day has been claimed. Each slot gets a day label, an amount and a today, claimed or later style,
 * found by comparing its day with totalLoginDays and lastDayLoginBonusClaimed. While today's slot
 * is unclaimed, closing is disabled until the claim handler grants the prize and saves the claimed
 * day and row index locally and to the backend.
 */
using System.Collections.Generic;
using Google2u;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Linq;
using FirebaseBackend;

public class WLoginBonus : MonoBehaviour
{
    /// <summary>
    /// HTML hex colours that ColorUtility parses to tint small slots.
    /// </summary>
    const string TODAY_COLOR = "#8AEBFFFF";
    const string LATER_COLOR = "#F7D28CFF";
    const string CLAIMED_COLOR = "#D4C8C4FF";

    public Button claimBtn;
    public TextMeshProUGUI totalLoginDaysText;
    public List<Image> itemImageList;
    private List<LoginBonusDataRow> data;
    private bool canClaimBonus;

    /// <summary>
    /// Big-slot backgrounds are chosen by a sprite name containing "today", "claimed" or "later";
    /// Find gives null if no sprite matches.
    /// </summary>
    public List<Sprite> bgBigItemSpriteList;

    public Button closeButton;

    public List<Image> checkList;

    public List<TextMeshProUGUI> amountList;

    void Start()
    {
        data = LoginBonusData.Instance.Rows;

        totalLoginDaysText.text = string.Format(LeanLocalization.GetTranslationText("total_login_days"), SaveManager.playerData.privateData.totalLoginDays);
        int actualIndexToCheck = 0;
        // Treats the last row's _Day as the final bonus day.
        int lastDayOfBonus = data[data.Count - 1]._Day;
        actualIndexToCheck = SaveManager.playerData.privateData.lastIndexLoginBonusClaimed;
        // Once the final day has been claimed, the page start is the last full page: with 14 rows
        // and 7 slots, (13/7)*7 = 7. Otherwise it is the row after the last claimed one.
        if (data[SaveManager.playerData.privateData.lastIndexLoginBonusClaimed]._Day >= lastDayOfBonus)
        {
            actualIndexToCheck = ((data.Count - 1) / itemImageList.Count) * itemImageList.Count;
        }
        else
        {
            actualIndexToCheck++;
        }
        // Integer division already floors this, so it is the page number; for example, check index
        // 7 with 7 slots gives page 1.
        int numberOfWeek = Mathf.RoundToInt(actualIndexToCheck / itemImageList.Count);

        // The claim button starts hidden and disabled, and only the slot for today turns it on.
        claimBtn.interactable = false;
        claimBtn.image.sprite = Core.Instance.windowAtlas["red_button"];
        claimBtn.gameObject.SetActive(false);
        for (int i = 0; i < itemImageList.Count; i++)
        {
            // Slot i shows the row at numberOfWeek * slotCount + i.
            var dataRow = data[i + (numberOfWeek * itemImageList.Count)];
            int index = dataRow._Day;

            // Past the table's last day, every displayed day is shifted by lastDayClaimed + 5
            // minus the day of the next row to check. With a claimed day of 20 and a reference day
            // of 8, each label rises by 17.
            if (SaveManager.playerData.privateData.totalLoginDays > lastDayOfBonus)
            {
                int totalUnclaimed = SaveManager.playerData.privateData.lastDayLoginBonusClaimed + 5;
                int actualIndex = SaveManager.playerData.privateData.lastIndexLoginBonusClaimed + 1;
                var nextActualIndexToCheck = (data[SaveManager.playerData.privateData.lastIndexLoginBonusClaimed]._Day == lastDayOfBonus) ? ((data.Count - 1) / itemImageList.Count) * itemImageList.Count : actualIndex;
                index += (totalUnclaimed - data[nextActualIndexToCheck]._Day);
            }

            Image currentItemImage = itemImageList[i];

            currentItemImage.transform.Find("ItemContent/DayText").GetComponent<TextMeshProUGUI>().text = string.Format(LeanLocalization.GetTranslationText("day_txt"), index.ToString());
            amountList[i].text = dataRow._Prize.Contains("infinite_life") ? LifeManager.Instance.GetInfiniteLifeDurationText(dataRow._Qty) : "+" + dataRow._Qty.ToString();
            string colorString = string.Empty;
            checkList[i].gameObject.SetActive(false);
            Sprite bgToAssign;
            // Today is the slot whose day equals totalLoginDays and is later than the last claimed
            // day.
            if (index == SaveManager.playerData.privateData.totalLoginDays && index > SaveManager.playerData.privateData.lastDayLoginBonusClaimed)
            {
                colorString = TODAY_COLOR;
                bgToAssign = bgBigItemSpriteList.Find(x => x.ToString().Contains("today"));
                canClaimBonus = true;

                // Hides close and blocks the back button, so the player has to claim before
                // leaving.
                closeButton.gameObject.SetActive(false);
                GetComponent<WindowController>().closableByPressingBack = false;
                claimBtn.image.sprite = Core.Instance.windowAtlas["green_button"];
                claimBtn.interactable = true;
                claimBtn.gameObject.SetActive(true);
                // The closure captures this iteration's row and image, so the claim goes to
                // today's slot.
                claimBtn.onClick.AddListener(() =>
                {
                    OnClaimBonus(dataRow, currentItemImage);
                });
            }
            else if (index <= SaveManager.playerData.privateData.lastDayLoginBonusClaimed)
            {
                colorString = CLAIMED_COLOR;
                bgToAssign = bgBigItemSpriteList.Find(x => x.ToString().Contains("claimed"));
                checkList[i].gameObject.SetActive(true);
            }
            else
            {
                colorString = LATER_COLOR;
                bgToAssign = bgBigItemSpriteList.Find(x => x.ToString().Contains("later"));
            }

            // A slot whose name contains "Big" gets a background sprite; the other slots get the
            // prize icon and a colour tint.
            if (currentItemImage.name.Contains("Big"))
            {
                // Big items
                currentItemImage.sprite = bgToAssign;
            }
            else // Small items
            {
                Debug.Log("prize: " + dataRow._Prize);
                currentItemImage.transform.Find("ItemContent/Image").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[dataRow._Prize];
                Color color;
                // The parse result is ignored; the constants are valid hex strings.
                ColorUtility.TryParseHtmlString(colorString, out color);
                currentItemImage.color = color;
            }
        }
    }

    void OnClaimBonus(LoginBonusDataRow data, Image currentItemImage)
    {
        // Grants the prize by formatting "qty prize" and running it through ParseRegular.
        Utilities.AddRegular(Utilities.ParseRegular(string.Format("{0} {1}", data._Qty, data._Prize), ParseRegularFormat.NormalWithAmount), true);

        // The claimed day becomes totalLoginDays and the claimed index becomes the row's table
        // position; Start uses both to choose the next page.
        SaveManager.playerData.privateData.lastDayLoginBonusClaimed = SaveManager.playerData.privateData.totalLoginDays;
        SaveManager.playerData.privateData.lastIndexLoginBonusClaimed = LoginBonusData.Instance.Rows.IndexOf(data);
        SaveManager.SaveGame();
        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
            {
                { "private/ba", SaveManager.playerData.privateData.lastIndexLoginBonusClaimed },
                { "private/az", SaveManager.playerData.privateData.lastDayLoginBonusClaimed }
            }, null);

        // Relies on itemImageList and checkList sharing the same order, so the slot's index ticks
        // the matching check mark.
        int index = itemImageList.IndexOf(currentItemImage);
        checkList[index].gameObject.SetActive(true);
        claimBtn.image.sprite = Core.Instance.windowAtlas["red_button"];
        claimBtn.interactable = false;
        // Scales the button down to zero over 1 s, after it has already been disabled.
        claimBtn.transform.DOScale(0f, 1f);

        // Closing is allowed again once the claim has been saved.
        closeButton.gameObject.SetActive(true);
        GetComponent<WindowController>().closableByPressingBack = true;

        if (currentItemImage.name.Contains("Big"))
        {
            // Big items
            currentItemImage.sprite = bgBigItemSpriteList.Find(x => x.ToString().Contains("claimed"));
        }
        else // Small items
        {
            Debug.Log("prize: " + data._Prize);
            currentItemImage.transform.Find("ItemContent/Image").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[data._Prize];
            Color color;
            ColorUtility.TryParseHtmlString(CLAIMED_COLOR, out color);
            currentItemImage.color = color;
        }

        WrapperClass.LogEvent("Claim Login Bonus");
    }
}
