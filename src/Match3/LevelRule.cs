using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using UnityEngine;

/// <summary>
/// The rule of a session: it builds the board, then runs the play in modes: Wait for a move,
/// Matching while the board resolves (hits, falls, refill, reactions), Bonus after a win. A move is a
/// tap on a group of two or more side-adjacent tiles of one colour; big groups leave a bomb.
/// </summary>
public class LevelRule : MonoBehaviour {
	public SlotRenderer slotRenderer;
	public string soundTrack = "Field";
	public bool completeWithCheat;
	public float fallTime = 0.05f;
	public List<BombMix> bombMixes = new List<BombMix>();

	public int matchDate { get; set; }
	public int moveDate { get; set; }
	PlayingMode mode = PlayingMode.Wait;
	bool matched;

	static readonly Side[] straight = { Side.Top, Side.Bottom, Side.Left, Side.Right };

	public IEnumerable<INeedToFilled> NeedToFilledChips {
		get { return ILiveContent.GetAll<ISlotContent>(x => x is INeedToFilled).Cast<INeedToFilled>(); }
	}

	public PlayingMode GetMode() {
		return mode;
	}

	public void SetMode(PlayingMode mode, bool force = false) {
		if (this.mode == mode && !force) return;
		this.mode = mode;
		if (mode == PlayingMode.Matching) StartCoroutine(Resolving(false));
	}

	public void Run() {
		StartCoroutine(Starting());
	}

	IEnumerator Starting() {
		SessionInfo session = SessionInfo.current;
		session.GetGoals();
		yield return StartCoroutine(FieldAssistant.main.CreateField());
		FieldAssistant.main.TweenOutSlots();
		while (!FieldAssistant.main.initialized) yield return null;
		SessionAssistant.fieldCreated = true;
		session.isPlaying = true;
		ItemCounter.RefreshAll();
		SessionAssistant.main.Continue();
	}

	/// <summary>
	/// The player's move on a slot: a tile of a group of two or more, or a bomb.
	/// </summary>
	public void Tap(Slot slot) {
		if (mode != PlayingMode.Wait || !slot.chip || slot.chip is INonClickable) return;
		if (slot.block && !(slot.block is IClickableBlock)) return;
		if (slot.chip is IBomb) {
			StartCoroutine(Moving(new List<Slot>() { slot }, slot));
			return;
		}
		List<Slot> group = Group(slot);
		if (group.Count >= 2) StartCoroutine(Moving(group, slot));
	}

	static bool Matchable(Slot slot) {
		return slot.chip && slot.chip is SimpleChip && !slot.chip.destroying && (!slot.block || slot.block is IClickableBlock);
	}

	static List<Slot> Group(Slot slot) {
		var group = new List<Slot>();
		if (!Matchable(slot)) return group;
		var queue = new Queue<Slot>();
		queue.Enqueue(slot);
		group.Add(slot);
		while (queue.Count > 0) {
			Slot current = queue.Dequeue();
			foreach (Side side in straight) {
				Slot near = current[side];
				if (near && !group.Contains(near) && Matchable(near) && near.color == slot.color) {
					group.Add(near);
					queue.Enqueue(near);
				}
			}
		}
		return group;
	}

