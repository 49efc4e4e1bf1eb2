using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The playtest side of the editor, on the "UI Controller": the progress bar, the player shown at
/// the start line and run through a playtest, the effects a crossed music line brings, the goal
/// after the last line, the level's extra options (spike design)
/// applied to the playtest scenery, and the verification run's result.
/// </summary>
public class UIPlaytestMode : MonoBehaviour
{
	[Tooltip("Progress through the level during a playtest, in song seconds")]
	[SerializeField] private Slider progressBar;
	[Tooltip("Obstacles right of this collider start hidden in a verification run")]
	[SerializeField] private BoxCollider2D fadeInCollider;
	[Tooltip("The playtest player, shown at the player start in the editor")]
	[SerializeField] private GameObject player;
	[Tooltip("Background the music lines change")]
	[SerializeField] private SpriteRenderer background;
	[Tooltip("Plays the background animations")]
	[SerializeField] private Animation backgroundAnimator;
	[Tooltip("Plays the camera animations")]
	[SerializeField] private Animation cameraAnimator;
	[Tooltip("Spike row along the top of the playtest scenery")]
	[SerializeField] private GameObject topSpikeContainer;
	[Tooltip("Spike row along the bottom of the playtest scenery")]
	[SerializeField] private GameObject bottomSpikeContainer;
	[Tooltip("A point ahead of the player, on the camera; the goal appears there after the last line")]
	[SerializeField] private GameObject obstacleSpawnPoint;
	[Tooltip("The goal that ends a playtest when the player reaches it")]
	[SerializeField] private GameObject endLevelPrefab;

	private bool isVerifying;
	private bool normalKeyCollected, demonKeyCollected;
	private bool reachedLastLine;
	private Color particleColor = Color.white;
	private GameObject spawnedLevelEnd;
	private Sprite editorBackground;

	private void Awake()
	{
		LevelManager.OnVerificationStart += BeginVerification;
		LevelManager.OnLevelCreated += HandOverPlaytestObjects;
		LevelManager.OnPlaytestStart += BeginPlaytestRun;
		LevelManager.OnPlaytestStop += EndPlaytestRun;
		LevelManager.OnExtraOptionsSelected += ApplyExtraOptions;
	}

	private void OnDestroy()
	{
		LevelManager.OnVerificationStart -= BeginVerification;
		LevelManager.OnLevelCreated -= HandOverPlaytestObjects;
		LevelManager.OnPlaytestStart -= BeginPlaytestRun;
		LevelManager.OnPlaytestStop -= EndPlaytestRun;
		LevelManager.OnExtraOptionsSelected -= ApplyExtraOptions;
	}

	/// <summary>
	/// The created level gets the player and the spawn point its playtests use.
	/// </summary>
	private void HandOverPlaytestObjects()
	{
		ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().SetPlaytestSpecificObjects(player.GetComponent<DashPlayer>(), obstacleSpawnPoint);
	}

