using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The marker bubble over a decor category of the room; tapping it runs ClickAction.
/// </summary>
public class DecorShopItemController : MonoBehaviour
{
    public Action ClickAction;

    public void Show(DecorDataRow dataRow)
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => gameObject.SetActive(false));
    }

    public void OnClick()
    {
        ClickAction?.Invoke();
    }
}
