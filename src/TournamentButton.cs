using UnityEngine;

/// <summary>
/// The decor scene's button of one tournament; tapping it opens that tournament's window.
/// </summary>
public class TournamentButton : MonoBehaviour
{
    public string Id { get; private set; }

    public void Init(string tournamentId)
    {
        Id = tournamentId;
    }

    public void OnClick()
    {
        SoundManager.PlaySFX("button_click");
        Core.Instance.windowManager.ShowWindow("Decor/WTournament", Id);
    }
}
