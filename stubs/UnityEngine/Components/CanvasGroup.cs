// Stand-in for UnityEngine.CanvasGroup: alpha and raycast blocking kept as state.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float a = 1f;

        public float alpha { get => a; set => a = Mathf.Clamp01(value); }
        public bool blocksRaycasts { get; set; } = true;
    }
}
