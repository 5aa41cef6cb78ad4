/*
 * Fills one scroll cell with a helper's sprite and translated text. It finds the helper row whose
 * id matches the slot content name at the cell's index.
 */
using Google2u;
using TMPro;
using UnityEngine;
using Lean.Localization;
using UnityEngine.UI;
using Yurowm.GameCore;

public class GameHelperItem : LoopScrollItem
{
	public Image helperImage;

	public TextMeshProUGUI helperText;

	public override void ScrollCellIndex(int idx)
	{
		string slotContentName = MonoBehaviourAssistant<FieldAssistant>.main.slotContentList[idx];
		Debug.Log("Slot content name " + slotContentName);
		// The row is matched by exact, case-sensitive equality between its id and the slot content
		// name.
		GameHelperDataRow gameHelperDataRow = GameHelperData.Instance.Rows.Find((GameHelperDataRow x) => x._Id == slotContentName);
		helperImage.sprite = MonoBehaviourAssistant<SessionAssistant>.main.allSprite[gameHelperDataRow._Sprite];
		helperText.text = Utilities.GetTranslationText(gameHelperDataRow._Key, gameHelperDataRow._Description);
		Debug.Log("helperText: " + helperText.text);
	}
}