	IEnumerator Moving(List<Slot> group, Slot tapped) {
		mode = PlayingMode.Matching;
		SessionInfo session = SessionInfo.current;
		session.movesCount--;
		moveDate++;
		ItemCounter.RefreshAll();
		foreach (IGameMoveDependable dependable in ILiveContent.GetAll<ISlotContent>(x => x is IGameMoveDependable).Cast<IGameMoveDependable>().ToList())
			yield return StartCoroutine(dependable.OnGameMovesChanged(session.movesCount));

		ItemColor color = tapped.color;
		string bomb = BombFor(group.Count);
		if (tapped.chip is IBomb) {
			Slot partner = straight.Select(x => tapped[x]).FirstOrDefault(x => x && x.chip is IBomb && !x.chip.destroying);
			BombMix mix = partner ? bombMixes.FirstOrDefault(x => x.pair == new Pair<string>(tapped.chip.name, partner.chip.name)) : null;
			if (mix != null) {
				yield return StartCoroutine(Mixing(mix.mix, tapped, partner));
				yield return StartCoroutine(Resolving(true));
				yield break;
			}
			Core.Instance.dialogueManager.DialogueEvent.Invoke("bomb_triggered");
		} else {
			GameStatus.Instance.Add(DestroyStatus(color), group.Count);
			Core.Instance.dialogueManager.DialogueEvent.Invoke("chip_matched");
		}
		var fills = new List<Coroutine>();
		foreach (Slot slot in group) {
			INeedToFilled collector = NeedToFilledChips.OrderByDescending(x => x.Priority).FirstOrDefault(x => x.CanFill(slot.chip));
			if (collector != null && !slot.block) fills.Add(StartCoroutine(collector.Fill(slot.chip)));
			else slot.HitAndScore(HitReason.Matching);
		}
		matchDate++;
		matched = true;
		foreach (Coroutine fill in fills) yield return fill;
		foreach (INeedToFilled full in NeedToFilledChips.Where(x => x.MaxFill > 0 && x.CurrentFill >= x.MaxFill).ToList())
			((ISlotContent) full).slot.HitAndScore(HitReason.Unknown);
		yield return StartCoroutine(WaitForDestroying());
		IChip bombPrefab = bomb != null ? Content.GetPrefab<IChip>(bomb) : null;
		bool generated = bombPrefab && !tapped.chip;
		if (generated) FieldAssistant.main.Add(bombPrefab, tapped, color, true);
		yield return StartCoroutine(Resolving(true));
		// Told once the board has settled, so the new piece is in the cell it fell to.
		if (generated) Core.Instance.dialogueManager.DialogueEvent.Invoke("generated_bomb_landing");
	}

	/// <summary>
	/// Two bombs side by side go off together in the blast their pair has in bombMixes.
	/// </summary>
	IEnumerator Mixing(IChipMix prefab, Slot first, Slot second) {
		Core.Instance.dialogueManager.DialogueEvent.Invoke("bomb_mix_triggered");
		IChipMix mix = Content.Emit(prefab);
		mix.transform.position = second.transform.position;
		mix.Prepare(first.chip, second.chip);
		first.chip.Hide();
		second.chip.Hide();
		matched = true;
		yield return StartCoroutine(mix.Destroying());
		matchDate++;
		Destroy(mix.gameObject);
		yield return StartCoroutine(WaitForDestroying());
	}

	static string BombFor(int count) {
		if (count >= 9) return "BatteryBomb";
		if (count >= 7) return "Bomb";
		if (count >= 5) return Random.Range(0, 2) == 0 ? "HorizontalRocket" : "VerticalRocket";
		return null;
	}

	static Status DestroyStatus(ItemColor color) {
		switch (color) {
			case ItemColor.Green: return Status.destroy_tile_green;
			case ItemColor.Blue: return Status.destroy_tile_blue;
			case ItemColor.Yellow: return Status.destroy_tile_yellow;
			case ItemColor.Purple: return Status.destroy_tile_purple;
			case ItemColor.Cyan: return Status.destroy_tile_cyan;
		}
		return Status.destroy_tile_red;
	}

	IEnumerator WaitForDestroying() {
		while (ISlotContent.gravityLockers.Count > 0 || ILiveContent.Count<ISlotContent>(x => x.destroying) > 0)
			yield return null;
	}

