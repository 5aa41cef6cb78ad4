// Stand-in for UnityEngine.UI.GraphicRaycaster (its presence and enabled flag only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
