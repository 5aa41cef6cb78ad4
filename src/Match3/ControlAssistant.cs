using System;

/// <summary>
/// The board's input: in Regular mode a tap on a slot is the player's move, in Click mode it goes to
/// onClick (a booster picking its target). While Core blocks input, only the slots it lets through
/// take a tap.
/// </summary>
public class ControlAssistant : MonoBehaviourAssistant<ControlAssistant> {
	public enum ControlMode {
		Regular,
		Click
	}

	public event Action<Slot> onClick = delegate { };
	ControlMode mode = ControlMode.Regular;

	public void ChangeMode(ControlMode mode) {
		this.mode = mode;
	}

	public void Tap(Slot slot) {
		SessionInfo session = SessionInfo.current;
		if (session == null || !session.isPlaying) return;
		// While Core blocks input only the objects on its unblockable lists take a tap.
		if (Core.Instance.blockInput && !Core.Instance.unblockableObjectsNormal.Contains(slot.gameObject)
			&& !Core.Instance.unblockableObjectsUI.Contains(slot.gameObject)) return;
		if (mode == ControlMode.Click) onClick(slot);
		else if (!session.boosterSelected && session.rule.GetMode() == PlayingMode.Wait) session.rule.Tap(slot);
	}
}