	/// <summary>
	/// Lets the board settle, runs the reactions of the move, then ends the level or waits for the
	/// next move.
	/// </summary>
	IEnumerator Resolving(bool afterMove) {
		yield return StartCoroutine(Gravity());
		if (afterMove) {
			foreach (Reaction reaction in Content.GetPrefabList<Reaction>().OrderBy(x => x.GetPriority()).ToList()) {
				if (reaction.GetReactionType() == ReactionType.Match && !matched) continue;
				IEnumerator react = reaction.React();
				while (react.MoveNext()) {
					if (react.Current is ReactionResult) yield return StartCoroutine(Gravity());
					else yield return react.Current;
				}
			}
			matched = false;
		}
		SessionInfo session = SessionInfo.current;
		if (session.IsCompleteTarget()) Complete();
		else if (session.movesCount <= 0 || session.GetGoals().Any(x => x.IsFailed())) Fail();
		else {
			if (!HasMove()) yield return StartCoroutine(Shuffle());
			mode = PlayingMode.Wait;
		}
	}

	static bool CanReceive(Slot slot) {
		return !slot.chip && (!slot.block || slot.block.CanItContainChip());
	}

	static bool CanFall(Slot slot) {
		return slot.chip && !slot.block && slot.gravity && !(slot.chip is IAntiGravity) && !slot.chip.destroying;
	}

	/// <summary>
	/// Whether a chip will come down to this empty cell from straight above: a piece that does not
	/// fall (a cup, a foam) leaves the cells under it to be filled from the side.
	/// </summary>
	static bool Fed(Slot slot) {
		for (; !slot.generator; slot = slot[Side.Top])
			if (!CanReceive(slot[Side.Top])) return CanFall(slot[Side.Top]);
		return true;
	}

	/// <summary>
	/// Chips fall one cell a step, down or, under a piece that does not fall, down the side; the top
	/// cell of a column makes new chips.
	/// </summary>
	IEnumerator Gravity() {
		while (true) {
			yield return StartCoroutine(WaitForDestroying());
			bool moved = false;
			List<Slot> slots = Slot.allActive.Values.OrderBy(x => x.y).ThenBy(x => x.x).ToList();
			foreach (Slot slot in slots) {
				if (!CanReceive(slot)) continue;
				Slot top = slot[Side.Top];
				if (top && CanFall(top)) {
					Fall(top.chip, slot);
					moved = true;
				} else if (slot.generator) {
					Generate(slot);
					moved = true;
				}
			}
			if (!moved)
				foreach (Slot slot in slots) {
					if (!CanReceive(slot) || slot.generator || CanReceive(slot[Side.Top]) && Fed(slot[Side.Top]) || CanFall(slot[Side.Top])) continue;
					foreach (Side side in new[] { Side.TopLeft, Side.TopRight }) {
						Slot source = slot[side];
						if (source && CanFall(source) && !(source[Side.Bottom] && CanReceive(source[Side.Bottom]))) {
							Fall(source.chip, slot);
							moved = true;
							break;
						}
					}
				}
			foreach (Slot slot in slots)
				if (slot.chip is IDropItem)
					foreach (DropSlot drop in slot.modifiers.OfType<DropSlot>().ToList())
						drop.ItemCollected(slot.chip);
			if (!moved) yield break;
			yield return new WaitForSeconds(fallTime);
		}
	}

	static void Fall(IChip chip, Slot to) {
		chip.slot.chip = null;
		to.chip = chip;
		chip.slot = to;
		chip.transform.SetParent(to.transform);
		chip.transform.localPosition = Vector3.zero;
	}

	static void Generate(Slot slot) {
		IChip prefab = Content.GetPrefab<IChip>("SimpleChip");
		IChip special = Content.GetPrefabList<IChip>().Where(x => x is IGeneratedWithProbability
			&& (!(x is IGeneratedWithCondition) || ((IGeneratedWithCondition) x).GenerationCondition())).GetRandom();
		if (special && Random.value < 0.1f) prefab = special;
		FieldAssistant.main.CreateNewContent(prefab, slot, Vector3.zero, ItemColor.Unknown, true);
	}

	static bool HasMove() {
		return Slot.allActive.Values.Any(x => x.chip is IBomb || Group(x).Count >= 2);
	}

