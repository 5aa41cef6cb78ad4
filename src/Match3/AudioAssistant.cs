/// <summary>
/// The match-3 music player: the track of the current page and whether the player muted music.
/// </summary>
public class AudioAssistant : MonoBehaviourAssistant<AudioAssistant> {
	public string track { get; private set; }
	public bool mute { get; private set; }

	public void PlayMusic(string soundTrack) {
		track = soundTrack;
	}

	public void UpdateMuteStatus() {
		mute = SaveManager.playerData.muteMusic;
	}
}
