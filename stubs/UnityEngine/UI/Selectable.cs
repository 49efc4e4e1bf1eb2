// Stand-in for the Unity engine's Selectable: the base of UI controls, with interactable and the image it tints.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        bool m_Interactable = true;
        Image m_TargetImage;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // The target graphic as an Image; unset, the Image on the same object, as the editor sets it.
        public Image image
        {
            get { return m_TargetImage != null ? m_TargetImage : GetComponent<Image>(); }
            set { m_TargetImage = value; }
        }

        // Interactable, and no enabled CanvasGroup on this object or above it turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            return true;
        }
    }
}