	/// <summary>
	/// With no move left, the tiles' colours are dealt again until a move shows up.
	/// </summary>
	IEnumerator Shuffle() {
		List<SimpleChip> chips = Slot.allActive.Values.Where(Matchable).Select(x => (SimpleChip) x.chip).Distinct().ToList();
		for (int i = 0; i < 10 && !HasMove(); i++)
			foreach (SimpleChip chip in chips)
				ISlotContent.Repaint(chip, SessionInfo.current.colorMask.Values.GetRandom());
		yield return null;
	}

	/// <summary>
	/// The level is won: the progress moves on, the win earns a star for the star box and the score
	/// in coins, and after the win's display a tap on the board's cover goes back to the house.
	/// </summary>
	public void Complete() {
		SessionInfo session = SessionInfo.current;
		if (!session.isPlaying) return;
		session.isPlaying = false;
		mode = PlayingMode.Bonus;
		SessionAssistant.winSessionCounter++;
		PlayerData player = SaveManager.playerData;
		if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
			Core.Instance.tournamentManager.AddProgressIfConditionMet();
			if (LevelData.Instance.HasPassedNormalLeveling) player.privateData.currentChallengingLevel++;
			else player.publicData.currentLevelPlayed++;
			WrapperClass.LogEvent("Level Complete", new Dictionary<string, object>() { { "af_level", session.design.number } });
			if (MovesCollector.Instance.CanPopUpWindow()) MovesCollector.Instance.AddMovesCount(session.movesCount);
			Core.Instance.mondayFundayManager.UpdateQuestStatus(1);
		} else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent) {
			WeeklyEvent.Instance.CompleteLevel();
			EventBypass.Instance.RechargeBypass(1);
		} else {
			player.privateData.levelofthedayComplete = true;
			LevelOfTheDay.Instance.rewardsList.AddRegular();
		}
		player.consecutiveFailCount = 0;
		LevelData.Instance.currentLevelFailCount = 0;
		LevelStar.Instance.IncreaseCounter();
		Core.Instance.coinsManager.Add(session.score, false);
		SaveManager.SaveGame();
		StartCoroutine(Winning(session.score));
	}

	/// <summary>
	/// The won level's display: a normal level first plays the active quest's win (a step up the
	/// Monday Funday bar, cookies into the Whoopee Wednesday jar), then the cover goes back to the house.
	/// </summary>
	IEnumerator Winning(int score) {
		FieldAssistant field = FieldAssistant.main;
		if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
			if (Core.Instance.mondayFundayManager.isActive) StartCoroutine(field.AnimateMondayFunday(null, true));
			if (Core.Instance.whoopeeWednesdayManager.isActive) StartCoroutine(field.AnimateWhoopeeWednesday());
			while (field.isAnimatingMondayFunday || field.isAnimatingWhoopeeWednesday) yield return null;
		}
		field.completeInfoText.text = LeanLocalization.GetTranslationText("complete");
		field.earnedText.text = score.ToString();
		field.quitBlackBG.onClick.AddListener(SessionAssistant.main.Quit);
		foreach (Component shown in new Component[] { field.completeInfoText, field.earnedText, field.quitBlackBG })
			shown.gameObject.SetActive(true);
	}

	public void Fail() {
		mode = PlayingMode.Matching;
		SessionAssistant.main.Lose();
	}

	/// <summary>
	/// Before the player gives up: when the level's tournament, Whoopee Wednesday or Monday Funday
	/// progress would be lost, the progress-lose page shows it first.
	/// </summary>
	public void CheckProgressLoseInfo() {
		if (FieldAssistant.main.tournamentData != null || Core.Instance.whoopeeWednesdayManager.CurrentStep > 0 || Core.Instance.mondayFundayManager.CurrentStep > 0)
			SessionAssistant.main.ShowTournamentOnLoseInfo();
	}
}
