/*
 * A target counter whose color setter also recolors every SetSpriteColor component beneath it,
 * including inactive ones.
 */
using UnityEngine;
using Yurowm.GameCore;
using Facebook.Unity;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class TargetCounterColor : TargetCounter {
	ItemColor _color;
	public ItemColor color {
		get {
			return _color;
		}
		set {
			_color = value;
			foreach(var i in transform.GetComponentsInChildren<SetSpriteColor>(true))
				i.SetColor(_color, false);
		}
	}
}
