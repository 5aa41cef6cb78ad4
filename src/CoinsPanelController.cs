
/// <summary>
/// Keeps a coin counter panel in step with the coins manager: while enabled it listens to the
/// display-updated event and snaps the shown value to the saved total each time that event fires.
/// Add taps open the buy shop. On disable, unless the game is quitting, it unsubscribes and then
/// fires the event once for the listeners that remain.
/// </summary>
public class CoinsPanelController : GlobalPanelController {

	public override void OnEnable() {
		CoinsManager cm = Singleton<Core>.Instance.coinsManager;
		cm.OnDisplayUpdated += OnDisplayUpdatedHandler;
		base.OnEnable();
	}

	public void OnDisable() {
		
		if (Core.isQuitting == true) {
			return;
		}
		
		CoinsManager cm = Singleton<Core>.Instance.coinsManager;
		cm.OnDisplayUpdated -= OnDisplayUpdatedHandler;
		if (Singleton<Core>.Instance.coinsManager.OnDisplayUpdated != null) {
			Singleton<Core>.Instance.coinsManager.OnDisplayUpdated();	
		}
	}

	private void OnDisplayUpdatedHandler() {
		UpdateValueToActualTotalValue();
		OnCompleteUpdateValue();
	}

	public void OnTappedAdd() {
		Singleton<Core>.Instance.coinsManager.ShowBuyShop(1.0f);
	}

}
