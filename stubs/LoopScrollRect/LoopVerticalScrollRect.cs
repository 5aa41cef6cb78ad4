// Stands in for the LoopScrollRect package's LoopVerticalScrollRect: a vertical LoopScrollRect.
namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect { }
}
