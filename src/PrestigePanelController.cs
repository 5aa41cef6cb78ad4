using UnityEngine;

/// <summary>
/// The prestige counter of the decor scene: the current room's points.
/// </summary>
public class PrestigePanelController : GlobalPanelController
{
    void Awake()
    {
        type = GlobalPanelType.Prestige;
    }

    public void UpdateView()
    {
        UpdateValueToActualTotalValue();
    }
}
