using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prestige counter of the decor scene: the current room's points, a bar toward the room's
/// maximum and a badge while a prestige reward can be claimed.
/// </summary>
public class PrestigePanelController : GlobalPanelController
{
    public Image progressFill;
    public GameObject rewardBadge;

    void Awake()
    {
        type = GlobalPanelType.Prestige;
    }

    public void UpdateView()
    {
        UpdateValueToActualTotalValue();
        int room = SaveManager.playerData.publicData.currentRoom;
        progressFill.fillAmount = (float)Core.Instance.prestigeManager.GetValue(room) / Core.Instance.prestigeManager.GetMaxPoints(room);
        rewardBadge.SetActive(Core.Instance.prestigeManager.CanClaimReward());
    }
}
