using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Anything that sits in a slot: a chip, a block over it or a modifier. A hit destroys destroyable
/// content (or peels one layer off layered content); other content only reports the hit.
/// </summary>
public abstract class ISlotContent : ILiveContent {
	public static List<ISlotContent> gravityLockers = new List<ISlotContent>();
	public static List<ISlotContent> targetCollectionLockers = new List<ISlotContent>();

	public Slot slot { get; set; }
	public HitReason hitReason { get; set; }
	public bool destroying { get; private set; }
	public int layerDecreasedDate { get; set; } = -1;

	public IColored colored { get { return this as IColored; } }
	public IDestroyable destroyable { get { return this as IDestroyable; } }
	public bool isActiveContent { get { return slot && slot.isActiveSlot; } }
	/// <summary>
	/// Empty for the plain tile, the prefab name for every other piece.
	/// </summary>
	public string shortName { get { return this is IDefaultSlotContent ? string.Empty : name; } }

	ContentSound _sound;
	public ContentSound sound {
		get {
			if (_sound == null) _sound = new ContentSound();
			return _sound;
		}
	}

	Animation _animator;
	public Animation animator {
		get {
			if (!_animator) _animator = GetComponent<Animation>();
			if (!_animator) _animator = gameObject.AddComponent<Animation>();
			return _animator;
		}
	}

	public void Setup(Slot slot) {
		slot.AttachContent(this);
		transform.SetParent(slot.transform);
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Takes the content off the board at once, with no destroy events.
	/// </summary>
	public void Hide() {
		Kill();
	}

	public override void Kill() {
		Detach();
		base.Kill();
	}

	void Detach() {
		foreach (Slot s in Slot.all.Values) {
			if (s.chip == this) s.chip = null;
			if (s.block == this) s.block = null;
			s.modifiers.Remove(this as ISlotModifier);
		}
	}

	public virtual int Hit(HitReason reason) {
		if (destroying) return 0;
		hitReason = reason;
		IDestroyable destroyable = this.destroyable;
		if (destroyable == null || !destroyable.canDestroy) {
			Project.onUndestroyableContentHit.Invoke(this);
			return 0;
		}
		ILayered layered = this as ILayered;
		if (layered != null && layered.layer > 1) {
			layered.layer--;
			layered.OnChangeLayer(layered.layer);
			return layered.destroyLayerReward;
		}
		StartCoroutine(_Destroying(false));
		return destroyable.destroyReward;
	}

	/// <summary>
	/// The destroy sequence: the prepare event, the piece's own Destroying (skipped when immediate),
	/// OnEndDestroying, the destroyed event, then the slot is cleared and the piece killed.
	/// </summary>
	protected IEnumerator _Destroying(bool immediate) {
		if (destroying) yield break;
		destroying = true;
		Project.onSlotContentPrepareToDestroy.Invoke(this);
		if (!immediate && destroyable != null)
			yield return StartCoroutine(destroyable.Destroying());
		OnEndDestroying();
		Project.onSlotContentDestroyed.Invoke(this);
		Kill();
	}

	public virtual void OnEndDestroying() {
	}

	public virtual bool CanItContainChip() {
		return false;
	}

	public abstract void Serialize(XElement xContent);

	public abstract void Deserialize(XElement xContent, SlotContent slotContent);

	public static void Repaint(ISlotContent content, ItemColor color) {
		if (content.colored == null) return;
		if (color != ItemColor.Unknown) content.colored.color = color;
		foreach (SpriteHelper helper in content.GetComponentsInChildren<SpriteHelper>(true))
			helper.SetTexture(content, helper.renderer ? helper.renderer.sprite : null);
	}

	public void Repaint(ItemColor color) {
		Repaint(this, color);
	}

	public bool EqualContent(ISlotContent other) {
		return other && other.name == name;
	}
}
