using UnityEngine;

/// <summary>
/// The decor scene's button of one tournament while its data is held; tapping it opens that tournament's window.
/// </summary>
public class TournamentButton : MonoBehaviour
{
    public string Id { get; private set; }

    public void Init(string tournamentId)
    {
        Id = tournamentId;
    }

    private void Update()
    {
        // A claimed tournament's data is removed; its button goes with it.
        if (Core.Instance.tournamentManager.GetTournamentData(Id) == null)
        {
            Destroy(gameObject);
        }
    }

    public void OnClick()
    {
        SoundManager.PlaySFX("button_click");
        Core.Instance.windowManager.ShowWindow("Decor/WTournament", Id);
    }
}
