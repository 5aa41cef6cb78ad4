/// <summary>
/// A tile that matches like any other but never breaks the obstacles beside it.
/// </summary>
public class StoneChip : SimpleChip {
}
