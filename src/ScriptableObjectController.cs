/*
 * Eleven database references are set in the inspector, and each is handed out by its own getter.
 * Nothing here assigns or checks them at run time, so callers get exactly what the scene or level
 * object was saved with.
 */
using UnityEngine;

/// <summary>
/// Holds the editor's ScriptableObject databases, so that saving and loading can turn prefabs,
/// designs, songs and line effects into indexes and back. It sits on the "ScriptableObjects" object
/// of the editor scene and on each downloaded level.
/// </summary>
public class ScriptableObjectController : MonoBehaviour
{
	[Tooltip("Obstacle prefabs by category")]
	[SerializeField] private ObstacleCategorizer obstacleCategorizer;
	[Tooltip("Spike row designs")]
	[SerializeField] private SpikesColorOrganizer spikesColorOrganizer;
	[Tooltip("Songs bundled with the game")]
	[SerializeField] private MusicOrganizer musicOrganizer;
	[Tooltip("Backgrounds a music line can switch to")]
	[SerializeField] private BGColorOrganizer bgColorOrganizer;
	/// <summary>
	/// This slot and the white one below share a type, so Unity will not stop them being swapped in
	/// the inspector. Callers still get whichever asset sits in the slot their getter reads.
	/// </summary>
	[Tooltip("Background animations a music line can play")]
	[SerializeField] private BGAnimationOrganizer bgAnimationOrganizer;
	[Tooltip("White background animations a music line can play")]
	[SerializeField] private BGAnimationOrganizer whiteBGAnimationOrganizer;
	[Tooltip("Camera animations a music line can play")]
	[SerializeField] private CameraAnimationOrganizer cameraAnimationOrganizer;
	/// <summary>
	/// The top row uses the bottom-row organizer type, so this slot takes a
	/// BottomSpikesAnimationOrganizer asset.
	/// </summary>
	[Tooltip("Top spike row animations a music line can play")]
	[SerializeField] private BottomSpikesAnimationOrganizer topSpikesAnimationOrganizer;
	[Tooltip("Bottom spike row animations a music line can play")]
	[SerializeField] private BottomSpikesAnimationOrganizer bottomSpikesAnimationOrganizer;
	[Tooltip("Particle colours a music line can switch to")]
	[SerializeField] private ParticleColorOrganizer particleColorOrganizer;
	[Tooltip("Grounds a level can have")]
	[SerializeField] private GroundOrganizer groundOrganizer;

	public ObstacleCategorizer GetObstacleCategorizer()
	{
		return obstacleCategorizer;
	}

	public SpikesColorOrganizer GetSpikesColorOrganizer()
	{
		return spikesColorOrganizer;
	}

	public MusicOrganizer GetMusicOrganizer()
	{
		return musicOrganizer;
	}

	public BGColorOrganizer GetBGColorOrganizer()
	{
		return bgColorOrganizer;
	}

	public BGAnimationOrganizer GetBGAnimationOrganizer()
	{
		return bgAnimationOrganizer;
	}

	public BGAnimationOrganizer GetWhiteBGAnimationOrganizer()
	{
		return whiteBGAnimationOrganizer;
	}

	public CameraAnimationOrganizer GetCameraAnimationOrganizer()
	{
		return cameraAnimationOrganizer;
	}

	/// <summary>
	/// Returns the top row's set, although the return type is named for the bottom row.
	/// </summary>
	public BottomSpikesAnimationOrganizer GetTopSpikesAnimationOrganizer()
	{
		return topSpikesAnimationOrganizer;
	}

	public BottomSpikesAnimationOrganizer GetBottomSpikesAnimationOrganizer()
	{
		return bottomSpikesAnimationOrganizer;
	}

	public ParticleColorOrganizer GetParticleColorOrganizer()
	{
		return particleColorOrganizer;
	}

	/// <summary>
	/// Like every getter here, this returns the field directly, with no lookup or fallback. A slot
	/// left empty reaches the caller as null.
	/// </summary>
	public GroundOrganizer GetGroundOrganizer()
	{
		return groundOrganizer;
	}
}
