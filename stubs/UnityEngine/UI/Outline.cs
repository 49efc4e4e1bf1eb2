// Stand-in for the Unity engine's UI Outline effect: the outline's colour and distance. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        const float MaxEffectDistance = 600f;
        Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                m_EffectDistance = new Vector2(Mathf.Clamp(value.x, -MaxEffectDistance, MaxEffectDistance),
                                               Mathf.Clamp(value.y, -MaxEffectDistance, MaxEffectDistance));
            }
        }
    }
}
