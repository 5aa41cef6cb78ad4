namespace Assets.Scripts.Interfaces
{
    /// <summary>
    /// A buy control that ignores clicks while a purchase is in progress.
    /// </summary>
    public interface IBlockClick
    {
        bool isBlockClick { get; set; }
    }
}
