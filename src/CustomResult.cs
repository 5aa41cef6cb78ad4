/*
 * Shows a result panel for the level of the day. InitReward clones a template row for each reward
 * and builds a one-line text summary. StartTweenReward then reveals the clones one by one with
 * DOTween scaling while a light grows behind them. InitReward must run first, because the reveal
 * walks the list it fills.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomResult : MonoBehaviour
{
    public Animation customResultAnimation;
    public RectTransform rewardTemplete;
    public RectTransform lightTr;
    public TextMeshPro rewardText;

    bool isRunning = false;
    Coroutine tweenRoutine;

    List<Transform> rewardList = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector value with the Animation on this same GameObject.
        customResultAnimation = GetComponent<Animation>();
    }

    public void InitReward()
    {
        rewardList.Clear();
        rewardText.text = string.Empty;
        for (int i = 0; i < LevelOfTheDay.Instance.rewardsList.Count; i++)
        {
            RegularData regularData = LevelOfTheDay.Instance.rewardsList[i];

            Transform rewardItem = Instantiate(rewardTemplete.gameObject, rewardTemplete.parent).transform;
            rewardItem.Find("icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[regularData.texture];
            rewardItem.gameObject.SetActive(false);

            rewardList.Add(rewardItem);

            // Each reward adds its icon tag followed by its amount, with one space between entries
            // and none after the last, so two rewards give two icon-amount pairs joined by a
            // single space.
            rewardText.text += Utilities.GetIcon(regularData.texture) + regularData.amountString;
            if (i < LevelOfTheDay.Instance.rewardsList.Count - 1)
            {
                rewardText.text += " ";
            }
        }

        // The template itself is hidden so that only the clones show.
        rewardTemplete.gameObject.SetActive(false);
    }

    public Animation PlayCustomResultAnimation()
    {
        customResultAnimation.Play("custom result");
        return customResultAnimation;
    }

    public void StartTweenReward()
    {
        tweenRoutine = StartCoroutine(TweenRewardItem());
    }

    public void StopTweenReward()
    {
        // isRunning is cleared when the coroutine ends, so a stop after the reveal has finished
        // does nothing.
        if (isRunning && tweenRoutine != null)
        {
            StopCoroutine(tweenRoutine);
        }
    }

    IEnumerator TweenRewardItem()
    {
        isRunning = true;
        lightTr.localScale = Vector2.zero;
        lightTr.DOScale(1.3f, 0.3f);

        var delay = new WaitForSeconds(0.3f);
        foreach (Transform item in rewardList)
        {
            item.gameObject.SetActive(true);
            item.Find("icon").localScale = Vector2.zero;

            // Each icon appears at zero scale and starts growing to 0.9 after a 0.3 s wait. With
            // three rewards, the icons start growing at 0.3, 0.6 and 0.9 seconds.
            yield return delay;
            item.Find("icon").DOScale(0.9f, 0.3F);
        }

        isRunning = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
