/// <summary>
/// Content with a colour, which CollectionGoal compares to its goal colour.
/// </summary>
public interface IColored {
	ItemColor color { get; set; }
}
