// Stand-in for UnityEngine.UI.GraphicRaycaster (its presence and enabled flag only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
