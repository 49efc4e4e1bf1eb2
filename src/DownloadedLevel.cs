/*
 * Builds and runs a user-made level from a LevelData record supplied by LevelManager. Awake caches
 * the camera position and time scale, fetches either another user's level data or the player's
 * own, and calls CreateFromLevelData to swap spike rows, set the vehicle, floor, background and
 * music, spawn obstacles, pair teleporters and spawn hidden music lines. StartPlaying then fires
 * each trigger's play event, starts the music with a fade-in unless in practice, and runs the
 * progress bar and ProcessMusicLines coroutines. ProcessMusicLines waits out each line's duration
 * in turn and applies that line's visuals; on the last line it hides unreached obstacles, places
 * the level end and fades the music out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using uCPf;

//this script belongs to the pregenerated level
public class DownloadedLevel : MonoBehaviour
{
    /// <summary>
    /// Chosen once in Awake; CreateFromLevelData reads every setting of the level from here.
    /// </summary>
    private LevelData levelData;

    private string levelName;
    private string levelDescription;
    private int levelRating;

    [SerializeField] private AudioSource audioSource;

    [SerializeField] private DashPlayer player;
    [SerializeField] private GameObject obstacleSpawnPoint;

	private Vector3 originalCameraPosition;

    [SerializeField] private GameObject musicLinePrefab;

    /// <summary>
    /// Set and read only through SetID and GetID.
    /// </summary>
    private long ID;

    [SerializeField] private ObstacleCategorizer obstacleCategorizer;
    /// <summary>
    /// Every spawned obstacle in data order; on the last music line, those still at or right of the
    /// spawn point are deactivated.
    /// </summary>
    private List<Obstacle> levelObstacles;

    /// <summary>
    /// Filled in the same loop as musicLineDurations, so index i of each list refers to the same
    /// line.
    /// </summary>
    private List<MusicLine> musicLines;

	[Tooltip("The music to be played during this level")]
	private AudioClip levelMusic;

	/// <summary>
	/// Time scale seen in Awake, later replaced together with Time.timeScale by ChangeTimeScale.
	/// </summary>
	private float defaultTimeScale;

    private List<float> musicLineDurations;

    private float endLevelX;

    /// <summary>
    /// Seconds the fade-in needs to go from volume 0 to 1; the fade-out uses it too but runs five
    /// times slower.
    /// </summary>
    [SerializeField] private float audioFadeTime = 0.5f;

    [Tooltip("GameObject for the pet")]
    [SerializeField] private GameObject pet;

    [Tooltip("UI for the amount of attempts the player has made")]
    [SerializeField] private GameObject attemptsCanvas;

    [Tooltip("Central hub that follows the player")]
    [SerializeField] private GameObject mainParent;

	[Tooltip("Progress bar canvas")]
	[SerializeField] private GameObject progressBarCanvas;

    [Tooltip("Background color")]
    [SerializeField] private Image backgroundGradient;

    [Tooltip("Upper set of level spikes")]
    [SerializeField] private Animation topSpikes;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private Animation bottomSpikes;

    [Tooltip("White background shape")]
    [SerializeField] private Image backgroundPattern;

    [Tooltip("Upper set of level spikes")]
    [SerializeField] private Animation backgroundAnimation;

    [Tooltip("Upper set of level spikes")]
    [SerializeField] private Animation patternAnimation;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private Animation cameraAnimation;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private Vector3 initialPlayerPos;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private Vector3 initialMainParentPos;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private GameObject topSpikeContainer;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private GameObject bottomSpikeContainer;

    [SerializeField] private SpriteRenderer floor;

    [Tooltip("Lower set of level spikes")]
    [SerializeField] private ParticleSystem mainParticles;
	
    [Tooltip("Lower set of level spikes")]
    [SerializeField] private GameObject endLevelPrefab;

    /// <summary>
    /// Level end object created when the last music line is reached.
    /// </summary>
    private GameObject spawnedLevelEnd;

    [SerializeField] private DownloadedLevelProgressBarScript downloadedLevelProgressBar;

    /// <summary>
    /// Sibling component that supplies spike row designs, obstacle prefabs and the data music lines
    /// are built from.
    /// </summary>
    private ScriptableObjectController scriptableObjController;

    /// <summary>
    /// Clips that PlayResetAnimations loads to return the camera, spikes and background to their
    /// reset state.
    /// </summary>
    [SerializeField] private AnimationClip cameraFixAnimation;
    [SerializeField] private AnimationClip topSpikeRowLeaveAnim;
    [SerializeField] private AnimationClip bottomSpikeRowLeaveAnim;
    [SerializeField] private AnimationClip backgroundFadeInAnim;

    //colliders near the spawn points of the level that will set alpha values of the teleporters
    [SerializeField] private BoxCollider2D fadeInCollider;

    /// <summary>
    /// Trigger components of spawned obstacles; their obstacles start at alpha 0 and each trigger
    /// gets OnPlay when StartPlaying runs.
    /// </summary>
    private List<Trigger> triggers;

    private void Awake() //set everything up in awake, so we don't get execution dependant issues
    {
    	levelMusic = null;
		// Cached now so a value exists before StartPlaying refreshes it.
		originalCameraPosition = Camera.main.transform.position;
        scriptableObjController = GetComponent<ScriptableObjectController>();

        levelObstacles = new List<Obstacle>();
        triggers = new List<Trigger>();
        musicLines = new List<MusicLine>();
        musicLineDurations = new List<float>();

        defaultTimeScale = Time.timeScale;

		// The play-other-user flag decides which downloaded level data this object builds for its
		// whole life.
		levelData = ManagerBehaviour<LevelManager>.Instance.GetPlayingOtherUserLevelFlag() 
			? ManagerBehaviour<LevelManager>.Instance.GetActiveOtherDownloadedLevelData()
			: ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevelData();

        // Called last because it fills the lists created above.
        CreateFromLevelData();
    }

    public AudioClip GetMusic()
    {
        return levelMusic;
    }

    //check if the param is the last music line in the list
    public bool CheckLastMusicLine(MusicLine line)
    {
        if (line != null)
        {
            // The ID is compared with the count, which holds only when line IDs run from 1 to
            // Count: with 3 lines, the line whose ID is 3 is last. A null line returns false.
            if (line.GetID() == musicLines.Count)
                return true;
        }

        return false;
    }

	/// <summary>
	/// Refreshes the camera origin, fires every trigger's OnPlay, starts the music unless the
	/// player is in practice, then starts the progress bar and music line coroutines side by side.
	/// </summary>
	public void StartPlaying()
	{
		//update original camera position
		originalCameraPosition = Camera.main.transform.position;

		//go through triggers and trigger any trigger events
		foreach (Trigger trigger in triggers)
		{
			trigger.OnPlay();
		}

		//for bug where editor music resumes when main level is launched  sometimes
		if (!DashPlayer.inPractice)
        {
            //begin playing the level music after the level is generated
            audioSource.clip = levelMusic;
            // Rewinds so each play starts the song from the beginning.
            audioSource.time = 0;

            //fade in the audio
            StartFadingInAudio();

            //then play it
            if (levelMusic != null)
            {
                // Without a clip nothing plays, but the volume fade started above still runs.
                audioSource.Play();
            }
        }

		//start updating progress bar
		StartCoroutine(downloadedLevelProgressBar.CalculateProgress());

		//start processing the music lines
		StartCoroutine(ProcessMusicLines());
	}

    //spawn music lines by our time interval or end of song dictated
    private IEnumerator ProcessMusicLines()
    {
        //for each music line
        int i = 0;
        // Each wait counts from the end of the previous one, so durations 2, 3 and 4 fire the
        // lines at 2, 5 and 9 seconds of scaled time.
        while (i < musicLineDurations.Count)
        {
            //wait for the appropriate amount of time
            float waitTime = musicLineDurations[i];
            // Scaled time, so ChangeTimeScale stretches or shrinks these gaps.
            yield return new WaitForSeconds(waitTime);

            //cache the current music line
            MusicLine musicLine = musicLines[i];

            //process it based on whether it's the last line or not...
            bool isLastLine = CheckLastMusicLine(musicLine);
            bool isSlowMoLine = musicLine.GetSlowMoFlag();
            Sprite background = musicLine.GetBackground();
            AnimationClip bgAnimClip = musicLine.GetBackgroundAnimation();
            AnimationClip whiteBackgroundAnimation = musicLine.GetWhiteBackgroundAnimation();
            AnimationClip cameraAnimClip = musicLine.GetCameraAnimation();
            Color particleColor = musicLine.GetParticleColor();
            AnimationClip topSpikesAnimation = musicLine.GetTopSpikesAnimation();
            AnimationClip bottomSpikesAnimation = musicLine.GetBottomSpikesAnimation();

            //override, so I don't get errors
            if (background != null)
            {
                // A null background keeps the previous sprite, while the clips below are assigned
                // even when null, so a line without a clip clears the previous line's clip and its
                // animation is not replayed.
                backgroundGradient.overrideSprite = background;
            }
            backgroundAnimation.clip = bgAnimClip;
            patternAnimation.clip = whiteBackgroundAnimation;
            cameraAnimation.clip = cameraAnimClip;
            mainParticles.startColor = particleColor;
            topSpikes.clip = topSpikesAnimation;
            bottomSpikes.clip = bottomSpikesAnimation;

            //play the animations of those things that need it
            if (backgroundAnimation.clip != null)
                backgroundAnimation.Play();

            if (cameraAnimation.clip != null)
                cameraAnimation.Play();

            if (patternAnimation.clip != null)
                patternAnimation.Play();

            if (topSpikes.clip != null)
                topSpikes.Play();

            if (bottomSpikes.clip != null)
                bottomSpikes.Play();

            //if it's the last line, activate the goal
            if (isLastLine)
            {
				// Last line: the attempts UI is hidden before the goal appears.
				attemptsCanvas.SetActive(false);

                //eliminate unspawned obstacles after last music line plays
                List<Obstacle> unspawnedObstacles = levelObstacles.Where(obstacle => obstacle.transform.position.x >= obstacleSpawnPoint.transform.position.x).ToList();
                // Obstacles at or right of the spawn point's x count as not yet reached and are
                // turned off, so nothing appears past the goal.
                foreach (var obstacle in unspawnedObstacles)
                {
                    obstacle.gameObject.SetActive(false);
                }

                spawnedLevelEnd = Instantiate(endLevelPrefab);
                // The goal is placed at the spawn point's x on y 0.
                spawnedLevelEnd.transform.position = new Vector3(obstacleSpawnPoint.transform.position.x, 0, 0);

                StartFadingOutAudio();
            }

            // The index moves on only after the line is applied, keeping musicLines and
            // musicLineDurations in step.
            i++;
        }
    }

    //trigger the assigned music line effects before music playing
    private void TriggerMusicLineEffects(MusicLine musicLine)
    {
        //cache data from param
        float duration = musicLine.GetDuration();
        // Applies one line's visuals at once, like a single step of ProcessMusicLines but with no
        // wait and without turning off unreached obstacles.
        bool isLastLine = CheckLastMusicLine(musicLine);
        bool isSlowMoLine = musicLine.GetSlowMoFlag();
        Sprite background = musicLine.GetBackground();
        AnimationClip bgAnimClip = musicLine.GetBackgroundAnimation();
        AnimationClip whiteBackgroundAnimation = musicLine.GetWhiteBackgroundAnimation();
        AnimationClip cameraAnimClip = musicLine.GetCameraAnimation();
        Color particleColor = musicLine.GetParticleColor();
        AnimationClip topSpikesAnimation = musicLine.GetTopSpikesAnimation();
        AnimationClip bottomSpikesAnimation = musicLine.GetBottomSpikesAnimation();

        //override, so I don't get errors
        if (background != null)
        {
            backgroundGradient.overrideSprite = background;
        }
        backgroundAnimation.clip = bgAnimClip;
        patternAnimation.clip = whiteBackgroundAnimation;
        cameraAnimation.clip = cameraAnimClip;
        mainParticles.startColor = particleColor;
        topSpikes.clip = topSpikesAnimation;
        bottomSpikes.clip = bottomSpikesAnimation;

        //play the animations of those things that need it
        if (backgroundAnimation.clip != null)
            backgroundAnimation.Play();

        if (cameraAnimation.clip != null)
            cameraAnimation.Play();

        if (patternAnimation.clip != null)
            patternAnimation.Play();

        if (topSpikes.clip != null)
            topSpikes.Play();

        if (bottomSpikes.clip != null)
            bottomSpikes.Play();

        //if it's the last line, activate the goal
        if (isLastLine)
        {
            // Last line: same goal setup as in ProcessMusicLines.
            attemptsCanvas.SetActive(false);

            spawnedLevelEnd = Instantiate(endLevelPrefab);

            spawnedLevelEnd.transform.position = new Vector3(obstacleSpawnPoint.transform.position.x, 0, 0);

            StartFadingOutAudio();
        }
    }

	public void ChangeTimeScale(float timeScale)
	{
		// Time.timeScale is global, so this also changes the WaitForSeconds gaps between music
		// lines and the deltaTime steps of both audio fades.
		Time.timeScale = defaultTimeScale = timeScale;
	}

    //create module from LevelData
    public void CreateFromLevelData()
    {
        // Runs from Awake; everything below depends on levelData and the lists already existing.
        levelName = levelData.GetName();
        levelDescription = levelData.GetDescription();
        levelRating = levelData.GetRating();

        //spikes
        SpikeRowDesignPairs spikesRowDesigns = scriptableObjController.GetSpikesColorOrganizer().GetDesign(levelData.GetTopSpikesDesignID());

        // The top design's name is looked for in the current top container's name; a match means
        // the scene already holds that design, otherwise both rows are replaced by the design
        // pair. Only the top design decides for both rows.
        if (!topSpikeContainer.name.Contains(spikesRowDesigns.GetTopSpikeRowDesign().name))
        {
            // Positions are read before Destroy so the new rows take exactly the old rows' places.
            Vector3 topContainerPos = topSpikeContainer.transform.position;
            Vector3 bottomContainerPos = bottomSpikeContainer.transform.position;

            Destroy(topSpikeContainer);
            Destroy(bottomSpikeContainer);

            topSpikeContainer = Instantiate(spikesRowDesigns.GetTopSpikeRowDesign());
            bottomSpikeContainer = Instantiate(spikesRowDesigns.GetBottomSpikeRowDesign());

            topSpikeContainer.transform.SetParent(mainParent.transform);
            bottomSpikeContainer.transform.SetParent(mainParent.transform);

            topSpikeContainer.transform.position = topContainerPos;
            bottomSpikeContainer.transform.position = bottomContainerPos;

            // The Animation fields are pointed at the new rows, so later clip changes from music
            // lines and resets reach them rather than the destroyed ones.
            topSpikes = topSpikeContainer.GetComponent<Animation>();
            bottomSpikes = bottomSpikeContainer.GetComponent<Animation>();
        }

        //vehicle choice
        int vehicle = levelData.GetVehicleID();
        // Negative vehicle IDs fall back to 0, the board; IDs above 4 go to the default case in
        // SetPlayerVehicle.
        if (vehicle < 0)
            vehicle = 0;

        SetPlayerVehicle(vehicle);

        //choose level floor
        int groundID = levelData.GetGroundID();
        // The floor sprite is looked up by ground ID through the floor's own AssignFloorImage
        // component.
        floor.sprite = floor.GetComponent<AssignFloorImage>().GetFloorDesign(groundID);

        //set white background shape
        int whiteBackgroundID = levelData.GetWhiteBackgroundID();
        backgroundPattern.GetComponent<AssignBackgroundImage>().SetBackgroundByID(whiteBackgroundID);

        //choose level music
        levelMusic = ManagerBehaviour<LevelManager>.Instance.GetDownloadedLevelMusic();
        // PracticeMusic gets the same clip as its original music.
        audioSource.GetComponent<PracticeMusic>().originalMusic = levelMusic;

        //exit teleporters still waiting for their entrance, by level id
        Dictionary<int, Teleporter> unmatchedTriggerTeleporters = new Dictionary<int, Teleporter>();
        //entrance teleporters still waiting for their exit, by level id
        Dictionary<int, Teleporter> unmatchedEntranceTeleporters = new Dictionary<int, Teleporter>();

        //spawn obstacles w/ prefab and data
        List<ObstacleData> obsDataList = levelData.GetObstacleData();
        ObstacleCategorizer categorizer = scriptableObjController.GetObstacleCategorizer();
        foreach (var obsData in obsDataList)
        {
            // The category number stored in the data is cast to ObstacleCategoryKey and, with the
            // prefab ID, picks the prefab to copy.
            Obstacle prefabObstacle = categorizer.GetSpecificPrefab((ObstacleCategoryKey)obsData.GetCategoryID(), obsData.GetPrefabID());

            Obstacle obstacle = Instantiate(prefabObstacle);

            //set up and disable input
            obstacle.CreateFromData(prefabObstacle, obsData);
            // Selection is turned off and every collider switched on, so the obstacle takes part
            // in play instead of editing.
            obstacle.DisableSingleSelection();
            List<BoxCollider2D> cols = obstacle.GetColliders();
            foreach (var col in cols)
            {
                col.enabled = true;
            }

            //determine alpha by position
            Vector3 colCenter = fadeInCollider.gameObject.transform.position;
            // Only the collider's x offset is added; obstacles at or left of that x start opaque
            // and those to its right start invisible.
            colCenter.x += fadeInCollider.offset.x;

            Trigger trigger = obstacle.GetTrigger();    
            if (trigger == null)
            {
                obstacle.SetAlpha(obstacle.transform.position.x <= colCenter.x ? 1 : 0);
            }
            else //delay trigger fade in until after trigger event
            {
                // Obstacles with a trigger start at alpha 0 whatever their position, and their
                // trigger is kept for OnPlay in StartPlaying.
                triggers.Add(trigger);
                obstacle.SetAlpha(0);		
            }

            //enable animation
            obstacle.PlayAnimation();

            //add obstacle to list to be able to turn them on and off
            levelObstacles.Add(obstacle);

            #region TELEPORTER SET UP
            // Teleporters are paired while spawning, in whatever order entrances and exits appear
            // in the data.
            Teleporter tele = obstacle.GetTeleporter();
            if (tele != null)
            {
                bool entranceFlag = obsData.GetEntranceFlag();
                int teleID = obsData.GetOtherTeleporterID();

                tele.SetEntranceFlag(entranceFlag);
                tele.SetAboveOtherTeleporterFlag(obsData.GetAboveFlag());
                tele.SetOtherTeleporterID(teleID);
                // Portal state is refreshed after the flags and partner ID are set.
                tele.ChangePortal();

                //if the trigger is the entrance
                if (entranceFlag)
                {
                    //check id dictionary to see if the exit has been spawned
                    if(unmatchedTriggerTeleporters.ContainsKey(teleID))
                    {
                        // The second of a pair finds its partner under its own other-teleporter ID
                        // and links both ways. Example: an exit with level ID 7 is stored first;
                        // an entrance whose other ID is 7 then links to it and key 7 is removed.
                        tele.SetOtherTeleporter(unmatchedTriggerTeleporters[teleID]);
                        unmatchedTriggerTeleporters[teleID].SetOtherTeleporter(tele);
                        unmatchedTriggerTeleporters.Remove(teleID);
                    }
                    else //otherwise add to dictionary
                    {
                        // Stored under its own level ID, the key its exit will look up;
                        // Dictionary.Add throws if that level ID is already stored.
                        unmatchedEntranceTeleporters.Add(obsData.GetLevelID(), tele);
                    }
                }
                else //otherwise do the same thing in reverse
                {
                    if(unmatchedEntranceTeleporters.ContainsKey(teleID))
                    {
                        tele.SetOtherTeleporter(unmatchedEntranceTeleporters[teleID]);
                        unmatchedEntranceTeleporters[teleID].SetOtherTeleporter(tele);
                        unmatchedEntranceTeleporters.Remove(teleID);
                    }
                    else
                    {
                        // Mirror of the entrance case: the exit waits under its own level ID for
                        // an entrance to claim it.
                        unmatchedTriggerTeleporters.Add(obsData.GetLevelID(), tele);
                    }
                }
            }
            #endregion
        }

        //spawn the music lines w/ scriptable object and line data
        List<MusicLineData> musicLineDataList = levelData.GetMusicLineData();
        foreach (var lineData in musicLineDataList)
        {
            // Each line gets its own instance of the music line prefab, built from the line data
            // and the shared controller.
            MusicLine musicLine = Instantiate(musicLinePrefab).GetComponent<MusicLine>();
            
            musicLine.CreateFromData(lineData, scriptableObjController);
            // Lines stay hidden here; ProcessMusicLines applies their effects later.
            musicLine.ToggleDisplay(false); //all disabled at the front

            //add music line to a list
            musicLines.Add(musicLine);

            //add it's duration to the list
            musicLineDurations.Add(lineData.GetDuration());
        }

        // Uses the particle system of the child named MainParticlesPrefab3 if there is one;
        // otherwise the serialized one stays.
        for(int i = 0; i < mainParent.transform.childCount; i++)
		{
			if(mainParent.transform.GetChild(i).name == "MainParticlesPrefab3")
				{
					mainParticles = mainParent.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>();
					break;
				}
		}

		//setup progress bar
		float levelCompletionTime = musicLines[musicLines.Count - 1].GetTimeSpawned();

		// Needs at least one music line, since the last line's spawn time sets the bar's full
		// length.
		downloadedLevelProgressBar.SetSliderValues(levelCompletionTime);

		//set level active
		ManagerBehaviour<LevelManager>.Instance.SetActiveDownloadedLevel(this);
    }
	    
    public void StartFadingInAudio()
    {
        StartCoroutine("FadeInMusic");
    }

    private IEnumerator FadeInMusic()
    {
        // Volume starts at 0 on every call, so a fade-in restarts from silence.
        audioSource.volume = 0;

        while (audioSource.volume < 1)
        {
            // With audioFadeTime 0.5 at 60 fps, each frame adds about 0.033, reaching 1 in about
            // 30 frames (0.5 s).
            audioSource.volume += Time.deltaTime / audioFadeTime;
            yield return null;
        }

        // Clamps any overshoot above 1 from the last step.
        audioSource.volume = 1;
    }

    public void StartFadingOutAudio()
    {
        StartCoroutine("FadeOutMusic");
    }

    private IEnumerator FadeOutMusic()
    {
        float currentVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            // A fifth of the fade-in rate: from volume 1 with audioFadeTime 0.5, it takes about
            // 2.5 seconds of scaled time.
            audioSource.volume -= 0.2f * (Time.deltaTime / audioFadeTime);
            yield return null;
        }

        // Clamps any undershoot below 0 from the last step.
        audioSource.volume = 0;
    }

    public long GetID() { return ID; }
    public void SetID(long id) { ID = id; }

    /// <summary>
    /// Turns off normal mode, sets the two static DashPlayer flags, then calls the vehicle's setup:
    /// 1 is the board with double jump, 3 the flappy mode with teleport, and any value outside 0 to
    /// 4 the flying car. The flags are static, so they apply to every DashPlayer.
    /// </summary>
    public void SetPlayerVehicle(int choice)
    {
        player.normalMode = false;
        switch (choice)
        {
            case 0: //BOARD
                DashPlayer.flappyTeleport = false;
                DashPlayer.doubleJump = false;
                player.boardFunc();
                break;
            case 1: //BOARD 2
                DashPlayer.flappyTeleport = false;
                DashPlayer.doubleJump = true;
                player.boardFunc();
                break;
            case 2: //FLAPPY
                DashPlayer.flappyTeleport = false;
                DashPlayer.doubleJump = false;
                player.flappyFunc();
                break;
            case 3: //FLAPPY TELEPORT
                DashPlayer.flappyTeleport = true;
                DashPlayer.doubleJump = false;
                player.flappyFunc();
                break;
            case 4: // SPACESHIP
                DashPlayer.flappyTeleport = false;
                DashPlayer.doubleJump = false;
                player.spaceshipFunc();
                break;
            default:
                DashPlayer.flappyTeleport = false;
                DashPlayer.doubleJump = false;
                player.flyingcarFunc();
                break;
        }
    }

    /// <summary>
    /// Loads the four reset clips and plays them together, replacing any clips set by music lines.
    /// </summary>
    public void PlayResetAnimations()
    {
        cameraAnimation.clip = cameraFixAnimation;
        topSpikes.clip = topSpikeRowLeaveAnim;
        bottomSpikes.clip = bottomSpikeRowLeaveAnim;
        backgroundAnimation.clip = backgroundFadeInAnim;
        cameraAnimation.Play();
        topSpikes.Play();
        bottomSpikes.Play();
        backgroundAnimation.Play();
    }

    /// <summary>
    /// Returns the live list, so changes by callers affect the list that ProcessMusicLines filters.
    /// </summary>
    public List<Obstacle> GetLevelObstacles() { return levelObstacles; }
}
