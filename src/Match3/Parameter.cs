/// <summary>
/// One value of a level entry's parameter bag; enums are kept as their int.
/// </summary>
public class Parameter {
	public int Int { get; set; }
	public bool Bool { get; set; }
	public string String { get; set; }

	public ItemColor ItemColor {
		get { return (ItemColor) Int; }
		set { Int = (int) value; }
	}

	public Direction Direction {
		get { return (Direction) Int; }
		set { Int = (int) value; }
	}
}
