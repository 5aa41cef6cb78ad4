using System.Collections;

/// <summary>
/// Runs the booster the player picked: it shows the booster's message, runs its logic, spends one
/// of its items when it was used, and lets the board settle.
/// </summary>
public class BoosterAssistant : MonoBehaviourAssistant<BoosterAssistant> {
	public bool logicIsPlaying { get; set; }
	public IBooster boosterMode { get; set; }
	public bool canceled { get; private set; }

	void Update() {
		SessionInfo session = SessionInfo.current;
		if (session == null || !session.boosterSelected || boosterMode) return;
		session.boosterSelected = false;
		if (session.mBooster is IMultipleUseBooster && session.rule.GetMode() == PlayingMode.Wait)
			StartCoroutine(Using(Content.Emit((IMultipleUseBooster) session.mBooster)));
	}

	IEnumerator Using(IMultipleUseBooster booster) {
		canceled = false;
		logicIsPlaying = false;
		boosterMode = booster;
		BoosterUI.main.SetMessage(booster.FirstMessage());
		yield return StartCoroutine(BoosterUI.main.Show());
		yield return StartCoroutine(booster.Logic());
		yield return StartCoroutine(BoosterUI.main.Hide());
		BoosterUI.main.ResetCancelBtn();
		if (logicIsPlaying && !canceled) {
			Core.Instance.amuletsManager.DecreaseCurrentAmuletOwned(booster.itemID);
			ItemCounter.RefreshAll();
			SessionInfo.current.rule.SetMode(PlayingMode.Matching, true);
		}
		booster.Kill();
	}

	public void Cancel() {
		canceled = true;
	}
}
