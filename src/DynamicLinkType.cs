/// <summary>
/// Kinds of dynamic link; NONE, value zero, is the default.
/// </summary>
public enum DynamicLinkType
{
    NONE,
    INVITE_FRIEND,
    GIFT
}
