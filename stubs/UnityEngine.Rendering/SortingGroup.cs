// Stand-in for UnityEngine.Rendering.SortingGroup: sorting layer and order kept as state.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }
}
