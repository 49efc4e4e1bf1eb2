/*
 * Drives an auto-running player with three control modes: normal, jetpack and board. FixedUpdate
 * moves the player right by currentSpeed on each physics step and adds gravity to amountToMove,
 * then passes the scaled velocity to RunPhysics, which reports grounded. Triggers tagged for each
 * mode switch the flags and visuals, and PointerDown and PointerUp act according to the current
 * mode. A "Respawn" trigger outside practice runs GameOver, which slows time, stops the player and
 * reloads the scene, while the end-level tags save completion to PlayerPrefs and halt the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//this script attaches to the player
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Guarantees that the GetComponent call in Awake finds a RunPhysics on the same object.
/// </summary>
[RequireComponent(typeof(RunPhysics))]
public class TSPlayer : MonoBehaviour
{

	public AudioSource audioSource;

	public Animation switchPowersAnim;

	public Animation jetpackAnim;

	public Animation boardAnim;

	public GameObject MAINCANVASgameObject;

	public GameObject PRACTICEgameObject;

	public GameObject MUSICgameObject;

	public GameObject AUDIOgameObject;

	public GameObject levelCompleteParticles;

	public GameObject removeMainCanvas;

	public GameObject showLevelComplete;

	public GameObject showJetpack;

	public GameObject showBoard;

	public ParticleSystem deathParticle2;

	public ParticleSystem switchModeParticle;

	public ParticleSystem moveParticle;

	public ParticleSystem flappyJumpParticle;

	/// <summary>
	/// playerSpeed is the base speed and currentSpeed is what FixedUpdate uses, so slowing down and
	/// restoring only touch currentSpeed. Both are static and visible to other code.
	/// </summary>
	public static float playerSpeed = 0f;

	private float gravity = 35f;

	private float flapJumpHeight = 10f;

	private float boardJumpHeight = 12f;

	public static float currentSpeed = 0f;

	public Vector2 amountToMove;

	private RunPhysics playerPhysics;

	private bool normalMode = false;

	private bool flappyMode = false;

	private bool boardMode = false;

	/// <summary>
	/// These statics only forward to DashPlayer, so both classes read and write one shared death,
	/// practice and key state.
	/// </summary>
	public static bool isDead { get { return DashPlayer.isDead; } set { DashPlayer.isDead = value; } }

	public static bool inPractice { get { return DashPlayer.inPractice; } set { DashPlayer.inPractice = value; } }

	public static bool secretKeyBool { get { return DashPlayer.secretKeyBool; } set { DashPlayer.secretKeyBool = value; } }

	private int counter = 0;

	private void Awake()
	{
		if (inPractice)
		{
			PRACTICEgameObject.SetActive(true);
		}
		showJetpack.SetActive(false);
		playerPhysics = GetComponent<RunPhysics>();
	}

	/// <summary>
	/// Each scene load starts in board mode at 0.07 units per physics step, with the music on and
	/// isDead cleared.
	/// </summary>
	private void Start()
	{
		normalMode = false;
		flappyMode = false;
		boardMode = true;
		switchPowersAnim.Play("Board");
		MUSICgameObject.GetComponent<MusicOff>().MusicTurnOn();
		moveParticle.Play();
		playerSpeed = 0.07f;
		currentSpeed = playerSpeed;
		isDead = false;
	}

	private void OnTriggerEnter(Collider c)
	{
		if (c.tag == "NormalMode")
		{
			showJetpack.SetActive(false);
			showBoard.SetActive(false);
			switchPowersAnim.Play("Normal");
			switchModeParticle.Play();
			normalMode = true;
			flappyMode = false;
			boardMode = false;
		}
		if (c.tag == "FlappyMode")
		{
			showJetpack.SetActive(true);
			showBoard.SetActive(false);
			switchPowersAnim.Play("Jetpack");
			switchModeParticle.Play();
			normalMode = false;
			flappyMode = true;
			boardMode = false;
		}
		if (c.tag == "BoardMode")
		{
			showJetpack.SetActive(false);
			showBoard.SetActive(true);
			switchPowersAnim.Play("Board");
			switchModeParticle.Play();
			normalMode = false;
			flappyMode = false;
			boardMode = true;
		}
		// Death triggers are ignored in practice. The isDead check stops a second GameOver from
		// starting if another Respawn trigger is touched during the wait before the reload.
		if (c.tag == "Respawn" && !inPractice)
		{
			switchPowersAnim.Play("DeathAnim");
			// The attempt flag is written only while TriesCounter.countLoads is below 2.
			if (TriesCounter.countLoads < 2)
			{
				PlayerPrefs.SetInt("Level1Attempt", 1);
			}
			counter++;
			if (!isDead && !inPractice)
			{
				StartCoroutine(GameOver());
				moveParticle.Stop();
			}
		}
		// Unlike "EndLevel", this branch also turns on the completion particles and screen, and it
		// records no practice flag.
		if (c.tag == "EndLevel2")
		{
			PlayerPrefs.SetInt("Level2Complete", 1);
			if (TriesCounter.countLoads < 2)
			{
				PlayerPrefs.SetInt("Level2Attempt", 1);
			}
			AUDIOgameObject.GetComponent<PlayAudioDash>().PlayCelebrationSound();
			levelCompleteParticles.SetActive(true);
			audioSource.Stop();
			removeMainCanvas.SetActive(false);
			moveParticle.Stop();
			playerSpeed = 0f;
			currentSpeed = playerSpeed;
			showLevelComplete.SetActive(true);
		}
		if (c.tag == "EndLevel")
		{
			// "Level1Complete" is set even in practice mode; "Level1Practice" is written in
			// addition when practising.
			PlayerPrefs.SetInt("Level1Complete", 1);
			if (TriesCounter.countLoads < 2)
			{
				PlayerPrefs.SetInt("Level1Attempt", 1);
			}
			if (inPractice)
			{
				PlayerPrefs.SetInt("Level1Practice", 1);
			}
			AUDIOgameObject.GetComponent<PlayAudioDash>().PlayCelebrationSound();
			audioSource.Stop();
			removeMainCanvas.SetActive(false);
			moveParticle.Stop();
			playerSpeed = 0f;
			currentSpeed = playerSpeed;
		}
	}

    private void FixedUpdate()
	{
		// The step is per FixedUpdate and not scaled by time, so speed is in units per physics
		// step. At 0.07 with a 0.02 s step, that is 3.5 units a second.
		transform.localPosition += transform.right * currentSpeed;
		// amountToMove.y is a vertical velocity. Gravity takes 35 * 0.02 = 0.7 off it per step, so
		// a board jump's 12 reaches its peak after about 17 steps.
		amountToMove.y -= gravity * Time.fixedDeltaTime;
		// The velocity is multiplied by the step length again to give this step's displacement.
		// The 1f is passed to RunPhysics as it is.
		playerPhysics.Move(amountToMove * Time.fixedDeltaTime, 1f);
	}

	private void Flap()
	{
		jetpackAnim.Play();
		// Sets the vertical velocity outright and discards any fall speed, so every flap gives the
		// same lift of 10.
		amountToMove.y = flapJumpHeight;
		flappyJumpParticle.Play();
	}

	private void Jump()
	{
		flappyJumpParticle.Play();
		boardAnim.Play();
		amountToMove.y = boardJumpHeight;
	}

	/// <summary>
	/// In normal mode, holding slows the runner to 0.01 per step until PointerUp restores
	/// playerSpeed. Board jumps need the ground, so there is no mid-air jump; the jetpack flaps on
	/// every tap.
	/// </summary>
	public void PointerDown()
	{
		if (normalMode)
		{
			currentSpeed = 1f / 100f;
		}
		if (boardMode && playerPhysics.grounded)
		{
			Jump();
		}
		if (flappyMode)
		{
			Flap();
		}
	}

	public void PointerUp()
	{
		if (normalMode)
		{
			currentSpeed = playerSpeed;
		}
	}

	private void Update()
	{
		// Plays the movement particles on each frame the player is off the ground. Grounded frames
		// leave them in whatever state they are in.
		if (!playerPhysics.grounded)
		{
			moveParticle.Play();
		}
	}

	private IEnumerator GameOver()
	{
		// WaitForSeconds runs on scaled time, so at half speed the 0.5 s wait below lasts one real
		// second.
		Time.timeScale = 0.5f;
		// The integer Range excludes its maximum, so randomInt is 0 to 16.
		DashPlayer.randomInt = Random.Range(0, 17);
		AUDIOgameObject.GetComponent<PlayAudioDash>().PlayDeathSound();
		isDead = true;
		MUSICgameObject.GetComponent<MusicOff>().MusicTurnOff();
		playerSpeed = 0f;
		currentSpeed = playerSpeed;
		deathParticle2.Play();
		yield return new WaitForSeconds(0.5f);
		// Time.timeScale and the static isDead are global and survive LoadScene, so they are
		// restored before the reload.
		Time.timeScale = 1f;
		isDead = false;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
