/*
 * Runs a card-pick daily reward window: the player reveals one card for free and can earn one more
 * pick by watching a rewarded ad, then claims everything revealed. Each pick draws a prize row
 * from a copy of the DailyBonus table, weighted by _Percentage. It then draws an item within that
 * row, weighted by _ItemPercentage, records the item string and removes the row so later picks
 * cannot land on it again. clickCount, adsWatched and prizeClaimed decide which buttons show and
 * which clicks are ignored. Claiming grants the gathered items, stores the server time locally and
 * in Firebase, fills the unpicked cards from leftover rows and closes three seconds later.
 */
using DG.Tweening;
using FirebaseBackend;
using Google2u;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WDailyBonus : WindowBase
{
    public Button adsButton;
    public Button claimButton;

    /// <summary>
    /// Text object
    /// </summary>
    public TMPro.TextMeshProUGUI infoText;

    /// <summary>
    /// reveal time
    /// </summary>
    private const float revealTime = 0.35f;

    /// <summary>
    /// glow effect time
    /// </summary>
    private const float glowTime = 1.5f;

    /// <summary>
    /// Picks still available. It starts with one free pick, OnCardClick takes one, AdsGranted adds
    /// one, and claiming is refused until it is back to zero.
    /// </summary>
    private int clickCount = 1;
    private bool adsWatched;
    private bool prizeClaimed;

    public List<PointerEventDispatcher> cardItems;
    /// <summary>
    /// Item strings the player actually picked, in the order picked. Each has the "amount name"
    /// form that RevealCard splits on a space, and the whole list is parsed and granted on claim.
    /// </summary>
    private List<string> itemGotString = new List<string>();
    /// <summary>
    /// Indices into cardItems the player has flipped. They block a second click on the same card
    /// and are skipped by ShakeAllCards and RevealAllCardAndClose.
    /// </summary>
    private HashSet<int> revealedCardIdx = new HashSet<int>();
    /// <summary>
    /// Starting rotation of each card, matched to cardItems by index. ShakeAllCards restores it
    /// before each punch so repeated shakes do not drift.
    /// </summary>
    private List<Quaternion> rotationList = new List<Quaternion>();

    //list of current prizes
    private List<DailyBonusRow> dailyPrizes;

    /// <summary>
    /// Initialize script
    /// </summary>
    private void Start()
    {
      
        for (int i = 0; i < cardItems.Count; i++)
        {
            // A per-iteration copy, so each click handler keeps its own card index instead of
            // sharing the loop counter, which ends at cardItems.Count.
            int idx = i;

            rotationList.Add(cardItems[i].gameObject.transform.rotation);

            cardItems[i].PointerClick = (GameObject GO) =>
            {
                OnCardClick(idx);
            };
        }

        //copy all daily bonus row, to avoid list victim
        dailyPrizes = new List<DailyBonusRow>(Google2u.DailyBonus.Instance.Rows);

        // Both buttons stay hidden until the first pick; until then the info text serves as the
        // prompt.
        adsButton.gameObject.SetActive(false);
        claimButton.gameObject.SetActive(false);
        infoText.gameObject.SetActive(true);

        WrapperClass.LogEvent("Show DailyLogin Window");
    }

    private void OnCardClick(int index)
    {
        //if user has click card before
        if (revealedCardIdx.Contains(index))
            return;

        // With no picks left, further cards stay face down. The decrement happens before any
        // drawing, so an early return above costs nothing.
        if (clickCount <= 0)
            return;
        clickCount--;
        
        //calculate total percentage
        int totalPercentage = 0;
        // Only rows still in dailyPrizes are summed, because the row chosen by each pick is
        // removed at the end of this method.
        this.dailyPrizes.ForEach(x =>
        {
            totalPercentage += x._Percentage;
        });
        //get a random [1,totalpercentage]
        int randomPrize = UnityEngine.Random.Range(1, totalPercentage + 1);
        
        // Cumulative walk. With weights 50, 30, 20 and a roll of 65, index 0 gives 50 (below 65),
        // index 1 gives 80, and the loop stops on row 1. Range(1, total + 1) rolls 1 to total
        // inclusive, since Unity's int maximum is exclusive.
        int currPercentage = 0;
        int currIdx = -1;
        //random with daily bonus percentage
        while (randomPrize > currPercentage)
        {
            //next index
            currIdx++;

            currPercentage += dailyPrizes[currIdx]._Percentage;
        }
        
        //3. Now we random an item from daily bonus item
        int randomItem = UnityEngine.Random.Range(1, 101);
        // Same cumulative walk over the chosen row's _ItemPercentage with a roll of 1 to 100. For
        // example, weights 70 and 30 with a roll of 71 select item 1.
        int itemIdx = -1;

        currPercentage = 0;
        while (randomItem > currPercentage)
        {
            //next index
            itemIdx++;
            currPercentage += dailyPrizes[currIdx]._ItemPercentage[itemIdx];
        }

        // Marked as revealed right away, so clicking the same card again while it is still
        // animating does nothing.
        revealedCardIdx.Add(index);
        itemGotString.Add(dailyPrizes[currIdx]._Item[itemIdx]);


        //4. Reveal it
        StartCoroutine(RevealCard(dailyPrizes[currIdx]._Item[itemIdx], cardItems[index].transform, () =>
        {
            // The card's "Glow" child is switched on and pulsed only after the flip finishes,
            // through RevealCard's completion callback.
            var glowTransform = cardItems[index].transform.Find("Glow");
            glowTransform.gameObject.SetActive(true);

            //Begin glow effect
            StartCoroutine(BeginGlow(glowTransform));
        }));

        // Before any ad, each pick pops the ad button in with an overshoot ease. Once the ad has
        // been watched, only the analytics event differs.
        if (adsWatched == false) 
        {
            WrapperClass.LogEvent("Click DailyLogin FirstCard");

            adsButton.gameObject.SetActive(true);
            adsButton.transform.localScale = Vector3.zero;
            adsButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
        else 
        {
            WrapperClass.LogEvent("Click DailyLogin SecondCard");
        }

        // When the picks run out, the claim button replaces the info text. After the free pick
        // this shows the claim and ad buttons side by side.
        if (clickCount <= 0)
        {
            infoText.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(true);
            claimButton.transform.localScale = Vector3.zero;
            claimButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
        else
        {
            claimButton.gameObject.SetActive(false);
            infoText.gameObject.SetActive(true);
        }

        //6. Remove current Daily Bonus from list
        dailyPrizes.RemoveAt(currIdx);
    }

    /// <summary>
    /// Pulses the glow between 0.95 and full scale. Each half lasts glowTime, and the timer resets
    /// to 0 at each end, so the loop never ends on its own. It runs until the coroutine is stopped
    /// together with its owner.
    /// </summary>
    private IEnumerator BeginGlow(Transform transform)
    {
        float timer = 0;
        bool isGrowing = true;

        transform.localScale = new Vector3(0.95f, 0.95f, 1);

        while (timer < glowTime)
        {
            timer += Time.deltaTime;

            if (isGrowing == false)
            {
                // Lerping from the current scale with a rising t eases toward the target and lands
                // on it when t reaches 1.
                transform.localScale = Vector3.Lerp(transform.localScale,
                    new Vector3(0.95f, 0.95f, 1), timer / glowTime);

                if (timer >= glowTime)
                {
                    timer = 0;
                    isGrowing = true;
                }
            }
            else
            {
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 
                    timer / glowTime);

                if (timer >= glowTime)
                {
                    timer = 0;
                    isGrowing = false;
                }
            }

            yield return null;
        }
    }

    //reveal the actual prize
    private IEnumerator RevealCard(string item, Transform transform, Action OnComplete)
    {
        // Flips the card by squashing its x scale toward 0 over revealTime, swapping the back face
        // for the prize face, and then widening it back to full size.
        SoundManager.PlaySFX("card_open");

        float timer = 0;

        while (timer < revealTime)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0, 1, 1), timer / revealTime);

            timer += Time.deltaTime;
            yield return null;
        }

        transform.Find("Unknown Card").gameObject.SetActive(false);
        transform.Find("Card BG").gameObject.SetActive(true);

        // An item string such as "5 X" gives amount "5" and atlas key "X". The key picks the icon
        // sprite from Core's iconsAtlas.
        string[] temp = item.Split(' ');
        Debug.Log(temp[1]);
        transform.Find("Card BG/Icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[temp[1]];

        // An amount of 1 hides the label, so only multiples show a number.
        if (int.Parse(temp[0]) > 1)
        {
            transform.Find("Card BG/Amount Text").GetComponent<TMPro.TextMeshProUGUI>().text = temp[0] + string.Empty;
        }
        else
        {
            transform.Find("Card BG/Amount Text").gameObject.SetActive(false);
        }


        timer = 0;
        while (timer < revealTime)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, timer / revealTime);

            timer += Time.deltaTime;
            yield return null;
        }

        // The callback is optional. RevealAllCardAndClose passes null, so cards that were not
        // picked never glow.
        if (OnComplete != null)
        {
            OnComplete();
        }
    }

    /// <summary>
    /// Ad reward callback. It gives one more pick, bounces the ad and claim buttons down to zero
    /// scale and brings back the info text. The claim button stays active at zero scale until
    /// OnCardClick scales it up again.
    /// </summary>
    private void AdsGranted()
    {
        adsButton.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f).OnComplete(() =>
        {
            adsButton.transform.DOScale(Vector3.zero, 0.3f);
            infoText.gameObject.SetActive(true);
        });
        claimButton.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f).OnComplete(() =>
        {
            claimButton.transform.DOScale(Vector3.zero, 0.3f);
        });

        clickCount += 1;
        adsWatched = true;

        WrapperClass.LogEvent("Complete DailyLogin Video");
    }

    #region button_click
    /// <summary>
    /// The name comes from the UI button that was pressed; "ads" and "claim" are handled.
    /// </summary>
    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "ads":
                if (adsWatched) 
                {
                    return;
                }

                // Clearing the delegate first leaves AdsGranted as the only handler, even if this
                // button is pressed more than once.
                WrapperClass.OnRewardGranted = null;
                WrapperClass.OnRewardGranted += AdsGranted;
                WrapperClass.ShowAd(AdsID.Neutral, AdsTarget.SpinWheel);

                WrapperClass.LogEvent("Watch DailyLogin Ads");
                break;

            case "claim":
                // Claiming needs every available pick used and may happen only once.
                if (clickCount > 0) 
                {
                    return;
                }

                if (prizeClaimed) 
                {
                    return;
                }

                infoText.gameObject.SetActive(false);
                prizeClaimed = true;
                SoundManager.PlaySFX("win_prize");

                if (adsWatched == false) 
                {
                    //hide ads btn
                    adsButton.gameObject.SetActive(true);
                    // If the ad was never watched, the still-visible ad button is bounced away
                    // along with the claim button.
                    adsButton.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f).OnComplete(() =>
                    {
                        adsButton.transform.DOScale(Vector3.zero, 0.3f);
                    });
                }

                //hide claim btn
                claimButton.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f).OnComplete(() =>
                {
                    claimButton.transform.DOScale(Vector3.zero, 0.3f);
                });

                //claim reward
                Utilities.AddRegular(Utilities.ParseRegular(itemGotString, ParseRegularFormat.NormalWithAmount), true,Vector2.zero);

                //update lastdaily bonus showed
                SaveManager.playerData.privateData.lastDailyBonusShowed = Core.Instance.timeManager.serverTime;
                // The claim time is saved locally and also written to the "private/al" player path
                // as a JSON-serialized Unix timestamp.
                SaveManager.SaveGame(true);
                Dictionary<string, string> updateDict = new Dictionary<string, string>();
                updateDict.Add("private/al", JsonConvert.SerializeObject(Utilities.ToUnixTimeStamp(SaveManager.playerData.privateData.lastDailyBonusShowed)));
                FirebaseManager.Instance.UpdatePlayerDataRaw(updateDict);

                WrapperClass.LogEvent("Claim DailyLogin");
                //reveal the other cards, wait 3 seconds, then close
                StartCoroutine(RevealAllCardAndClose());
                break;
        }
    }

    /// <summary>
    /// Gives each unpicked card a uniformly random leftover row and item, with no weighting, and
    /// removes that row so no two cards show the same row. Starts are staggered one frame apart,
    /// and the window closes three seconds after the last one.
    /// </summary>
    private IEnumerator RevealAllCardAndClose()
    {
        for (int i = 0; i < cardItems.Count; i++)
        {
            if (revealedCardIdx.Contains(i))
                continue;

            int prizeIdx = UnityEngine.Random.Range(0, dailyPrizes.Count);
            Debug.Log("Prize:" + prizeIdx + ";count:" + dailyPrizes.Count);

            int itemIdx = UnityEngine.Random.Range(0, dailyPrizes[prizeIdx]._Item.Count);

            //4. Reveal it
            StartCoroutine(RevealCard(dailyPrizes[prizeIdx]._Item[itemIdx], cardItems[i].transform, null));

            //5. Remove daily bonus prize
            dailyPrizes.RemoveAt(prizeIdx);

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3);
        // Closing goes through the WindowController on the same object.
        GetComponent<WindowController>().CloseWindow();
    }
    #endregion button_click

    #region window

    // Override OnWindowOpen
    public override void OnWindowOpen()
    {
        // The first time, the tutorial dialogue opens. On later openings the info text and the
        // face-down cards are shaken to draw attention.
        if (Core.Instance.dialogueManager.IsDialogueShown(DialogueID.DailyLogin_Tutorial) == false)
        {
            Core.Instance.dialogueManager.ShowDialogueIfMetRequirement(DialogueID.DailyLogin_Tutorial);
            WrapperClass.LogEvent("Show DailyLogin Dialogue");
        }
        else
        {
            infoText.transform.rotation = Quaternion.identity;
            infoText.transform.DOPunchRotation(new Vector3(0, 0, 5f), 0.8f, 5, 1f);

            ShakeAllCards();
        }
    }

    // OnWindowClosed
    public override void OnWindowClosed()
    {
        // Brings the decor scene's UI back in once the window closes.
        DecorSceneController tempController = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
        if (tempController != null)
            tempController.TweenInAllUI();
    }
    #endregion window

    /// <summary>
    /// Each face-down card is reset to its stored rotation and then punch-rotated, with start times
    /// staggered by 0.3 seconds per index.
    /// </summary>
    private void ShakeAllCards()
    {
        for (int i = 0; i < cardItems.Count; i++)
        {
            if (revealedCardIdx.Contains(i) == false) 
            {
                cardItems[i].gameObject.transform.rotation = rotationList[i];
                cardItems[i].gameObject.transform.DOPunchRotation(new Vector3(0, 0, 5f), 0.8f, 5, 1f).SetDelay(i * 0.3f);
            }
        }
    }
}
