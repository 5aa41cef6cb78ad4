/// <summary>
/// A piece's sound player. The board has no audio of its own here: clips are named, not played.
/// </summary>
public class ContentSound {
	public void Play(string clip) {
	}
}
