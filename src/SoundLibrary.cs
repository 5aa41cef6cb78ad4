/// <summary>
/// Names of sound effects, kept in a nested enumeration.
/// </summary>
public static class SoundLibrary
{
    public enum SFXSound
    {
        button_click
    }
}
