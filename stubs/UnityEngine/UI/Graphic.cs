// Stand-in for the Unity engine's Graphic: the base of the UI's drawn elements, holding a colour on a RectTransform.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        // A UI element lives on a RectTransform; a plain Transform is replaced by one, as the engine's RequireComponent does.
        public RectTransform rectTransform
        {
            get
            {
                if (gameObject == null) return null;
                return transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
            }
        }
    }
}
