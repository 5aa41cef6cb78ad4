/// <summary>
/// Content that the refill may drop in now and then instead of a tile.
/// </summary>
public interface IGeneratedWithProbability {
}
