/// <summary>
/// Sound ducking options; DoNotDuck is the only one and the default of PlaySFX.
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck
}
