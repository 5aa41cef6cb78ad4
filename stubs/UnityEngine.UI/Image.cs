// Stand-in for UnityEngine.UI.Image: keeps sprite, fill and aspect settings; draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        float fill = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public bool preserveAspect { get; set; }
        /// <summary>
        /// Raw sprite pixels; Unity divides by pixels per unit.
        /// </summary>
        public float preferredWidth => m_Sprite == null ? 0f : m_Sprite.rect.width;

        public void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }
}
