using UnityEngine;

/// <summary>
/// The player of a level. Its statics outlive the scene reloads that follow each death, so the
/// scripts around the level read the run's state here: practice, death, the keys collected and the
/// random death sound. TSPlayer, the built-in levels' controller, keeps its state in the same place.
/// </summary>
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

	// The run below is what the level editor's playtest drives.

	/// <summary>
	/// World units run a second: the editor places music lines 5 units a song second apart, so the
	/// player crosses each line as the song reaches it.
	/// </summary>
	[SerializeField] private float runSpeed = 5f;

	private bool isRunning;

	[Tooltip("Set on a level's own player, which runs from where it stands as the level starts; the editor's playtest starts and stops its runner itself")]
	[SerializeField] private bool runFromStart;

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
		transform.position = start;
		isDead = false;
		isRunning = true;
	}

	public void EndRun()
	{
		isRunning = false;
	}

	/// <summary>
	/// Runs on scaled time, so a paused playtest holds the player.
	/// </summary>
	private void Update()
	{
		if (isRunning)
		{
			transform.position += Vector3.right * runSpeed * Time.deltaTime;
		}
	}
}
