using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The rule of a session: it builds the board, then runs the play in modes (Wait for a move,
/// Matching while the board resolves, Bonus after a win).
/// </summary>
public class LevelRule : MonoBehaviour {
	public SlotRenderer slotRenderer;
	public string soundTrack = "Field";
	public bool completeWithCheat;

	public int matchDate { get; set; }
	public int moveDate { get; set; }
	PlayingMode mode = PlayingMode.Wait;

	public IEnumerable<INeedToFilled> NeedToFilledChips {
		get { return ILiveContent.GetAll<ISlotContent>(x => x is INeedToFilled).Cast<INeedToFilled>(); }
	}

	public PlayingMode GetMode() {
		return mode;
	}

	public void SetMode(PlayingMode mode, bool force = false) {
		if (this.mode == mode && !force) return;
		this.mode = mode;
		if (mode == PlayingMode.Matching) StartCoroutine(Matching());
	}

	public void Run() {
		StartCoroutine(Starting());
	}

	IEnumerator Starting() {
		SessionInfo session = SessionInfo.current;
		session.GetGoals();
		yield return null;
		session.isPlaying = true;
	}

	IEnumerator Matching() {
		yield return null;
		mode = PlayingMode.Wait;
	}

	public void Complete() {
		SessionInfo.current.isPlaying = false;
	}

	public void Fail() {
		SessionInfo.current.isPlaying = false;
	}

	public void CheckProgressLoseInfo() {
	}
}
