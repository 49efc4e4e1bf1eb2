using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A section marker of a created level: a vertical line on the grid at the song time it stands for
/// (5 units a second). It carries the effects that start at it (background, animations, particle
/// colour, slow motion) as indexes into the ScriptableObjectController's organizers, and reports the
/// player crossing it through the threshold action. In the editor's Edit mode a click on it removes
/// it, picks it up to be moved, or opens its effects menu.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class MusicLine : MonoBehaviour
{
	[Tooltip("The drawn line; its colour marks the player start")]
	[SerializeField] private Image lineImage;
	[Tooltip("Label showing the line's ID")]
	[SerializeField] private Text idLabel;
	[Tooltip("Area on each side of the line where no other line may be moved")]
	[SerializeField] private GameObject invalidRect;
	[Tooltip("Half the width of the area where no other line may be, in world units")]
	[SerializeField] private float invalidHalfWidth = 5f;

	private int ID;
	private float timeSpawned;
	private float duration;
	private bool isPlayerStart;
	private bool canMoveHorizontally = true;
	private Action<MusicLine> thresholdAction;

	// effects, as organizer indexes
	private int backgroundID;
	private int bgAnimationID;
	private int whiteBGAnimationID;
	private int cameraAnimationID;
	private int topSpikeAnimationID;
	private int bottomSpikeAnimationID;
	private Color particleColor = Color.white;
	private bool isSlowMo;
	private ScriptableObjectController organizers;
	private bool isDragging;
	private float positionBeforeDrag;

	public int GetID()
	{
		return ID;
	}

	public void SetID(int id)
	{
		ID = id;
		if (idLabel != null)
		{
			idLabel.text = id.ToString();
		}
	}

	public float GetTimeSpawned()
	{
		return timeSpawned;
	}

	public void SetTimeSpawned(float time)
	{
		timeSpawned = time;
	}

	public float GetDuration()
	{
		return duration;
	}

	public void SetDuration(float value)
	{
		duration = value;
	}

	public bool GetPlayerStartFlag()
	{
		return isPlayerStart;
	}

	public void SetPlayerStartFlag(bool value)
	{
		isPlayerStart = value;
	}

	public Image GetImage()
	{
		return lineImage;
	}

	/// <summary>
	/// The first line stays at the song's start.
	/// </summary>
	public void DisableHorizontalMovement()
	{
		canMoveHorizontally = false;
	}

	/// <summary>
	/// Called with this line when the player crosses it.
	/// </summary>
	public void SetThresholdAction(Action<MusicLine> action)
	{
		thresholdAction = action;
	}

	/// <summary>
	/// A click on the line in Edit mode: in removal mode it removes the line, while the invalid
	/// areas are shown it picks the line up to be moved, and otherwise it opens the line's effects
	/// menu.
	/// </summary>
	private void OnMouseDown()
	{
		LevelManager levelManager = ManagerBehaviour<LevelManager>.Instance;
		CustomLevel level = levelManager.GetActiveCreatedLevel();
		if (level == null || !levelManager.CanProcessInteractiveInput() || level.GetLevelController().GetMode() != LevelController.Mode.Edit)
		{
			return;
		}

		if (level.GetLevelController().GetMusicLineRemovalFlag())
		{
			level.RemoveMusicLine(ID);
		}
		else if (invalidRect != null && invalidRect.activeSelf)
		{
			if (canMoveHorizontally)
			{
				isDragging = true;
				positionBeforeDrag = transform.position.x;
			}
		}
		else
		{
			level.SetCurrentMusicLine(ID);
			UnityEngine.SceneManagement.SceneManager.LoadScene("Music Line Effects", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// A picked-up line follows the mouse across the grid; let go, it stays where the level accepts
	/// it and goes back where it was otherwise.
	/// </summary>
	private void Update()
	{
		if (!isDragging)
		{
			return;
		}
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		float[] bounds = level.GetBoundaries();
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, bounds[0], bounds[2]);
		transform.position = position;

		if (!Input.GetMouseButton(0))
		{
			isDragging = false;
			if (!level.CheckValidLineMove(this))
			{
				position.x = positionBeforeDrag;
				transform.position = position;
			}
			// the invalid areas follow the lines to their new places
			level.DisplayMusicLineInvalRects();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (thresholdAction != null && other.CompareTag("Player"))
		{
			thresholdAction(this);
		}
	}

	/// <summary>
	/// Shows or hides the line and its ID; hidden lines still report the player.
	/// </summary>
	public void ToggleDisplay(bool isVisible)
	{
		if (lineImage != null)
		{
			lineImage.enabled = isVisible;
		}
		if (idLabel != null)
		{
			idLabel.enabled = isVisible;
		}
	}

	/// <summary>
	/// Shows the area around the line where no other line may be moved, cut at the grid's edges.
	/// </summary>
	public void DisplayInvalRects(float minX, float maxX)
	{
		if (invalidRect == null)
		{
			return;
		}
		float left = Mathf.Max(minX, transform.position.x - invalidHalfWidth);
		float right = Mathf.Min(maxX, transform.position.x + invalidHalfWidth);
		invalidRect.transform.position = new Vector3((left + right) * 0.5f, invalidRect.transform.position.y, invalidRect.transform.position.z);
		Vector3 scale = invalidRect.transform.localScale;
		scale.x = right - left;
		invalidRect.transform.localScale = scale;
		invalidRect.SetActive(true);
	}

	public void HideInvalRects()
	{
		if (invalidRect != null)
		{
			invalidRect.SetActive(false);
		}
	}

	/// <summary>
	/// True when the other line stands inside this line's area.
	/// </summary>
	public bool CheckOverlappingRects(MusicLine line)
	{
		return Mathf.Abs(line.transform.position.x - transform.position.x) < invalidHalfWidth;
	}

	public Sprite GetBackground()
	{
		BGColorOrganizer organizer = Organizers() != null ? Organizers().GetBGColorOrganizer() : null;
		return organizer != null && InRange(backgroundID, organizer.GetBackgrounds()) ? organizer.GetBackgrounds()[backgroundID] : null;
	}

	public AnimationClip GetBackgroundAnimation()
	{
		BGAnimationOrganizer organizer = Organizers() != null ? Organizers().GetBGAnimationOrganizer() : null;
		return organizer != null && InRange(bgAnimationID, organizer.GetAnimations()) ? organizer.GetAnimation(bgAnimationID) : null;
	}

	public AnimationClip GetWhiteBackgroundAnimation()
	{
		BGAnimationOrganizer organizer = Organizers() != null ? Organizers().GetWhiteBGAnimationOrganizer() : null;
		return organizer != null && InRange(whiteBGAnimationID, organizer.GetAnimations()) ? organizer.GetAnimation(whiteBGAnimationID) : null;
	}

	public AnimationClip GetCameraAnimation()
	{
		CameraAnimationOrganizer organizer = Organizers() != null ? Organizers().GetCameraAnimationOrganizer() : null;
		return organizer != null && InRange(cameraAnimationID, organizer.GetGameAnimations()) ? organizer.GetAnimation(cameraAnimationID, false) : null;
	}

	public AnimationClip GetTopSpikesAnimation()
	{
		BottomSpikesAnimationOrganizer organizer = Organizers() != null ? Organizers().GetTopSpikesAnimationOrganizer() : null;
		return organizer != null && InRange(topSpikeAnimationID, organizer.GetGameAnimations()) ? organizer.GetAnimation(topSpikeAnimationID, false) : null;
	}

	public AnimationClip GetBottomSpikesAnimation()
	{
		BottomSpikesAnimationOrganizer organizer = Organizers() != null ? Organizers().GetBottomSpikesAnimationOrganizer() : null;
		return organizer != null && InRange(bottomSpikeAnimationID, organizer.GetGameAnimations()) ? organizer.GetAnimation(bottomSpikeAnimationID, false) : null;
	}

	public Color GetParticleColor()
	{
		return particleColor;
	}

	public bool GetSlowMoFlag()
	{
		return isSlowMo;
	}

	// The effects as organizer indexes, set by the music line effects menu.

	public int GetBackgroundID()
	{
		return backgroundID;
	}

	public void SetBackgroundID(int id)
	{
		backgroundID = id;
	}

	public int GetBackgroundAnimationID()
	{
		return bgAnimationID;
	}

	public void SetBackgroundAnimationID(int id)
	{
		bgAnimationID = id;
	}

	public int GetWhiteBackgroundAnimationID()
	{
		return whiteBGAnimationID;
	}

	public void SetWhiteBackgroundAnimationID(int id)
	{
		whiteBGAnimationID = id;
	}

	public int GetCameraAnimationID()
	{
		return cameraAnimationID;
	}

	public void SetCameraAnimationID(int id)
	{
		cameraAnimationID = id;
	}

	public int GetTopSpikesAnimationID()
	{
		return topSpikeAnimationID;
	}

	public void SetTopSpikesAnimationID(int id)
	{
		topSpikeAnimationID = id;
	}

	public int GetBottomSpikesAnimationID()
	{
		return bottomSpikeAnimationID;
	}

	public void SetBottomSpikesAnimationID(int id)
	{
		bottomSpikeAnimationID = id;
	}

	public void SetParticleColor(Color color)
	{
		particleColor = color;
	}

	public void SetSlowMoFlag(bool value)
	{
		isSlowMo = value;
	}

	public MusicLineData GetData(ScriptableObjectController scriptableObjController)
	{
		organizers = scriptableObjController;
		return new MusicLineData(transform.position, ID, backgroundID, bgAnimationID, whiteBGAnimationID, cameraAnimationID,
								 topSpikeAnimationID, bottomSpikeAnimationID, particleColor, isSlowMo, timeSpawned, duration);
	}

	public void CreateFromData(MusicLineData data, ScriptableObjectController scriptableObjController)
	{
		organizers = scriptableObjController;
		transform.position = data.GetPosition();
		SetID(data.GetLevelID());
		backgroundID = data.GetBackgroundID();
		bgAnimationID = data.GetBackgroundAnimationID();
		whiteBGAnimationID = data.GetWhiteBackgroundAnimationID();
		cameraAnimationID = data.GetCameraAnimationID();
		topSpikeAnimationID = data.GetTopSpikeAnimationID();
		bottomSpikeAnimationID = data.GetBottomSpikeAnimationID();
		particleColor = data.GetParticleColor();
		isSlowMo = data.GetSlowMoFlag();
		timeSpawned = data.GetTimeSpawned();
		duration = data.GetDuration();
		// Only the first line is held at the song's start.
		canMoveHorizontally = ID != 1;
	}

	private ScriptableObjectController Organizers()
	{
		if (organizers == null)
		{
			organizers = ManagerBehaviour<LevelManager>.Instance.GetScriptableObjectController();
		}
		return organizers;
	}

	private static bool InRange(int index, Array array)
	{
		return array != null && index >= 0 && index < array.Length;
	}
}
