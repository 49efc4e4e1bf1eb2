using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;

[Serializable]
public class Trigger : MonoBehaviour
{
    [SerializeField] private TriggerType type;
    private int easingChoice;
    private bool rotatesClockwise = true; //this doesn't have to be serialized because it's handled by a different method in saving and loading
    private bool alwaysActive; // function when player touches trigger or on moving mech alone for the remainder of the level after first time
    private float speed;
    private float duration;

    // Follow player
    private bool followsPlayerX;
    private bool followsPlayerY;
    private bool activatesOnStart; // Activates trigger when level starts
    private bool activatesOnEnter = true; // Activates trigger when player touches the mech
    private int groupID; // Single Obstacle can be part of multiple groups
    private int centerGroupID; // used only for the rotate trigger
    private float xDistance;
    private float yDistance; // Distance Obstacle Moves along X and/or Y axis
    private int appearanceMethod;
    /// <summary>
    /// Filled on play by GetGroupObstacles. Rotate and Flash activations narrow the list and
    /// reassign it (a touched Flash only when some obstacle is left to flash), so later
    /// activations see the narrowed list.
    /// </summary>
    private List<Obstacle> groupObstacles; // List of all Non---Trigger-Containing Obstacles In Group
    private bool inLevelEditor;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private GameObject letterContainer;
    [SerializeField] private Text letterText;


    #region Getters/Setters

    public enum TriggerType
    {
        Move,
        Rotate,
        Flash,
        Appear
    }

    public TriggerType GetTriggerType()
    {
        return type;
    }

    public int GetEasingChoice()
    {
        return easingChoice;
    }

    public void SetEasingChoice(int choice)
    {
        easingChoice = choice;
    }

    public bool GetClockwiseFlag()
    {
        return rotatesClockwise;
    }

    public void SetClockwiseFlag(bool value)
    {
        rotatesClockwise = value;
    }

    public bool GetAlwaysActiveFlag()
    {
        return alwaysActive;
    }

    public void SetAlwaysActiveFlag(bool value)
    {
        alwaysActive = value;
    }

    public float GetDuration()
    {
        return duration;
    }

    public void SetDuration(float duration)
    {
        this.duration = duration;
    }

    public bool GetStartActivationFlag()
    {
        return activatesOnStart;
    }

    public void SetStartActivationFlag(bool value)
    {
        activatesOnStart = value;
    }

    public bool GetEnterActivationFlag()
    {
        return activatesOnEnter;
    }

    public void SetEnterActivationFlag(bool value)
    {
        activatesOnEnter = value;
    }

    public int GetGroupID()
    {
        return groupID;
    }

    public void SetGroupID(int ID)
    {
        groupID = ID;
        // Keeps the number shown on the trigger in step with the ID.
        letterText.text = groupID.ToString();
    }

    public int GetCenterGroupID()
    {
        return centerGroupID;
    }

