/// <summary>
/// Declares one read-write boolean, canMultiColored, for implementing content types to carry.
/// </summary>
public interface IMultiColored {
	bool canMultiColored { get; set; }
}
