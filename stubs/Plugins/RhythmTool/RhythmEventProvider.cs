// Stand-in for the RhythmTool asset's event provider, which passes beat and onset events to listeners. The
// game only declares a field of this type, so it holds nothing.
using UnityEngine;

public class RhythmEventProvider : MonoBehaviour
{
}