    public void SetCenterGroupID(int ID)
    {
        centerGroupID = ID;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    /// <summary>
    /// Index 0 is x and index 1 is y. A new array is built on each call.
    /// </summary>
    public float[] GetDistances()
    {
        return new float[] { xDistance, yDistance };
    }

    public void SetDistances(float x, float y)
    {
        xDistance = x;
        yDistance = y;
    }

    public bool[] GetFollowFlags()
    {
        return new bool[] { followsPlayerX, followsPlayerY };
    }

    public void SetFollowFlags(bool followX, bool followY)
    {
        followsPlayerX = followX;
        followsPlayerY = followY;
    }

    public int GetAppearanceMethod()
    {
        return appearanceMethod;
    }

    public void SetAppearanceMethod(int method)
    {
        appearanceMethod = method;
    }
    #endregion

    private void Awake()
    {
        groupObstacles = new List<Obstacle>();
        // Playtest events are hooked only while the Level Editor scene is loaded. Outside it,
        // OnPlay and StopTrigger are not subscribed in OnEnable.
        inLevelEditor = SceneManager.GetSceneByName("Level Editor").isLoaded;
        // Shows the default group number before any SetGroupID or CreateFromData call.
        letterText.text = groupID.ToString();
    }

    private void OnEnable()
    {
        // Added on each enable, as OnDisable removes them: an obstacle hidden and shown again
        // still follows the playtest.
        if (inLevelEditor)
        {
            LevelManager.OnPlaytestStart += OnPlay;
            LevelManager.OnPlaytestStop += StopTrigger;
        }
    }

    private void OnDisable()
    {
        // Uses the same scene check as OnEnable, so handlers are removed exactly when they were
        // added.
        if (inLevelEditor)
        {
            LevelManager.OnPlaytestStart -= OnPlay;
            LevelManager.OnPlaytestStop -= StopTrigger;
        }
        StopCoroutine("OnMoveTriggerBegin");
        StopCoroutine("OnRotateTriggerBegin");
        StopCoroutine("OnFlashTriggerBegin");
    }

    public void OnPlay()
    {
        GetGroupObstacles();
        // an appear trigger's group stays hidden until the trigger shows it
        if (type == TriggerType.Appear)
        {
            foreach (Obstacle obstacle in groupObstacles)
            {
                obstacle.SetAlpha(0f);
            }
        }
        OnStartActivation();
    }

    /// <summary>
    /// Hides the trigger's marker for the playtest, and StopTrigger shows it again. Obstacles that
    /// carry a trigger are excluded, so one trigger never moves, rotates or flashes another.
    /// </summary>
    private void GetGroupObstacles()
    {
        //  Disable Visual Shape of Trigger //
        sprite.enabled = false;
        letterContainer.SetActive(false);
        groupObstacles.Clear();
        // In the editor this reads the level being built; otherwise it reads the downloaded level.
        List<Obstacle> allLevelObstacles = inLevelEditor ? ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetLevelObstacles() : ManagerBehaviour<LevelManager>.Instance.GetActiveDownloadedLevel().GetLevelObstacles();
        // Create List of All Obstacles in Group //
        groupObstacles = allLevelObstacles.
            Where(obstacle => obstacle.GetTrigger() == null && obstacle.GetGroups().Contains(groupID)).ToList();
    }

    public void OnStartActivation()
    {
        if (activatesOnStart)
        {
            switch (type)
            {
                case TriggerType.Move:
                    StartCoroutine("OnMoveTriggerBegin");
                    break;
                case TriggerType.Rotate:
                    // Keeps only rotatable obstacles that are not already rotating on their own.
                    // If none are left, the coroutine is not started.
                    groupObstacles = groupObstacles.Where(obstacle => obstacle.CanBeRotated() && !obstacle.GetAlwaysRotatingFlag()).ToList();
                    if (groupObstacles.Count > 0)
                    {
                        StartCoroutine("OnRotateTriggerBegin");
                    }
                    break;
                case TriggerType.Flash:
                    // Already flashing obstacles are dropped. The flash coroutine sets that flag,
                    // so a later activation finds none left and does not start a second flash
                    // loop.
                    groupObstacles = groupObstacles.Where(obstacle => !obstacle.GetFlashingFlag()).ToList();
                    if (groupObstacles.Count > 0)
                    {
                        StartCoroutine("OnFlashTriggerBegin");
                    }
                    break;
                case TriggerType.Appear:
                    OnAppearTriggerBegin();
                    break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Fires only for colliders tagged "Player" and only when enter activation is on. A trigger
        // with both flags set can fire at start and again on touch.
        if (activatesOnEnter && collision.tag == "Player")
        {
            switch (type)
            {
                // Move has no filter, so each qualifying touch starts another run of the move
                // coroutine.
                case TriggerType.Move:
                    StartCoroutine("OnMoveTriggerBegin");
                    break;
                case TriggerType.Rotate:
                    groupObstacles = groupObstacles.Where(obstacle => obstacle.CanBeRotated() && !obstacle.GetAlwaysRotatingFlag()).ToList();
                    if (groupObstacles.Count > 0)
                    {
                        StartCoroutine("OnRotateTriggerBegin");
                    }
                    break;
                case TriggerType.Flash:
                    // The list is kept when all are flashing, as a running flash loop still reads it.
                    List<Obstacle> notFlashing = groupObstacles.Where(obstacle => !obstacle.GetFlashingFlag()).ToList();
                    if (notFlashing.Count > 0)
                    {
                        groupObstacles = notFlashing;
                        StartCoroutine("OnFlashTriggerBegin");
                    }
                    break;
                case TriggerType.Appear:
                    OnAppearTriggerBegin();
                    break;
            }
        }
    }

    private IEnumerator OnMoveTriggerBegin()
    {
        foreach (Obstacle obstacle in groupObstacles)
        {
            if (obstacle.GetTrigger() == null)
            {
                obstacle.EnableMovement(followsPlayerX, followsPlayerY, xDistance, yDistance, duration);
            }
        }

        // With alwaysActive the deactivation is skipped, so the movement stays on for the rest of
        // the level.
        if (!alwaysActive)
        {
            yield return new WaitForSeconds(duration);
            foreach (Obstacle obstacle in groupObstacles)
            {
                obstacle.DeactivateMoveTrigger();
            }
        }
    }

    private IEnumerator OnRotateTriggerBegin()
    {
        foreach (Obstacle obstacle in groupObstacles)
        {
            if (obstacle.GetTrigger() == null)
            {
                // The cast truncates duration, e.g. 2.7 seconds is passed as 2, while the wait
                // below uses the full 2.7.
                obstacle.EnableRotation(speed, (int)duration, rotatesClockwise, centerGroupID, alwaysActive);
            }
        }

        if (!alwaysActive)
        {
            yield return new WaitForSeconds(duration);
            foreach (Obstacle obstacle in groupObstacles)
            {
                obstacle.DeactivateRotationTrigger();
            }
        }
    }

    private IEnumerator OnFlashTriggerBegin()
    {
        foreach (Obstacle obstacle in groupObstacles)
        {
            if (obstacle.GetTrigger() == null)
            {
                obstacle.SetAlpha(0.5f); // Begin Flashing from low alpha setting
                obstacle.SetFlashingFlag(true);
            }
        }

        // Runs until StopTrigger or OnDisable stops it by name.
        while (true) // Inifinitely Flash
        {
            yield return new WaitForSeconds(duration);
            foreach (Obstacle obstacle in groupObstacles) // Every duration seconds, flip the current alpha of all flashing obstacles
            {
                float currentAlpha = obstacle.GetAlpha();
                // Any alpha other than exactly 1, not only 0.5, is raised to 1. With duration 0.25
                // an obstacle goes 0.5, 1, 0.5 every quarter second.
                obstacle.SetAlpha(currentAlpha != 1f ? 1f : 0.5f); // If obstacle is at low alpha, raise it max; Else if obstacle is at high alpha, lower it to low
            }
        }
    }

    private void OnAppearTriggerBegin()
    {
        foreach (Obstacle obstacle in groupObstacles)
        {
            obstacle.SetAlpha(1f);
        }
    }

    /// <summary>
    /// Only stops the coroutines and restores the marker. Movement, rotation and alpha already
    /// applied to obstacles are not reset here.
    /// </summary>
    public void StopTrigger()
    {
        StopCoroutine("OnMoveTriggerBegin");
        StopCoroutine("OnRotateTriggerBegin");
        StopCoroutine("OnFlashTriggerBegin");

        //  Enable Visual Shape of Trigger //
        sprite.enabled = true;
        letterContainer.SetActive(true);
    }

    /// <summary>
    /// Argument order must match the TriggerData constructor. Swapping two values of the same type
    /// still compiles.
    /// </summary>
    public TriggerData GetData()
    {
        return new TriggerData(type, easingChoice, rotatesClockwise, alwaysActive, speed, duration, followsPlayerX, followsPlayerY,
            activatesOnStart, activatesOnEnter, groupID, centerGroupID, xDistance, yDistance, appearanceMethod);
    }

    /// <summary>
    /// Sets the trigger values from a trigger data to be used in a preview
    /// </summary>
    /// <param name="triggerData"></param>
    public void CreateFromData(TriggerData triggerData)
    {
        // Follow flags and distances arrive as two-element arrays, with index 0 for x and index 1
        // for y.
        bool[] followFlags = triggerData.GetFollowFlags();
        float[] distances = triggerData.GetDistances();
        type = triggerData.GetTriggerType();
        easingChoice = triggerData.GetEasingChoice();
        rotatesClockwise = triggerData.GetClockwiseFlag();
        alwaysActive = triggerData.GetAlwaysActiveFlag();
        speed = triggerData.GetSpeed();
        duration = triggerData.GetDuration();
        followsPlayerX = followFlags[0];
        followsPlayerY = followFlags[1];
        activatesOnStart = triggerData.GetStartActivationFlag();
        activatesOnEnter = triggerData.GetEnterActivationFlag();
        groupID = triggerData.GetGroupID();
        centerGroupID = triggerData.GetCenterGroupID();
        xDistance = distances[0];
        yDistance = distances[1];
        appearanceMethod = triggerData.GetAppearanceMethod();
        letterText.text = groupID.ToString();
    }
}
