// Stand-in for UnityEngine.UI.Selectable: the interactable flag, target image and sprite swap state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        Image m_Image;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image { get => m_Image != null ? m_Image : (m_Image = GetComponent<Image>()); set => m_Image = value; }
        public SpriteState spriteState { get; set; }

        internal bool CanPress => isActiveAndEnabled && m_Interactable;
    }
}
