using System.Collections;
using Google2u;

/// <summary>
/// An in-level booster: picked from the booster bar, it runs its Logic on the board (usually after
/// the player picks a slot) and costs one of its items when used.
/// </summary>
public abstract class IMultipleUseBooster : IBooster {
	public virtual string FirstMessage() {
		return FirstMessageLocalizedKey();
	}

	public string FirstMessageLocalizedKey() {
		return BoosterData.Instance.Rows.Find(x => x._Name == itemID.ToString())._UsageInfo;
	}

	public abstract IEnumerator Logic();

	public bool IsCanceled() {
		return BoosterAssistant.main.canceled;
	}
}
