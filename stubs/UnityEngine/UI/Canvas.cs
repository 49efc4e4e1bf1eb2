// Stand-in for the Unity engine's Canvas: the root of a UI tree. Nothing is drawn, so it holds no state.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
