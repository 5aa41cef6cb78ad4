using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Cannot be changed with timescale
/// </summary>
public class GlobalPanelController : MonoBehaviour {

	/// <summary>
	/// leave null initially. will be set to the attached TMPro in the child object when the object is enabled.
	/// </summary>
	[HideInInspector]
	public TextMeshProUGUI text = null;
    [Tooltip("Only Assign this if this panel is local")]
    public GlobalPanelBase globalPanelBase = null;
	public GlobalPanelType type = GlobalPanelType.Coin;
    public bool isAboveBlackBG = false;
	[HideInInspector]
	public bool isTemporaryWidget = false;
	[HideInInspector]
	public uint objTweenedToThisWidget = 0;

	public bool useFloatingPoint = false;

	/// <summary>
	/// false if the callback is done in a delayed call.
	/// only matters when <c> isTemporaryWidget = true </c>
	/// </summary>
	[HideInInspector]
	public bool needUpdateAfterTween = false;

	/// <summary>
	/// This means if this is set to true, and the object that tweens toward this have a timeScaleDependency = false,
	/// then the tween will not be timescale dependent.
	/// </summary>
	public bool timeScaleDependent = false;
	
	/// <summary>
	/// Number currently shown; tweens toward GetTotalValue.
	/// </summary>
	protected double valueDisplayed = 0;
	/// <summary>
	/// Awake is called before SaveManager.Awake. If we call the UpdateValue on awake, it will cause this object to disable,
	/// because SaveManager.playerData is set to false.
	/// </summary>
	private bool updateValueOnStart = false;
	
	public virtual void OnEnable() {
		if (text == null) {
			// Needs a child named "Text" with a TextMeshProUGUI; found once and kept.
			text = transform.Find("Text").GetComponent<TextMeshProUGUI>();	
		}
		
		// Save data not loaded yet, so the first update waits for Start.
		if (SaveManager.playerData != null) {
			UpdateValueToActualTotalValue();
		}
		else {
			updateValueOnStart = true;
		}
		
	}

	public virtual void Start() {
		if (updateValueOnStart == true) {
			UpdateValueToActualTotalValue();
			updateValueOnStart = false;
		}
	}

	/// <summary>
	/// false if killed or completed
	/// </summary>
	public bool tweeningValue {
		get {
			// The count tween and the delayed destroy call both use text as id, so either counts.
			return DOTween.IsTweening(text);
		}
	}

	public virtual void UpdateValue() {
		
		// Replaces any running count; DOKill returns how many tweens were killed.
		var killCounter = text.DOKill();

		double destinationValue = GetTotalValue();
		double difference = System.Math.Abs(destinationValue - valueDisplayed);
		float maxValue = 20;
		// Duration grows with the gap, capped at 1s: gap 5 takes 0.25s, 20 or more takes 1s.
		float diff = difference > maxValue ? 1 : (float)difference / maxValue;
		// SetUpdate(true) runs on unscaled time unless timeScaleDependent is set.
		DOTween.To(() => valueDisplayed, (x) => valueDisplayed = x, destinationValue, diff).OnUpdate(OnUpdateValue).OnComplete(OnCompleteUpdateValue).SetEase(Ease.OutSine).SetId(text).SetUpdate(!timeScaleDependent);
			

		// Registers only when no earlier tween was replaced, so a widget is added once per run.
		if (isTemporaryWidget == true && killCounter <= 0) {
			Core.globalTweens.Add(text);
		}
	}

	/// <summary>
	/// forces valueDisplayed to be update to the actual valueDisplayed
	/// </summary>
	public virtual void UpdateValueToActualTotalValue() {
		valueDisplayed = GetTotalValue();
		OnUpdateValue();
	}

	protected virtual void OnUpdateValue() {
		if (text == null) {
			return;
		}

		if (useFloatingPoint == true) {
			text.text = Utilities.AddCommas(valueDisplayed);
		}
		else {
			// Without floating point the value is truncated toward zero before formatting.
			text.text = Utilities.AddCommas((int)valueDisplayed);	
		}
	}

	protected virtual void OnCompleteUpdateValue() {

		if (needUpdateAfterTween == true)
		{
			needUpdateAfterTween = false;
			UpdateValueToActualTotalValue();
		}

		if (isTemporaryWidget == true) {
			Core.globalTweens.Remove(text);
		}

		// A temporary widget with nothing still tweening toward it is destroyed one second later.
		if (isTemporaryWidget == true && objTweenedToThisWidget <= 0) {
			DOVirtual.DelayedCall(1, () => {
	            
				CheckToSetPanelToNullImmediate();
				bool isNewPanelSet = CheckToSetNewPanelmmediate();

	            if (isTemporaryWidget == true) {
		            Core.globalTweens.Remove(text);
	            }
				if (gameObject != null) {
					Destroy(gameObject);
				}

				// The base panel is cleared only when no replacement panel was applied.
				if (isNewPanelSet == false) {
					globalPanelBase.SetPanelToNull();
				}

			}, !timeScaleDependent).SetId(text);
		
			// reset again
			if (isTemporaryWidget == true) {
				// The delayed call shares the text id, so the widget is registered again while it
				// waits.
				Core.globalTweens.Add(text);
			}
		}
		else {
			CheckToSetPanelToNullImmediate();
			CheckToSetNewPanelmmediate();
		}
	}
	
	protected double GetTotalValue() {
		// No base or a global base reads saved totals, Prestige per current room; a local base
		// supplies its own value. Other types give 0.
		if (globalPanelBase == null || (globalPanelBase != null && globalPanelBase.isGlobal)) {
			if (type == GlobalPanelType.Coin) {
				return SaveManager.playerData.privateData.totalCoins;
			}
			else if (type == GlobalPanelType.Prestige) {
				return SaveManager.playerData.privateData.prestigePoint[SaveManager.playerData.publicData.currentRoom];
			}
			else if (type == GlobalPanelType.Gem) {
				return SaveManager.playerData.privateData.totalGems;
			}		
		}
		else {
			return globalPanelBase.totalValue;
		}
		return 0;
	}


	protected void CheckToSetPanelToNullImmediate() {
		if (globalPanelBase == null) {
			return;
		}
		
		if (globalPanelBase.setToNull == true)
		{
			globalPanelBase.setToNull = false;
			globalPanelBase.SetPanelToNull(true);
		}
	}

	/// <summary>
	/// return true if new panel is set
	/// </summary>
	protected bool CheckToSetNewPanelmmediate() {
		if (globalPanelBase == null) {
			return false;
		}
		
		if (globalPanelBase.newPanelToSet != null)
		{
			globalPanelBase.SetPanel(globalPanelBase.newPanelToSet, true, true);
            if (globalPanelBase != null) {
                globalPanelBase.newPanelToSet = null;
            }
			return true;
		}
		return false;
	}

	private void OnDestroy() {
		
		// During quit the tween kill is skipped.
		if (Core.isQuitting == true) {
			return;
		}
		
		text.DOKill();
	}
}
