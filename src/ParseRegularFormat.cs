/// <summary>
/// Formats for parsing a regular item: plain, or with an amount.
/// </summary>
public enum ParseRegularFormat
{
    Normal,
    NormalWithAmount
}
