/// <summary>
/// Empty enumeration; it declares no modes.
/// </summary>
public enum Match3Mode
{
}
