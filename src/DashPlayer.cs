using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player of a level. Its statics outlive the scene reloads that follow each death, so the
/// scripts around the level read the run's state here: practice, death, the keys collected and the
/// random death sound. TSPlayer, the built-in levels' controller, keeps its state in the same place.
/// </summary>
[RequireComponent(typeof(RunPhysics))]
public class DashPlayer : MonoBehaviour
{
	/// <summary>
	/// True during a practice run: hazards do not kill and keys are not collected. The level
	/// loaders clear it when a normal run starts.
	/// </summary>
	public static bool inPractice = false;

	/// <summary>
	/// True from the moment the player dies until the scene reloads; the pause menu stays shut.
	/// </summary>
	public static bool isDead = false;

	/// <summary>
	/// While set, Escape and the B button do not open the pause menu.
	/// </summary>
	public static bool playBool = false;

	/// <summary>
	/// True while the player runs inside the level editor's playtest; leaving the editor clears it.
	/// </summary>
	public static bool isEditorPiece = false;

	/// <summary>
	/// Set by the secret keys on contact; the end-of-level screen reads and clears them.
	/// </summary>
	public static bool secretKeyBool = false;

	public static bool secretDemonKeyBool = false;

	/// <summary>
	/// The death sound picked at random (0 to 16) when "CurrentDeathSound" is 17; rolled at each
	/// death.
	/// </summary>
	public static int randomInt = 0;

	/// <summary>
	/// Deaths in the current run of a level; the end-of-level screen sets it back to 0 when the player
	/// leaves or restarts the level.
	/// </summary>
	public static int deathInt = 0;

	// The vehicle set-up below is what DownloadedLevel calls when it builds a level.

	/// <summary>
	/// Flappy vehicle: a tap teleports up instead of flapping.
	/// </summary>
	public static bool flappyTeleport = false;

	/// <summary>
	/// Board vehicle: the board may jump a second time in the air.
	/// </summary>
	public static bool doubleJump = false;

	/// <summary>
	/// The vehicles a level can give the player.
	/// </summary>
	public enum Vehicle { None, Board, Flappy, Spaceship, FlyingCar }

	/// <summary>
	/// True while the player runs without a vehicle.
	/// </summary>
	public bool normalMode = true;

	public Vehicle vehicle = Vehicle.None;

	public void boardFunc()
	{
		SetVehicle(Vehicle.Board);
	}

	public void flappyFunc()
	{
		SetVehicle(Vehicle.Flappy);
	}

	public void spaceshipFunc()
	{
		SetVehicle(Vehicle.Spaceship);
	}

	public void flyingcarFunc()
	{
		SetVehicle(Vehicle.FlyingCar);
	}

	private void SetVehicle(Vehicle choice)
	{
		vehicle = choice;
		normalMode = choice == Vehicle.None;
	}

	// The run below: a level's own player runs from its start, and the level editor's playtest starts
	// and stops its runner.

	/// <summary>
	/// World units run a second: the editor places music lines 5 units a song second apart, so the
	/// player crosses each line as the song reaches it.
	/// </summary>
	[SerializeField] private float runSpeed = 5f;

	// Jumps and falls as TSPlayer's: gravity 35, a board jump of 12, a flap of 10.
	private float gravity = 35f;

	private float boardJumpHeight = 12f;

	private float flapJumpHeight = 10f;

	// How far a flappy teleport tap moves the player up.
	private float teleportHeight = 2f;

	private Vector2 amountToMove;

	private RunPhysics playerPhysics;

	private bool isRunning;

	private bool isHolding;

	private bool usedDoubleJump;

	private Vector3 runStart;

	[Tooltip("Set on a level's own player, which runs from where it stands as the level starts; the editor's playtest starts and stops its runner itself")]
	[SerializeField] private bool runFromStart;

	[Tooltip("Plays the death sound")]
	[SerializeField] private PlayAudioDash audioDash;

	private void Awake()
	{
		playerPhysics = GetComponent<RunPhysics>();
	}

	private void Start()
	{
		if (runFromStart)
		{
			BeginRun(transform.position);
		}
	}

	/// <summary>
	/// Starts running to the right from the position.
	/// </summary>
	public void BeginRun(Vector3 start)
	{
		transform.position = runStart = start;
		amountToMove = Vector2.zero;
		isDead = false;
		isRunning = true;
	}

	public void EndRun()
	{
		isRunning = false;
	}

	/// <summary>
	/// Runs on scaled time, so a paused playtest holds the player. As TSPlayer, the run to the
	/// right goes through obstacles' sides; RunPhysics stops a fall on the floor or a solid.
	/// </summary>
	private void Update()
	{
		if (isRunning)
		{
			transform.position += Vector3.right * runSpeed * Time.deltaTime;
			amountToMove.y = isHolding && (vehicle == Vehicle.Spaceship || vehicle == Vehicle.FlyingCar) ? flapJumpHeight : amountToMove.y - gravity * Time.deltaTime;
			playerPhysics.Move(amountToMove * Time.deltaTime, 1f);
			if (playerPhysics.grounded)
			{
				usedDoubleJump = false;
			}
		}
	}

	/// <summary>
	/// No vehicle and the board jump from the ground (the board once more in the air with
	/// doubleJump); the flappy vehicle flaps, or teleports up with flappyTeleport; the spaceship
	/// and the flying car rise while held.
	/// </summary>
	public void PointerDown()
	{
		isHolding = true;
		if (!isRunning)
		{
			return;
		}
		if (vehicle == Vehicle.Flappy && flappyTeleport)
		{
			transform.position += Vector3.up * teleportHeight;
			amountToMove.y = 0f;
		}
		else if (vehicle == Vehicle.Flappy)
		{
			amountToMove.y = flapJumpHeight;
		}
		else if ((vehicle == Vehicle.None || vehicle == Vehicle.Board) && (playerPhysics.grounded || (doubleJump && !usedDoubleJump)))
		{
			usedDoubleJump = !playerPhysics.grounded;
			amountToMove.y = boardJumpHeight;
		}
	}

	public void PointerUp()
	{
		isHolding = false;
	}

	/// <summary>
	/// A hazard kills the player unless in practice.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "Respawn" && !inPractice && !isDead && isRunning)
		{
			StartCoroutine(GameOver());
		}
	}

	/// <summary>
	/// As TSPlayer's: half speed for 0.5 s, then a downloaded level reloads, which counts a try; in
	/// the editor's playtest the run starts again from its start, through the editor's own reset.
	/// </summary>
	private IEnumerator GameOver()
	{
		isDead = true;
		isRunning = false;
		deathInt++;
		randomInt = Random.Range(0, 17);
		audioDash.PlayDeathSound();
		UIEditorMode editor = isEditorPiece ? ManagerBehaviour<LevelManager>.Instance.GetUIController().GetComponent<UIEditorMode>() : null;
		if (editor != null)
		{
			editor.DisablePlaytestButtons();
		}
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 1f;
		isDead = false;
		if (editor == null)
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		// a Stop during the death ends the playtest; the run is not started again
		else if (ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().IsPlaytesting)
		{
			editor.ResetPlaytestForVerification();
			BeginRun(runStart);
			editor.StartPlaytesting();
		}
	}
}
