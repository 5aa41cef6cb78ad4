/// <summary>
/// Content facing one of the four Directions, read and set.
/// </summary>
public interface IDirection {
	Direction Direction { get; set; }
}
