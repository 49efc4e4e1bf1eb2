// Stand-in for the Unity engine's CanvasGroup: alpha, interactable and blocksRaycasts for a UI subtree.
// Selectable.IsInteractable reads interactable from the groups above a control.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp(value, 0f, 1f); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
