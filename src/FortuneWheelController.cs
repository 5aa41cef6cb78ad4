using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spin wheel (DecorScene/fortunewheel/FortuneWheel): one slot per reward of FortuneWheel,
/// clockwise from the top. "spin" turns the wheel to a reward picked by weight and grants it once
/// the wheel stops; "close" hides it and brings back the decor scene's UI.
/// </summary>
public class FortuneWheelController : MonoBehaviour
{
    public Transform wheel;
    public List<Image> rewardIcons = new List<Image>();
    public List<TextMeshProUGUI> rewardTexts = new List<TextMeshProUGUI>();

    bool spinning;

    public void Show()
    {
        List<RegularData> rewards = FortuneWheel.Instance.currentRewards;
        for (int i = 0; i < rewards.Count && i < rewardIcons.Count; i++)
        {
            rewardIcons[i].sprite = Core.Instance.iconsAtlas[rewards[i].texture];
            rewardTexts[i].text = rewards[i].amountString;
        }
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true);
        SoundManager.PlaySFX("window_appears");
    }

    public void Hide()
    {
        transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() => Destroy(gameObject));
        GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>().TweenInAllUI();
    }

    public void OnButtonClick(string btnName)
    {
        SoundManager.PlaySFX("button_click");
        switch (btnName)
        {
            case "spin":
                if (!spinning && FortuneWheel.Instance.WheelCooldownIsOver) Spin();
                break;
            case "close":
                if (!spinning) FortuneWheel.Instance.HideSpinWheel();
                break;
        }
    }

    void Spin()
    {
        spinning = true;
        int idx = FortuneWheel.Instance.RandomSpinReward();
        float slotAngle = 360f / FortuneWheel.Instance.currentRewards.Count;
        wheel.DORotate(new Vector3(0f, 0f, 360f * 5 + idx * slotAngle), 4f, RotateMode.FastBeyond360).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            spinning = false;
            FortuneWheel.Instance.OnSpinComplete();
            Utilities.AddRegular(FortuneWheel.Instance.currentRewards[idx], true, wheel.position);
        });
    }
}
