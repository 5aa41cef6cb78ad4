using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One variant in the decor shop's choice list: its picture, its price or a check once owned, and
/// a frame while it is the selected one.
/// </summary>
public class DecorSelectionItemController : MonoBehaviour
{
    public Button button;
    public Image icon;
    public TextMeshProUGUI priceText;
    public GameObject ownedMark;
    public GameObject selectedFrame;

    public DecorDataRow decorData;

    public bool IsSelected
    {
        get { return selectedFrame.activeSelf; }
        set { selectedFrame.SetActive(value); }
    }

    public void UpdateView(DecorDataRow data)
    {
        decorData = data;
        name = data._Category + " Variant " + data._VariantIdx;
        int room = SaveManager.playerData.publicData.currentRoom;
        string spriteName = data._Category.ToLower().Replace(" ", "_") + "_" + data._VariantIdx;
        FindObjectOfType<DecorSceneController>().decorSceneAtlas.TryGetValue(spriteName, out Sprite sprite);
        icon.sprite = sprite;
        bool owned = Core.Instance.decorManager.IsOwned(room, data._CategoryIdx, data._VariantIdx);
        ownedMark.SetActive(owned);
        priceText.gameObject.SetActive(!owned);
        priceText.text = Utilities.GetIcon("money") + ((int)data._Price).AddCommas();
    }

    public void PlayInsufficientMoneyAnim()
    {
        transform.DOPunchScale(Vector3.one * 0.1f, 0.3f);
    }
}
