// Stands in for the LoopScrollRect package's LoopScrollPrefabSource: the Resources path of the cell prefab.
namespace UnityEngine.UI
{
    [System.Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName = "";
    }
}
