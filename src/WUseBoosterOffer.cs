/*
 * Shows the given booster's icon, adds it to LevelData.usedBoosterID so the retry window starts
 * with it selected, and logs the offer. OK closes this window, then opens the retry window.
 */
using Google2u;
using UnityEngine.UI;

/// <summary>
/// Displays the used boosters notification before entering a level.
/// </summary>
public class WUseBoosterOffer : WindowBase {
    public Image icon;

    public override void InitWithData(object data) {
        BoosterDataRow dataRow = (BoosterDataRow) data;

        icon.sprite = Core.Instance.iconsAtlas[dataRow._Sprite];
        // Each call adds the row again, so repeated calls add duplicates.
        LevelData.Instance.usedBoosterID.Add(dataRow);

        WrapperClass.LogEvent("Show Offer UseBooster");
    }

    public void OnButtonClicked(string btnName) {
        switch (btnName) {
            case "ok":
                Core.Instance.windowManager.CloseActiveWindow(true, () => {
                    Core.Instance.windowManager.ShowWindow("Game/WRetryLevel");
                });
                break;
        }
    }
}
