// Stand-in for the Unity engine's AnimationClip: a name and a length in seconds; it moves nothing.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }
        /// <summary>Not in the engine's API: how a host makes a clip of a given length without curves.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length < 0f ? 0f : length; }

        public float length { get; private set; }
    }
}