	/// <summary>
	/// The player runs from the player start (a verification run from the first line), under the
	/// background the editor had.
	/// </summary>
	private void BeginPlaytestRun()
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		MusicLine start = isVerifying ? level.GetMusicLines()[0] : level.GetPlayerStart();
		editorBackground = background != null ? background.sprite : null;
		player.SetActive(true);
		DashPlayer.isEditorPiece = true;
		Vector3 position = player.transform.position;
		position.x = start.transform.position.x;
		player.GetComponent<DashPlayer>().BeginRun(position);
	}

	/// <summary>
	/// The run ends: the goal goes, the editor's background comes back and the player stands at
	/// the player start again.
	/// </summary>
	private void EndPlaytestRun()
	{
		player.GetComponent<DashPlayer>().EndRun();
		if (spawnedLevelEnd != null)
		{
			Destroy(spawnedLevelEnd);
			spawnedLevelEnd = null;
		}
		if (background != null)
		{
			background.sprite = editorBackground;
		}
		TogglePlayerVisibility();
	}

	/// <summary>
	/// During a playtest the bar follows the song.
	/// </summary>
	private void Update()
	{
		CustomLevel level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
		if (level != null && level.IsPlaytesting)
		{
			progressBar.value = level.GetComponent<AudioSource>().time;
		}
	}

	/// <summary>
	/// A verification run starts with no keys collected and runs from the first line.
	/// </summary>
	private void BeginVerification(bool madeItToGoal, bool bothKeysCollected)
	{
		isVerifying = true;
		ClearKeyVerificationFlags();
		GetComponent<UIEditorMode>().StartPlaytesting();
	}

	/// <summary>
	/// The bar runs from 0 to the last line's song time.
	/// </summary>
	public void SetUpProgressBar(float lastLineTime)
	{
		reachedLastLine = false;
		progressBar.minValue = 0f;
		progressBar.maxValue = lastLineTime;
		progressBar.value = 0f;
	}

	public bool GetVerificationFlag()
	{
		return isVerifying;
	}

	public BoxCollider2D GetFadeInCollider()
	{
		return fadeInCollider;
	}

	/// <summary>
	/// Applies what a crossed music line carries; a missing effect leaves the current one.
	/// </summary>
	public void ReflectChange(bool isLastLine, Sprite bgColor, AnimationClip bgAnimation, AnimationClip whiteBGAnimation, AnimationClip cameraAnimation,
							  Color particleColor, GameObject obj, AnimationClip topSpikesAnimation, AnimationClip bottomSpikesAnimation, bool isSlowMoLine)
	{
		reachedLastLine = isLastLine;
		this.particleColor = particleColor;
		if (bgColor != null && background != null)
		{
			background.sprite = bgColor;
		}
		PlayClip(backgroundAnimator, bgAnimation);
		PlayClip(cameraAnimator, cameraAnimation);
		PlayClip(topSpikeContainer != null ? topSpikeContainer.GetComponent<Animation>() : null, topSpikesAnimation);
		PlayClip(bottomSpikeContainer != null ? bottomSpikeContainer.GetComponent<Animation>() : null, bottomSpikesAnimation);

		// after the last line the goal appears ahead of the player
		if (isLastLine && spawnedLevelEnd == null && endLevelPrefab != null)
		{
			spawnedLevelEnd = Instantiate(endLevelPrefab);
			spawnedLevelEnd.transform.position = new Vector3(obstacleSpawnPoint.transform.position.x, 0f, 0f);
		}
	}

	private static void PlayClip(Animation animator, AnimationClip clip)
	{
		if (animator != null && clip != null)
		{
			animator.clip = clip;
			animator.Play();
		}
	}

	/// <summary>
	/// Puts the level's extra options into the playtest scenery: the spike rows take the chosen
	/// design, in the places of the old rows.
	/// </summary>
	public void ApplyExtraOptions()
	{
		SpikeRowDesignPairs design = GetComponent<UIEditorMode>().GetSpikeRowDesignPair();
		if (design == null || topSpikeContainer == null || design.GetTopSpikeRowDesign() == null)
		{
			return;
		}
		// A row already built from this design keeps its name plus "(Clone)".
		if (!topSpikeContainer.name.Contains(design.GetTopSpikeRowDesign().name))
		{
			topSpikeContainer = ReplaceRow(topSpikeContainer, design.GetTopSpikeRowDesign());
			bottomSpikeContainer = ReplaceRow(bottomSpikeContainer, design.GetBottomSpikeRowDesign());
		}
	}

	private static GameObject ReplaceRow(GameObject oldRow, GameObject design)
	{
		GameObject newRow = Instantiate(design);
		newRow.transform.SetParent(oldRow.transform.parent);
		newRow.transform.position = oldRow.transform.position;
		Destroy(oldRow);
		return newRow;
	}

	/// <summary>
	/// Shows the player standing at the level's player start, or hides it when there is none.
	/// </summary>
	public void TogglePlayerVisibility()
	{
		MusicLine start = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetPlayerStart();
		player.SetActive(start != null);
		if (start != null)
		{
			Vector3 position = player.transform.position;
			position.x = start.transform.position.x;
			player.transform.position = position;
		}
	}

	/// <summary>
	/// Ends a verification run: the result, with the keys the player touched, goes to LevelManager's
	/// verification end.
	/// </summary>
	public void EvaluateVerificationResults(bool madeItToGoal)
	{
		if (isVerifying)
		{
			isVerifying = false;
			normalKeyCollected = DashPlayer.secretKeyBool;
			demonKeyCollected = DashPlayer.secretDemonKeyBool;
			ManagerBehaviour<LevelManager>.Instance.ProcessLevelVerificationEnd(madeItToGoal, normalKeyCollected && demonKeyCollected);
		}
	}

	public void PerformVerificationReset()
	{
		ClearKeyVerificationFlags();
		progressBar.value = 0f;
	}

	public void ClearKeyVerificationFlags()
	{
		normalKeyCollected = demonKeyCollected = false;
		DashPlayer.secretKeyBool = DashPlayer.secretDemonKeyBool = false;
	}
}
