/// <summary>
/// A chip that never falls.
/// </summary>
public interface IAntiGravity {
}
