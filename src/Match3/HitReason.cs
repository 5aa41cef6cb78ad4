/// <summary>
/// Why content was hit; GiftBox reacts only to Matching.
/// </summary>
public enum HitReason {
	Unknown,
	Matching,
	BombExplosion,
	Vacuum
}
