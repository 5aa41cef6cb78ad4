/// <summary>
/// Content with a settable canCollect flag for hit collection.
/// </summary>
public interface IHitCollectDestroyable {
	bool canCollect { get; set; }
}
