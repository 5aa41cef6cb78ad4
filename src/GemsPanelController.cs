
/// <summary>
/// Keeps a gem counter panel in step with the gems manager: while enabled it listens to the
/// display-updated event and snaps the shown value to the saved total each time that event fires.
/// Add taps open the buy shop. On disable, unless the game is quitting, it unsubscribes and then
/// fires the event once for the listeners that remain.
/// </summary>
public class GemsPanelController : GlobalPanelController {

	public override void OnEnable() {
		GemsManager gm = Singleton<Core>.Instance.gemsManager;
		gm.OnDisplayUpdated += OnDisplayUpdatedHandler;
		base.OnEnable();
	}

	public void OnDisable() {
		
		if (Core.isQuitting == true) {
			return;
		}
		
		GemsManager gm = Singleton<Core>.Instance.gemsManager;
		gm.OnDisplayUpdated -= OnDisplayUpdatedHandler;
		if (Singleton<Core>.Instance.gemsManager.OnDisplayUpdated != null) {
			Singleton<Core>.Instance.gemsManager.OnDisplayUpdated();	
		}
	}

	private void OnDisplayUpdatedHandler() {
		UpdateValueToActualTotalValue();
		OnCompleteUpdateValue();
	}

	public void OnTappedAdd() {
		Singleton<Core>.Instance.gemsManager.ShowBuyShop(1.0f);
	}

}
