/// <summary>
/// Content that a tap ignores.
/// </summary>
public interface INonClickable {
}
