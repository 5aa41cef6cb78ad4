/// <summary>
/// Has no named members, so its default value zero is unnamed.
/// </summary>
public enum CooldownID
{
}
