/*
 * Shows a reward window: the item strings in WClaimGiftData are parsed into rewards, and each
 * reward fills one grid cell with its icon and amount. The cells are sized to fit a square-ish
 * grid, and the optional description is shown or hidden. Pressing claim grants the parsed rewards
 * and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class WClaimGiftData
{
    public List<string> items;
    public string description;
}
public class WClaimGift : WindowBase
{
    public GameObject gridItem;

    public GridLayoutGroup gridLayout;
    public TextMeshProUGUI description;

    private List<RegularData> regularDatas;
    public override void InitWithData(object data)
    {
        WClaimGiftData wData = (WClaimGiftData)data;
        regularDatas = Utilities.ParseRegular(wData.items, ParseRegularFormat.NormalWithAmount);

        for (int i = 0; i < regularDatas.Count; i++)
        {
            GameObject curItem;
            if (i == 0)
            {
                // The template cell itself becomes the first reward cell, so only rewards after
                // the first are cloned into the grid.
                curItem = gridItem;
            }
            else
            {
                curItem = Instantiate(gridItem, gridLayout.transform);
            }

            curItem.transform.Find("Item Icon").GetComponent<Image>().sprite = Core.Instance.iconsAtlas[regularDatas[i].texture];
            curItem.transform.GetComponentInChildren<TextMeshProUGUI>().text = regularDatas[i].amountString;
            
        }

        RectTransform item = gridItem.GetComponent<RectTransform>();
        RectTransform gridParent = gridLayout.GetComponent<RectTransform>();

        // Cells per row of a near-square grid: 5 rewards give a square root of 2.24, rounded up to
        // 3. With a 300-high grid and spacing 10, the next line yields 300 / 3 - 2 * 10 = 80.
        int xItemSqrt = Mathf.CeilToInt(Mathf.Sqrt(regularDatas.Count));

        float itemSize = gridParent.rect.height / xItemSqrt - (xItemSqrt - 1) * gridLayout.spacing.y;
        gridLayout.cellSize = gridLayout.cellSize = new Vector2(itemSize, itemSize);

        if (string.IsNullOrEmpty(wData.description))
        {
            description.gameObject.SetActive(false);
        }
        else
        {
            description.gameObject.SetActive(true);
            description.text = wData.description;
        }
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "claim":
                Utilities.AddRegular(regularDatas);
                GetComponent<WindowController>().CloseWindow();
                break;
        }
    }
}
