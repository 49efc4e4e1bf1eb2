/*
 * Handles one placed level object's grid footprint, icon and colour, its save and load through
 * ObstacleData, and its movement and rotation driven by triggers. Awake sets the runtime defaults
 * and freezes any Animator on the static icon. Start records the position that
 * ResetToOriginalPosition returns to. EnableMovement and EnableRotation each add to a trigger
 * counter, and Update moves or rotates the object every frame until the matching Deactivate call
 * brings that counter back to zero. GetData and CreateFromData are the two ends of serialization,
 * and GetData needs originalPrefab to be set first.
 */
#pragma warning disable 649
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Obstacle : MonoBehaviour
{
    //Static Members------------------------------------------------------------------------------------
    private static readonly Color GizmoColor = Color.blue;

    //Public Members--------------------------------------------------------------------------------------
    public int ID;

    //Serialized Fields-----------------------------------------------------------------------------------
    [Tooltip("The offset from the center used for grid placement")]
    [SerializeField] private Vector2 offset = Vector2.zero;
    
    /// <summary>
    /// Inspector edits snap each axis through ResizeGridSize to a whole number of grid cells, at
    /// least one; GetSize multiplies it by the local scale.
    /// </summary>
    [Tooltip("Size used for grid placement in the level")]
    [SerializeField] private Vector2 size = CustomLevel.GridSize;

    [Tooltip("The icon associated with this obstacle")]
    [SerializeField] private Sprite icon;

    [Tooltip("Prefab the obstacle instance was spawned from")]
    [SerializeField] private SpriteRenderer spriteRenderer;

    [Tooltip("Prefab the obstacle instance was spawned from")]
    [SerializeField] private Text text;

    [Tooltip("Size used for grid placement in the level")]
    [SerializeField] private Button buttonComponent;

    [Tooltip("Size used for grid placement in the level")]
    [SerializeField] private ObstacleCategoryKey obstacleCategory;

    [SerializeField] private bool canRotate = true;

    [SerializeField] private bool canBeScaled = true;

    [SerializeField] private bool isPermanent;

    [SerializeField] private bool isAnimated;

    [SerializeField] private bool canBeColored;

    [SerializeField] private List<BoxCollider2D> boxColliders;

    [SerializeField] private BoxCollider2D actualBounds;

    private FadeInOutSprite spriteFader;

    //Private Members-------------------------------------------------------------------------------------
    private LevelController levelController;

    private Vector3 originalPosition;

    private Obstacle originalPrefab;

    private Animator animator;

    [SerializeField]
    private String animationState;

    private Point2 originalCell;

    private bool isAlreadySelected;

    [SerializeField] private GameObject singleSelector;

    [SerializeField]
    private Trigger trigger;

    [SerializeField]
    private Teleporter teleporter;

    /// <summary>
    /// Group numbers this obstacle belongs to; EnableRotation on any obstacle searches these to
    /// pick a rotation center.
    /// </summary>
    private List<int> groups;

    /// <summary>
    /// Movement state written by EnableMovement; Update reads isMoving, xDistance, yDistance and
    /// moveSpeed.
    /// </summary>
    private bool isMoving, followsPlayerX, followsPlayerY, isRotating, isFlashing;

    private float xDistance, yDistance, duration, moveSpeed;

    private bool rotatesClockwise;
    private float rotationSpeed;
    private int numRotations;
    private bool alwaysRotating;

    /// <summary>
    /// Pivot for rotation, chosen by EnableRotation as the nearest obstacle in the requested center
    /// group.
    /// </summary>
    private GameObject player, closestCenterObstacle;

    private Vector3 targetPosition;

    private TransformInfo cachedTransformInfo;

    /// <summary>
    /// Number of move and rotation triggers currently holding this obstacle active; motion stops
    /// only when the matching count reaches zero.
    /// </summary>
    private int activeMoveTriggers, activeRotationTriggers;

    //Unity's Awake function that is called at the beginning of script execution
    private void Awake()
    {
        isFlashing = isMoving = isRotating = followsPlayerX = followsPlayerY = alwaysRotating = false;

        groups = new List<int>();

        // RestoreTransformData called before any CacheTransformData applies this placeholder:
        // origin, unit scale and no rotation.
        cachedTransformInfo = new TransformInfo(Vector3.zero, Vector3.one, Quaternion.identity);

        animator = GetComponent<Animator>();

        // Animated obstacles start frozen and show their static icon until PlayAnimation runs, so
        // spriteRenderer must be assigned whenever an Animator is present.
        if (animator != null)
        {
            animator.enabled = false;
            spriteRenderer.sprite = icon;
        }

        // Only outside play mode is size recomputed from the local scale divided by the grid size
        // on each axis.
        if (!Application.isPlaying)
        {
            InitializeGridSize();
        }

        spriteFader = GetComponent<FadeInOutSprite>();

        isAlreadySelected = false;

        activeMoveTriggers = activeRotationTriggers = 0;
    }

    //Unity's Start function that is called before the first frame update
    void Start()
    {
        // CreateFromData, SetTransformData and SetOriginalPosition overwrite this reset point
        // later.
        originalPosition = transform.position;
    }

    //Unity's Update function that is called once per frame
    void Update()
    {
        if (this != null)
        {
            // The target is rebuilt every frame from the current position plus (xDistance,
            // yDistance), so the obstacle keeps travelling in that direction at moveSpeed until
            // DisableMovement, rather than stopping at a fixed point.
            if (isMoving)
            {
                Vector3 targetPos = transform.position;
                targetPos.x += xDistance;
                targetPos.y += yDistance;
                transform.position = Vector3.MoveTowards(transform.position, targetPos, moveSpeed * Time.deltaTime);
            }
            // Turns rotationSpeed times 90 degrees per second around the center obstacle, negative
            // about z when clockwise; a speed of 2 gives 180 degrees per second.
            if (isRotating)
            {
                int dir = rotatesClockwise ? -1 : 1;
                transform.RotateAround(closestCenterObstacle.transform.position, Vector3.forward, 90 * Time.deltaTime * rotationSpeed * dir);
            }
        }
    }

    public int GetID()
    {
        return ID;
    }

    public void SetID(int id)
    {
        ID = id;
    }

    //Unity's OnMouseDown function to listen for input on this object
    private void OnMouseDown()
    {
        // A click on an obstacle in the editor is a click within the grid.
        if (levelController == null && SceneManager.GetSceneByName("Level Editor").isLoaded)
        {
            levelController = LevelManager.Instance.GetActiveCreatedLevel().GetLevelController();
        }
        // Outside the Level Editor scene levelController is never set here, so clicks there are
        // ignored.
        if (levelController != null)
        {
            levelController.ClickOccurred();
        }
    }

    //Unity's OnValidate function that is called when any component value is changed in the inspector
    private void OnValidate()
    {
        ResizeGridSize();
    }

    //Unity's OnDrawGizmosSelected function that is called when an object is clicked
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = GizmoColor;
        Gizmos.DrawWireCube((Vector2)transform.position + GetOffset(), GetSize());
    }

    public Sprite GetIcon()
    {
        return icon;
    }

    public Vector2 GetOffset()
    {
        // Offset is counted in grid cells: it is scaled by the local scale, then by the grid size
        // per axis, so offset (1, 0) at scale (2, 1) becomes two grid widths along x.
        return Vector2.Scale(Vector2.Scale(offset, transform.localScale), CustomLevel.GridSize);
    }

    public Vector2 GetSize()
    {
        return Vector2.Scale(size, transform.localScale);
    }

    public void ResetToOriginalPosition()
    {
        transform.position = originalPosition;
    }

    private void InitializeGridSize()
    {
        float xSize = transform.localScale.x / CustomLevel.GridSize.x;
        float ySize = transform.localScale.y / CustomLevel.GridSize.y;

        size = new Vector2(xSize, ySize);
    }

    private void ResizeGridSize()
    {
        // Rounds each axis to the nearest multiple of the grid size with a floor of one cell; with
        // a grid width of 0.5, a size of 1.3 becomes 1.5, and 0.1 rounds to 0 and is then raised
        // to 0.5.
        size.x = Mathf.Round(size.x / CustomLevel.GridSize.x) * CustomLevel.GridSize.x;
        size.x = Mathf.Max(CustomLevel.GridSize.x, size.x);

        size.y = Mathf.Round(size.y / CustomLevel.GridSize.y) * CustomLevel.GridSize.y;
        size.y = Mathf.Max(CustomLevel.GridSize.y, size.y);
    }

    //Overloaded object-comparison methods
    public override bool Equals(object obj)
    {
        // Equality depends on the level ID alone, so two different instances that share an ID
        // compare equal.
        return obj is Obstacle && ID == ((Obstacle)obj).ID;
    }

    //Overloaded comparison operators
    public static bool operator== (Obstacle obstacle1, Obstacle obstacle2)
    {
        // Null is tested by reference only, so this operator treats a destroyed obstacle whose
        // reference is still held as non-null; two non-null operands are compared by ID through
        // Equals.
        bool isLeftObstacleNull = System.Object.ReferenceEquals(obstacle1, null);
        bool isRightObstacleNull = System.Object.ReferenceEquals(obstacle2, null);

        return (isLeftObstacleNull || isRightObstacleNull) ? isLeftObstacleNull == isRightObstacleNull : obstacle1.Equals(obstacle2);
    }

    public static bool operator <(Obstacle obstacle1, Obstacle obstacle2)
    {
        // Orders by x, then by y when x ties: (1, 5) < (1, 3) is false, and (0, 9) < (1, 0) is
        // true.
        return (obstacle1.transform.position.x == obstacle2.transform.position.x) ? 
            obstacle1.transform.position.y < obstacle2.transform.position.y :
            obstacle1.transform.position.x < obstacle2.transform.position.x; 
    }

    /// <summary>
    /// a &gt; b holds exactly when b &lt; a, so for identical positions neither holds.
    /// </summary>
    public static bool operator >(Obstacle obstacle1, Obstacle obstacle2) => obstacle2 < obstacle1;

    public static bool operator !=(Obstacle obstacle1, Obstacle obstacle2) => !(obstacle1 == obstacle2);

    public Point2 GetOriginalCell()
    {
        return originalCell;
    }

    public void SetOriginalCell(Point2 point)
    {
        originalCell = point;
    }

    public Obstacle GetOriginalPrefab()
    {
        return originalPrefab;
    }

    public void SetOriginalPrefab(Obstacle prefab)
    {
        originalPrefab = prefab;
    }

    public void PlayAnimation()
    {
        if (animator != null)
        {
            animator.enabled = true;
        }
    }

    public void StopAnimation()
    {
        if (animator != null)
        {
            animator.enabled = false;
            spriteRenderer.sprite = icon;
        }
    }

    public Color GetColor()
    {
        // Text-based obstacles have no spriteRenderer, so the colour falls back to the Text
        // component; one of the two must be assigned.
        return spriteRenderer != null ? spriteRenderer.color : text.color;
    }

    public void SetColor(Color color)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;
        }
        else
        {
            text.color = color;
        }
    }

    public BoxCollider2D GetActualBounds()
    {
        return actualBounds;
    }

    public Vector3 GetOriginalPosition()
    {
        return originalPosition;
    }

    public void SetOriginalPosition(Vector3 position)
    {
        originalPosition = position;
    }

    public ObstacleData GetData(ScriptableObjectController scriptableObjController)
    {
        // Needs originalPrefab to be set, because the saved index is found by looking up the
        // category and the prefab's name.
        int prefabIndex = scriptableObjController.GetObstacleCategorizer().GetPrefabIndex(obstacleCategory, originalPrefab.name);

        TriggerData triggerData = null;
        if (trigger != null)
        {
            triggerData = trigger.GetData();
        }

        // Obstacles without a teleporter save -1 and false for the teleporter fields.
        int otherTeleporterID = teleporter == null ? -1 : teleporter.GetOtherTeleporterID();
        bool isEntrance = teleporter == null ? false : teleporter.GetEntranceFlag();
        bool isAboveOtherTeleporter = teleporter == null ? false : teleporter.GetAboveOtherTeleporterFlag();

        // Only the x component of the local scale is stored.
        return new ObstacleData(transform.position, transform.localScale.x, transform.rotation, GetColor(), (int)obstacleCategory, prefabIndex, ID, groups, triggerData, otherTeleporterID, isEntrance, isAboveOtherTeleporter);
    }

    public void CreateFromData(Obstacle prefab, ObstacleData data)
    {
        originalPrefab = prefab;
        obstacleCategory = prefab.obstacleCategory;

        // Setting originalPosition as well makes ResetToOriginalPosition return to the loaded
        // spot.
        originalPosition = transform.position = data.GetPosition();
        transform.localScale = data.GetScale();
        transform.rotation = data.GetRotation();
        SetColor(data.GetColor());

        ID = data.GetLevelID();

        groups = data.GetGroups();

        TriggerData triggerData = data.GetTriggerData();

        //This obstacle has a trigger and this trigger has data
        if (trigger != null && triggerData != null)
        {
            trigger.CreateFromData(triggerData);
        }
    }

    public TransformInfo GetTransformData()
    {
        return new TransformInfo(transform.position, transform.localScale, transform.rotation);
    }

    public void SetTransformData(TransformInfo transformInfo)
    {
        transform.localScale = transformInfo.Scale;
        transform.rotation = transformInfo.Rotation;
        transform.position = transformInfo.Position;

        originalPosition = transform.position;
    }

    public bool CanBeRotated()
    {
        return canRotate;
    }

    public bool CanBeScaled()
    {
        return canBeScaled;
    }

    public bool CanBeDeleted()
    {
        return !isPermanent;
    }

    public bool CanBeColored()
    {
        return canBeColored;
    }

    public List<BoxCollider2D> GetColliders()
    {
        return boxColliders;
    }

    public ObstacleCategoryKey GetCategory()
    {
        return obstacleCategory;
    }

    public void SetFadingFlag(bool value)
    {
        if (spriteFader != null)
        {
            spriteFader.SetFadingFlag(value);
        }
    }

    public float GetAlpha() 
    {
        // With no fader the alpha reads as 0.
        return spriteFader != null ? spriteFader.GetAlpha() : 0;
    }

    public void SetAlpha(float alpha)
    {
        if (spriteFader != null)
        {
            spriteFader.SetAlpha(alpha);
        }
    }

    public bool GetSelectionFlag() 
    {
        return isAlreadySelected;
    }

    public void SetSelectionFlag(bool value)
    {
        isAlreadySelected = value;
    }

    public void DisableSingleSelection()
    {
        singleSelector.SetActive(false);
    }

    public void MoveSingleSelector(bool isEditing)
    {
        Vector3 currentPosition = singleSelector.transform.position;
        // Only z changes, chosen by isEditing; x and y stay where they are.
        currentPosition.z = isEditing ? 0 : -50;
        
        singleSelector.transform.position = currentPosition;
    }

    public Trigger GetTrigger()
    {
        return trigger;
    }

    public List<int> GetGroups()
    {
        // A null list yields a new empty list on every call, so adding to the result does not
        // change this obstacle's groups.
        return groups == null ? new List<int>() : groups;
    }

    public void SetGroups(List<int> groups)
    {
        this.groups = groups;
    }

    public Teleporter GetTeleporter()
    {
        return teleporter;
    }

    /// <summary>
    /// Each call adds one move trigger and replaces the direction and speed from any earlier call.
    /// Speed is distance over duration: distances (3, 4) and duration 2 give a length of 5 and 2.5
    /// units per second. Duration must be positive for the speed to be finite.
    /// </summary>
    public void EnableMovement(bool followX, bool followY, float distanceX, float distanceY, float duration)
    {
        isMoving = true;

        ++activeMoveTriggers;

        this.duration = duration;

        followsPlayerX = followX;
        followsPlayerY = followY;

        xDistance = distanceX;
        yDistance = distanceY;

        targetPosition = transform.position;

        targetPosition.x += xDistance;
        targetPosition.y += yDistance;

        moveSpeed = Vector3.Distance(transform.position, targetPosition) / duration;
    }

    /// <summary>
    /// Releases one move trigger and stops movement at zero; the count never goes negative, and a
    /// call made at zero still stops movement.
    /// </summary>
    public void DeactivateMoveTrigger()
    {
        if (activeMoveTriggers > 0)
        {
            --activeMoveTriggers;
        }
    
        if (activeMoveTriggers == 0)
        {
            DisableMovement();
        }
    }

    /// <summary>
    /// Stops movement at once and discards every outstanding move trigger.
    /// </summary>
    public void DisableMovement()
    {
        isMoving = followsPlayerX = followsPlayerY = false;

        activeMoveTriggers = 0;
    }

    /// <summary>
    /// Each call adds one rotation trigger and replaces the speed, direction and always-active
    /// flag.
    /// </summary>
    public void EnableRotation(float speed, int rotations, bool clockwise, int centerGroup, bool alwaysActive)
    {
        isRotating = true;

        rotationSpeed = speed;
        rotatesClockwise = clockwise;
        numRotations = rotations;
        alwaysRotating = alwaysActive;

        ++activeRotationTriggers;

        //Get the center obstacle to rotate around
        bool isInEditor = SceneManager.GetSceneByName("Level Editor").isLoaded;

        // The created level is searched while the Level Editor is loaded, and the downloaded level
        // otherwise.
        List<Obstacle> levelObstacles = isInEditor ? LevelManager.Instance.GetActiveCreatedLevel().GetLevelObstacles() : LevelManager.Instance.GetActiveDownloadedLevel().GetLevelObstacles();

        List<Obstacle> obstaclesWithSelectedGroup = levelObstacles.Where(obstacle => obstacle.GetGroups().Contains(centerGroup)).ToList();

        // Sorts by 2D distance; if this obstacle is itself in centerGroup, it is the nearest match
        // at distance 0 and spins in place.
        List<Obstacle> sortedObstacles = obstaclesWithSelectedGroup.OrderBy(obstacle => Vector2.Distance(transform.position, obstacle.transform.position)).ToList();

        // With no match, any earlier center is kept; Update needs a center before it can rotate.
        if (sortedObstacles.Count > 0)
        {
            closestCenterObstacle = sortedObstacles[0].gameObject;
        } 
    }

    public bool GetAlwaysRotatingFlag()
    {
        return alwaysRotating;
    }

    public void DeactivateRotationTrigger()
    {
        if (activeRotationTriggers > 0)
        {
            --activeRotationTriggers;
        }

        if (activeRotationTriggers == 0)
        {
            DisableRotation();
        }
    }

    public void DisableRotation()
    {
        isRotating = false;
        alwaysRotating = false;

        activeRotationTriggers = 0;
    }

    public bool GetFlashingFlag()
    {
        return isFlashing;
    }

    public void SetFlashingFlag(bool flashing)
    {
        isFlashing = flashing;

        // Turning flashing on switches fading off, and a FadeInOutSprite must be present then,
        // because spriteFader is used here without a null check.
        if (flashing && spriteFader.GetFadingFlag())
        {
            spriteFader.SetFadingFlag(false);
        }
    }

    public void SetPlayer(GameObject player)
    {
        this.player = player;
    }

    public void CacheTransformData()
    {
        cachedTransformInfo = new TransformInfo(transform.position, transform.localScale, transform.rotation);
    }

    public void RestoreTransformData()
    {
        transform.position = cachedTransformInfo.Position;
        transform.localScale = cachedTransformInfo.Scale;
        transform.rotation = cachedTransformInfo.Rotation;
    }

    [SerializeField]
    private UseOncePowerUp powerUpSingleUse;

    public void ResetPowerUpTag()
    {
        if (powerUpSingleUse != null)
        {
            powerUpSingleUse.ResetTag();
        }
    }
}
