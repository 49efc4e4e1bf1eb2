/*
 * Runs a level editor on top of the CustomLevel component on the same object. Each frame, Update
 * turns mouse input into one of two things: drag placement of the chosen obstacle in Build mode,
 * or a click or box selection in Edit mode. Selected obstacles are reparented under a temporary
 * SelectionContainer, so move, scale, rotate, color, copy and delete act on them together, and
 * DeselectObstacles destroys that container. Every edit pushes its inverse as an EditorOperation
 * (a callback plus a parameter dictionary); Undo and Redo pop and run these, and the Auto*
 * callbacks unpack the dictionary back into the same edit methods. SetEditorModeUI and then
 * SetExtraEditingUI must run before Update or any edit, since nearly every path toggles the
 * buttons they store.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Awake reads CustomLevel from this GameObject, and this attribute makes Unity add one if it is
/// missing.
/// </summary>
[RequireComponent(typeof(CustomLevel))]
public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Update only reacts to Build and Edit. MusicLine and Playtest are the two modes that
    /// SaveCurrentEditorSpecificMode refuses to remember. Build is the first member, so an unset
    /// Mode field starts as Build.
    /// </summary>
    public enum Mode
    {
        Build, Edit, MusicLine, Playtest
    }
    /// <summary>
    /// The current selection. While a selection container exists, these obstacles are its children,
    /// so container transforms move them. Emptied by DeselectObstacles and by every Remove
    /// overload.
    /// </summary>
    private List<Obstacle> activeObstacles;
    /// <summary>
    /// Prefab placed by Build-mode dragging. While it is null, Update's build branch and
    /// BuildObstacle do nothing.
    /// </summary>
    private Obstacle currentObstacleChoice;
    private GameObject copyableObstacle;
    /// <summary>
    /// Assigned in SetExtraEditingUI. Enabled and disabled through editorModeUI.ToggleButton on
    /// each button's CanvasGroup, so every button needs that component.
    /// </summary>
    private Button copyButton, pasteButton, deleteButton, undoButton, redoButton, freeScaleButton, snapToggleButton, colorModButton, rotateLeftButton, rotateRightButton, editTriggerButton, setGroupButton;

    [Tooltip("Canvas for level editing UI"), SerializeField] private BGColorOrganizer bgColorOrganizer;
    [Tooltip("Canvas for level editing UI"), SerializeField] private BGAnimationOrganizer bgAnimOrganizer;
    [Tooltip("Canvas for level editing UI"), SerializeField] private CameraAnimationOrganizer cameraAnimOrganizer;
    [Tooltip("Canvas for level editing UI"), SerializeField] private ParticleColorOrganizer particleColorOrganizer;

    private CustomLevel level;
    /// <summary>
    /// The last Build or Edit mode recorded by SaveCurrentEditorSpecificMode, reapplied through
    /// SetMode by RestoreCurrentEditorSpecificMode.
    /// </summary>
    private Mode currentEditorSpecificMode;
    /// <summary>
    /// Starts as Build, the enum's first member, until SetMode is called.
    /// </summary>
    private Mode currentMode;

    private List<Object> objects;

    /// <summary>
    /// Each entry holds a callback and its dictionary. Entries on the undo stack carry IsUndo true,
    /// and entries on the redo stack carry IsRedo true. That is how a replayed edit knows which
    /// stack its inverse belongs on.
    /// </summary>
    private Stack<EditorOperation> undoStack, redoStack;

    private bool hasMenuOpen;
    /// <summary>
    /// True while the left button is held after a press that ClickOccurred armed in Edit mode.
    /// OnGUI draws the selection rectangle only while this is set.
    /// </summary>
    private bool isSelecting;
    /// <summary>
    /// A 1x1 white texture that DrawScreenRect stretches over a rectangle and tints through
    /// GUI.color.
    /// </summary>
    private Texture2D selectionTexture;
    /// <summary>
    /// Screen position where the current box selection began. The opposite corner is always the
    /// live Input.mousePosition.
    /// </summary>
    private Vector3 currentMousePosition;

    private GameObject selectionContainer;
    /// <summary>
    /// Set only by ClickOccurred. Update ignores presses and releases unless it is set. Release in
    /// Edit mode clears it, and so does any Build-mode frame without an active drag, so each
    /// gesture needs a fresh ClickOccurred.
    /// </summary>
    private bool clickedWithinGrid;
    /// <summary>
    /// Marks the cell picked by a single click. While it is active, PasteObstacle pastes at its
    /// position instead of the camera centre.
    /// </summary>
    [Tooltip("Canvas for level editing UI"), SerializeField] private GameObject selectedCellIcon;

    /// <summary>
    /// Looked up by GameObject name in Awake. It draws and hides the handles around each selection
    /// container.
    /// </summary>
    private SelectionBoxDesigner boxDesigner;

    /// <summary>
    /// Set through SetBoundaries. Used to clamp teleporter partners and rotated selections, and to
    /// skip recreated obstacles whose x exceeds rightBound.
    /// </summary>
    private float leftBound, rightBound;
    private float topBound, bottomBound;

    /// <summary>
    /// When the chosen prefab is a decoration, a freshly built obstacle takes activeObstacleColor
    /// instead of white.
    /// </summary>
    private bool activeObstacleIsDecoration;
    private Color activeObstacleColor;

    /// <summary>
    /// The clipboard built by SetCopyableObstacles. PasteObstacle shifts its IDs in place, so each
    /// paste starts from the previous paste's numbers.
    /// </summary>
    private List<ObstacleRecreationData> copiedObstacleData;

    /// <summary>
    /// Starts true. Snapping applies to free drags that go through the Move overload taking a
    /// position, and ToggleSnapToCell flips it.
    /// </summary>
    private bool snapToCell;

    private Slider freeScaleSlider;
    private Color selectedColor;
    private Text scaleReporter;
    private Text obstacleCounter;
    private UIEditorMode editorModeUI;
    private GameObject colorPicker;
    [SerializeField] private Color unselectedTextColor, selectedTextColor;
    /// <summary>
    /// UI objects hidden while the color picker is open and shown again when it closes.
    /// </summary>
    private List<GameObject> poolInteractables;

    /// <summary>
    /// During a Build drag, currentPoint is the cell under the mouse and previousPoint is the last
    /// cell built on. Point2.invalid marks "no cell yet", so the first cell of a new drag always
    /// counts as a change.
    /// </summary>
    private Point2 previousPoint, currentPoint, initialPoint;

    /// <summary>
    /// Follows the mouse during Build drags. It is snapped to the cell, and its position becomes
    /// the centre of the overlap test for existing obstacles.
    /// </summary>
    private GameObject mouseTracker;

    /// <summary>
    /// While true, Edit-mode input in Update is skipped entirely, including the button refresh.
    /// </summary>
    private bool cameraSwipeActive;
    /// <summary>
    /// addingMusicLines turns an Edit-mode single click into music line generation.
    /// </summary>
    private bool addingMusicLines, removingMusicLines;

    /// <summary>
    /// A one-shot flag: when set, the next Scale() call skips scaling and clears it.
    /// ToggleFreeScale sets it before moving the slider itself.
    /// </summary>
    private bool valueChangedByToggle;
    /// <summary>
    /// The scale last applied through the slider, used as the old scale by Scale(). ToggleFreeScale
    /// seeds it from the selected obstacle's lossyScale.x.
    /// </summary>
    private float currentScale;

    #region Basic MonoBehaviour Methods

    /// <summary>
    /// Prepares empty state. Every field that Update reads before the first click (stacks, lists,
    /// points, flags) is set here so the first frame has something valid to test.
    /// </summary>
    private void Awake()
    {
        level = GetComponent<CustomLevel>();
        // Starts with no build choice, so Build-mode drags do nothing until SetActiveObstacle
        // receives a prefab.
        SetActiveObstacle(null, false);
        objects = new List<Object>();
        undoStack = new Stack<EditorOperation>();
        redoStack = new Stack<EditorOperation>();
        snapToCell = true;
        // Point2.invalid differs from any real cell, so the first grid cell reached in a drag
        // passes the previousPoint != currentPoint test.
        initialPoint = currentPoint = previousPoint = Point2.invalid;
        isSelecting = hasMenuOpen = false;
        selectionTexture = new Texture2D(1, 1);
        selectionTexture.SetPixel(0, 0, Color.white);
        // Apply uploads the pixel set above. Without it the texture would not carry the white
        // pixel when drawn.
        selectionTexture.Apply();

        activeObstacles = new List<Obstacle>();
        clickedWithinGrid = false;
        cameraSwipeActive = false;
        addingMusicLines = removingMusicLines = false;
        // Requires an active object named BoxDesigner with a SelectionBoxDesigner in the scene.
        // GameObject.Find returns null otherwise, and GetComponent on it throws.
        boxDesigner = GameObject.Find("BoxDesigner").GetComponent<SelectionBoxDesigner>();
        copiedObstacleData = new List<ObstacleRecreationData>();
    }

    /// <summary>
    /// Edit mode turns a press and release into either a single-cell click or a box selection.
    /// Build mode places the chosen obstacle in each new cell the held mouse enters. Both depend on
    /// ClickOccurred having set clickedWithinGrid for the current press.
    /// </summary>
    private void Update()
    {
        // If we are in edit mode
        if (currentMode == Mode.Edit)
        {
            // A camera swipe owns the mouse, so selection is suspended until
            // ToggleCameraSwipe(false).
            if (!cameraSwipeActive)
            {
                // Clicking start
                if (Input.GetMouseButtonDown(0) && clickedWithinGrid)
                {
                    // Records the drag start. OnGUI then draws a rectangle from here to the cursor
                    // until release.
                    isSelecting = true;
                    currentMousePosition = Input.mousePosition;
                }

                // Clicking ended.
                if (Input.GetMouseButtonUp(0) && clickedWithinGrid)
                {
                    // Clearing these on release ends the rectangle drawing and requires a new
                    // ClickOccurred before the next selection.
                    clickedWithinGrid = false;
                    isSelecting = false;

                    // Both ends of the gesture are turned into grid cells. A press and release in
                    // the same cell count as a click even if the mouse moved slightly within it.
                    Point2 pressPoint = level.ConvertPositionToPoint(Camera.main.ScreenToWorldPoint(currentMousePosition));
                    Point2 releasePoint = level.ConvertPositionToPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                    // A click marks the cell, then still falls through to the overlap test below.
                    // The tiny box around the click point therefore also selects any obstacle
                    // under the cursor.
                    if (pressPoint == releasePoint)
                    {
                        // In music-line adding mode, a click creates a line at the cursor and
                        // returns, so no selection or button update happens that frame.
                        if (addingMusicLines)
                        {
                            level.GenerateMusicLine(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                            return;
                        }
                        SelectCell();
                    }

                    #region Multi-Selection logic

                    // selectedPowerups counts selected obstacles in the categories that may not
                    // rotate or free-scale. selectedColorables counts those the color picker can
                    // affect. Both feed the button rules below.
                    int selectedPowerups = 0;
                    int selectedColorables = 0;

                    Vector3 cornerOneWorld = Camera.main.ScreenToWorldPoint(currentMousePosition);
                    Vector3 cornerTwoWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // center
                    Vector2 drawCenter = new Vector2((cornerOneWorld.x + cornerTwoWorld.x) / 2, (cornerOneWorld.y + cornerTwoWorld.y) / 2);
                    // Absolute differences make the size positive whichever way the drag went. The
                    // same corners give size (3,2).
                    Vector2 boxSize = new Vector2(Mathf.Abs(cornerTwoWorld.x - cornerOneWorld.x), Mathf.Abs(cornerTwoWorld.y - cornerOneWorld.y));
                    // Only colliders on the layer named Obstacle are tested. The bit shift turns
                    // the layer index into a mask with just that bit set.
                    Collider2D[] overlap = Physics2D.OverlapBoxAll(drawCenter, boxSize, 0, 1 << LayerMask.NameToLayer("Obstacle"));
                    for (int i = 0; i < overlap.Length; i++)
                    {
                        // Colliders sit on children, so the Obstacle component is read from the
                        // collider's parent. Hits whose parent has no Obstacle are ignored.
                        Obstacle current = overlap[i].transform.parent.GetComponent<Obstacle>();
                        if (current != null)
                        {
                            // Appends to the selection that ClickOccurred emptied at the start of
                            // this gesture.
                            activeObstacles.Add(current);

                            ObstacleCategoryKey category = current.GetCategory();
                            // These five categories count as power-up-like: any one of them in the
                            // selection disables rotation and free scaling.
                            if (category == ObstacleCategoryKey.PowerUps || category == ObstacleCategoryKey.Keys || category == ObstacleCategoryKey.Vehicles || category == ObstacleCategoryKey.Triggers || category == ObstacleCategoryKey.Animated)
                            {
                                selectedPowerups++;
                            }

                            if (current.CanBeColored())
                            {
                                selectedColorables++;
                            }
                        }
                    }
                    #endregion

                    // An empty result leaves no container and falls through to the disable block
                    // below.
                    if (activeObstacles.Count > 0)
                    {
                        // Wraps the selection in a new container before the buttons are enabled,
                        // so every command they trigger has a container to act on.
                        CreateSelectionContainer();

                        editorModeUI.ToggleButton(copyButton.gameObject.GetComponent<CanvasGroup>(), true);
                        editorModeUI.ToggleButton(deleteButton.gameObject.GetComponent<CanvasGroup>(), true);
                        // Free scaling needs exactly one selected obstacle outside the
                        // power-up-like categories. A two-block selection, for example, leaves it
                        // off.
                        editorModeUI.ToggleButton(freeScaleButton.gameObject.GetComponent<CanvasGroup>(), activeObstacles.Count == 1 && selectedPowerups == 0);
                        editorModeUI.ToggleButton(colorModButton.gameObject.GetComponent<CanvasGroup>(), selectedColorables > 0);
                        editorModeUI.ToggleButton(rotateLeftButton.gameObject.GetComponent<CanvasGroup>(), selectedPowerups == 0);
                        editorModeUI.ToggleButton(rotateRightButton.gameObject.GetComponent<CanvasGroup>(), selectedPowerups == 0);
                        // The trigger editor opens only for a single obstacle that has a Trigger.
                        editorModeUI.ToggleButton(editTriggerButton.gameObject.GetComponent<CanvasGroup>(), activeObstacles.Count == 1 && activeObstacles[0].GetTrigger() != null);
                        editorModeUI.ToggleButton(setGroupButton.gameObject.GetComponent<CanvasGroup>(), true);
                    }
                }

                // Runs on every Edit-mode frame with an empty selection, not only on release, so
                // buttons stay off after anything that clears the selection.
                if (activeObstacles.Count == 0)
                {
                    editorModeUI.ToggleButton(copyButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(deleteButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(freeScaleButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(colorModButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(rotateLeftButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(rotateRightButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(editTriggerButton.gameObject.GetComponent<CanvasGroup>(), false);
                    editorModeUI.ToggleButton(setGroupButton.gameObject.GetComponent<CanvasGroup>(), false);
                }
            }
        }
        // If we are in build mode
        else
        {
            // Any mode other than Edit stops the rectangle, so switching modes mid-drag leaves
            // nothing drawn.
            isSelecting = false;
            if (currentMode == Mode.Build)
            {
                // Dragging current selected obstacle (single)
                if (Input.GetMouseButton(0) && clickedWithinGrid && currentObstacleChoice != null)
                {
                    // The build branch only runs while the button is held after an armed press and
                    // a prefab is chosen. Any other frame falls to the reset in the else branch.
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mouseTracker.transform.position = mousePos;
                    bool mouseWithinGrid = level.IsWithinGrid(mousePos);
                    // Positions outside the grid are ignored but do not end the drag, so
                    // re-entering the grid resumes building.
                    if (mouseWithinGrid)
                    {
                        currentPoint = level.ConvertPositionToPoint(mousePos);
                        // Building happens once per newly entered cell, so holding still does not
                        // stack copies.
                        if (previousPoint != currentPoint)
                        {
                            previousPoint = currentPoint;
                            // The tracker is moved to the snapped cell, and its position becomes
                            // the centre of the overlap box below.
                            level.SnapToGrid(mouseTracker.transform.position, mouseTracker.transform);
                            
                            float cellSpacing = level.GetGridCellSpacing();
                            // Collects every obstacle collider overlapping one grid cell's area
                            // around the snapped position.
                            List<Collider2D> collisions = Physics2D.OverlapBoxAll(mouseTracker.transform.position, CustomLevel.GridSize, 0f, 1 << LayerMask.NameToLayer("Obstacle")).ToList();
                            // A build is allowed only if none of the overlapping obstacles came
                            // from a prefab with the same name as the current choice. Different
                            // prefabs may share a cell.
                            if (collisions.Where(obstacle => obstacle.transform.parent.GetComponent<Obstacle>().GetOriginalPrefab().name == currentObstacleChoice.name).ToList().Count == 0)
                            {
                                BuildObstacle();
                            }
                        }
                    }
                }
                else
                {
                    // Releasing, leaving Build, or losing the prefab disarms the drag and resets
                    // the points, so the next drag starts fresh.
                    clickedWithinGrid = false;
                    initialPoint = currentPoint = previousPoint = Point2.invalid;
                }
            }
        }
    }

    #region Obstacle to SelectionBox communications

    /// <summary>
    /// Create the selection box container that has a border image and control points.
    /// </summary>
    private void CreateSelectionContainer(float scale = 1f)
    {
        // create selection box
        selectionContainer = new GameObject("SelectionContainer");
        // A trigger collider spans the selection. The SelectionBox receives this controller so its
        // handles can call back into edits.
        BoxCollider2D collider = selectionContainer.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        SelectionBox sbScript = selectionContainer.AddComponent<SelectionBox>();
        sbScript.SetLevelController(this) ;

        // Scale() passes the new scale here so a rebuilt container keeps the size the obstacles
        // were just given.
        selectionContainer.transform.localScale = new Vector3(scale, scale, scale);

        // create the small sprites that will control the box
        boxDesigner.CreateSelectionBox(activeObstacles, selectionContainer, leftBound, rightBound, bottomBound, topBound);

        // Obstacles are reparented only after the container exists. From then on, transforms
        // applied to the container move them. Null entries are skipped.
        foreach (Obstacle activeObs in activeObstacles)
        {
            if (activeObs != null)
            {
                activeObs.transform.SetParent(selectionContainer.transform);
                // Marks each obstacle as selected. DeselectObstacles and SetMode clear the flag
                // again.
                activeObs.SetSelectionFlag(true);
            }
        }
    }

    #endregion

    /// <summary>
    /// The parameters arrive as minX, minY, maxX, maxY and are stored as left, bottom, right, top.
    /// </summary>
    public void SetBoundaries(float minX, float minY, float maxX, float maxY)
    {
        leftBound = minX;
        bottomBound = minY;
        rightBound = maxX;
        topBound = maxY;
    }

    /// <summary>
    /// The LevelController was clicked, whether on an obstacle or a blank cell.
    /// </summary>
    public void ClickOccurred()
    {
        // Clears every part of the previous selection state before arming the grid click that
        // Update waits for.
        DeselectCell();
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();
        clickedWithinGrid = true;
    }

    #endregion

    #region Convenience Methods
    /// <summary>
    /// Replays a removal's inverse. The dictionary carries IsUndo, IsRedo and MultiAdd. A single
    /// add also needs Obstacle, Point, OriginalID, OriginalTransform, OriginalColor,
    /// OriginalTriggerData and OriginalGroups; a multi-add needs ObstacleData. The casts throw if a
    /// key is missing or of the wrong type.
    /// </summary>
    public void AutoAddObstacle(Dictionary<string, object> parameters)
    {
        // The selection is dropped first, so a replayed add never lands inside a stale container.
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        bool undo = (bool)parameters["IsUndo"];
        bool redo = (bool)parameters["IsRedo"];
        bool multiadd = (bool)parameters["MultiAdd"];

        if (!multiadd)
        {
            // If the level is full, nothing is added and no inverse is pushed. The entry was
            // already popped by Undo or Redo, so that step ends there.
            if (level.TotalObstacles + 1 <= level.MAX_NUM_OBSTACLES)
            {
                Obstacle obstacle = parameters["Obstacle"] as Obstacle;
                Point2 point = (Point2)parameters["Point"];
                int originalID = (int)parameters["OriginalID"];
                TransformInfo originalTransform = parameters["OriginalTransform"] as TransformInfo;
                Color originalColor = (Color)parameters["OriginalColor"];
                TriggerData originalTriggerData = parameters["OriginalTriggerData"] as TriggerData;
                List<int> originalGroups = parameters["OriginalGroups"] as List<int>;

                // A saved x beyond the right boundary is not restored.
                if (originalTransform.Position.x <= rightBound)
                {
                    AddObstacle(obstacle, point, originalTransform, undo, redo, originalColor, originalID, originalTriggerData, originalGroups);
                }
            }
        }
        else
        {
            List<ObstacleRecreationData> recreationData = parameters["ObstacleData"] as List<ObstacleRecreationData>;
            // A multi-add is all or nothing: with 98 of 100 used, a three-obstacle list is refused
            // whole.
            if (level.TotalObstacles + recreationData.Count <= level.MAX_NUM_OBSTACLES)
            {
                AddObstacle(recreationData, undo, redo);
            }
        }
    }

    /// <summary>
    /// Replays an add's inverse. MultiRemove picks between the ObstacleRecreationData list and the
    /// single ObstacleRecreationDatum plus Point.
    /// </summary>
    public void AutoRemoveObstacle(Dictionary<string, object> parameters)
    {
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        bool undo = (bool)parameters["IsUndo"];
        bool redo = (bool)parameters["IsRedo"];
        bool multiRemove = (bool)parameters["MultiRemove"];

        if (multiRemove)
        {
            List<ObstacleRecreationData> recreationData = parameters["ObstacleRecreationData"] as List<ObstacleRecreationData>;
            Remove(undo, redo, recreationData);
        }
        else
        {
            ObstacleRecreationData recreationData = parameters["ObstacleRecreationDatum"] as ObstacleRecreationData;
            Point2 point = (Point2)parameters["Point"];
            Remove(undo, redo, recreationData, point);
        }
    }

    /// <summary>
    /// Adds one obstacle. A teleporter prefab also creates its linked partner. The undo or redo
    /// entry is a removal carrying recreation data, so the inverse can later rebuild the obstacle
    /// with the same ID, color, trigger and groups. The return value is level.Add's result for the
    /// first obstacle only.
    /// </summary>
    public bool AddObstacle(Obstacle obstacle, Point2 point, TransformInfo transformInfo, bool isUndo, bool isRedo, Color originalColor, int originalID = 0, TriggerData triggerData = null, List<int> groups = null)
    {
        // Uses Unity's object truthiness, so a destroyed prefab reference is refused just like
        // null.
        if (!obstacle)
        {
            Debug.LogError("A null obstacle cannot be added to the level!", gameObject);
            return false;
        }

        Obstacle newObstacle;
        // Undo and redo restore the recorded color. A fresh placement ignores originalColor and
        // uses the decoration color or white. For example, BuildObstacle's white is only used when
        // the chosen prefab is not a decoration.
        bool added = level.Add(obstacle, point, transformInfo, out newObstacle, isUndo, isRedo, isUndo || isRedo ? originalColor : (activeObstacleIsDecoration ? activeObstacleColor : Color.white), originalID);
        // Forces the new obstacle onto z = 0, whatever depth the camera-derived position had.
        newObstacle.transform.position = new Vector3(newObstacle.transform.position.x, newObstacle.transform.position.y, 0);
        // Writes the flattened position back into transformInfo, so the recreation data below
        // records where the obstacle actually is.
        transformInfo.Position = new Vector3(newObstacle.transform.position.x, newObstacle.transform.position.y, 0);
        // Shows the per-obstacle selector only when the editor is in Edit mode.
        newObstacle.MoveSingleSelector(currentMode == Mode.Edit);

        Trigger trigger = newObstacle.GetTrigger();
        // Trigger data is only applied when both the data and a Trigger component exist. A prefab
        // without one silently ignores the data.
        if (triggerData != null && trigger != null)
        {
            trigger.CreateFromData(triggerData);
        }

        if (groups != null)
        {
            newObstacle.SetGroups(groups);
        }

        Teleporter teleporter = newObstacle.GetTeleporter();
        if (teleporter == null)
        {
            // An other-teleporter ID of -1 and both flags false mark a non-teleporter in
            // recreation data. PasteObstacle relies on the -1 to leave such IDs unshifted.
            int otherID = -1;
            bool entranceFlag = false;
            bool isAboveOtherTeleporter = false;

            ObstacleRecreationData data = new ObstacleRecreationData(obstacle, transformInfo, newObstacle.GetID(), newObstacle.GetColor(), otherID, entranceFlag, isAboveOtherTeleporter, triggerData, newObstacle.GetGroups());
            if (newObstacle != null)
            {
                // An obstacle that cannot be deleted gets no undo entry, so it cannot be removed
                // by undoing its placement.
                if (newObstacle.CanBeDeleted())
                {
                    // Rule used by every edit: an action run as part of an undo pushes its inverse
                    // onto the redo stack. Any other action, fresh or redo, pushes its inverse
                    // onto the undo stack, which keeps a redone edit undoable. A fresh action
                    // also empties the redo stack, whose entries no longer fit the changed level.
                    if (isUndo)
                    {
                        redoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>()
                        {
                            {"ObstacleRecreationDatum", data },
                            {"Point", point },
                            {"IsUndo" ,false},
                            {"IsRedo", true },
                            {"MultiRemove", false }
                        }));
                    }
                    else
                    {
                        // Only a fresh edit clears redo. A redo that pushes onto undo keeps the
                        // rest of the redo stack.
                        if (!isRedo)
                            redoStack.Clear();
                        undoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>()
                        {
                            {"ObstacleRecreationDatum", data },
                            {"Point", point },
                            {"IsUndo" ,true},
                            {"IsRedo", false },
                            {"MultiRemove", false }
                        }));
                    }
                    SetUndoRedoInteractability();
                }
            }
        }
        // Teleporters, and thus their segments, exists as pairs. We handle adding both of them at once.
        else
        {
            // Generate and set up half of the pair.
            // This half is the one the player actually added
            teleporter.SetEntranceFlag(true);
            // The partner's transform starts from the placed obstacle's flattened position and the
            // requested scale and rotation.
            TransformInfo teleporterTransform = new TransformInfo(newObstacle.transform.position, transformInfo.Scale, transformInfo.Rotation);
            // The partner goes 2.5 units above unless that would cross topBound. For example, with
            // topBound 10 and y 8, 10.5 exceeds 10, so the partner goes to 5.5 and this half is
            // flagged as above the other.
            if (teleporterTransform.Position.y + 2.5f > topBound)
            {
                teleporter.SetAboveOtherTeleporterFlag(true);
                teleporterTransform.Position = new Vector3(teleporterTransform.Position.x, teleporterTransform.Position.y - 2.5f, teleporterTransform.Position.z);
            }
            else
            {
                teleporter.SetAboveOtherTeleporterFlag(false);
                teleporterTransform.Position = new Vector3(teleporterTransform.Position.x, teleporterTransform.Position.y + 2.5f, teleporterTransform.Position.z);
            }
            // ChangePortal runs after both flags are set, so it sees the final entrance and above
            // states.
            teleporter.ChangePortal();

            // Generate the other half of the pair.
            // This half is the automatically generated one
            Obstacle newOtherObstacle;
            // The partner is added from the same prefab and grid point, with the offset transform
            // and the same color rule. This Add's result does not affect the return value.
            level.Add(obstacle, point, teleporterTransform, out newOtherObstacle, isUndo, isRedo, isUndo || isRedo ? originalColor : (activeObstacleIsDecoration ? activeObstacleColor : Color.white), originalID);
            // Sets the depth of the generated half and...
            newOtherObstacle.transform.position = new Vector3(newOtherObstacle.transform.position.x, newOtherObstacle.transform.position.y, newOtherObstacle.GetCategory() == ObstacleCategoryKey.Platforms ? 1f : (newOtherObstacle.CanBeDeleted() ? 0f : -1f));
            newOtherObstacle.SetGroups(groups);

            // ... and then emulates the original pipe settings on this other pipe, maintaining the functional pairity of the two.
            Teleporter otherTeleporter = newOtherObstacle.GetTeleporter();
            // The partner is the exit, and its above flag is the opposite of the entrance's, so
            // exactly one half of each pair is above.
            otherTeleporter.SetEntranceFlag(false);
            otherTeleporter.SetAboveOtherTeleporterFlag(!teleporter.GetAboveOtherTeleporterFlag());
            otherTeleporter.ChangePortal();

            int ID = newObstacle.GetID();
            int otherID = newOtherObstacle.GetID();
            // Links are set both by ID and by reference in each direction. Copy, delete and move
            // later follow either one.
            teleporter.SetOtherTeleporterID(otherID);
            teleporter.SetOtherTeleporter(otherTeleporter);

            otherTeleporter.SetOtherTeleporterID(ID);
            otherTeleporter.SetOtherTeleporter(teleporter);

            // Push what we did to respective stacks
            List<ObstacleRecreationData> recreationData = new List<ObstacleRecreationData>();

            // Both halves are recorded with each other's IDs and opposite entrance flags. The list
            // version of AddObstacle can then relink them in either order when the removal is
            // undone.
            recreationData.Add(new ObstacleRecreationData(
                obstacle,
                transformInfo,
                ID,
                newObstacle.GetColor(),
                otherID,
                true,
                teleporter.GetAboveOtherTeleporterFlag(),
                null,
                groups));
            recreationData.Add(new ObstacleRecreationData(
                obstacle,
                teleporterTransform,
                otherID,
                newOtherObstacle.GetColor(),
                ID,
                false,
                otherTeleporter.GetAboveOtherTeleporterFlag(),
                null,
                groups));

            // A single multi-remove entry undoes both halves at once, so a pair never comes back
            // half-present.
            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>
                {
                    { "ObstacleRecreationData", recreationData },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "MultiRemove", true }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>
                {
                    { "ObstacleRecreationData", recreationData },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "MultiRemove", true }
                }));
            }
            SetUndoRedoInteractability();
        }

        // The counter is refreshed whether or not level.Add succeeded.
        ReportObstacleCount();
        return added;
    }

    /// <summary>
    /// Add each of the given obstacle recreation data into the CustomLevel
    /// </summary>
    /// <param name="obstacleData"></param>
    /// <param name="isUndo"></param>
    /// <param name="isRedo"></param>
    /// <returns></returns>
    public bool AddObstacle(List<ObstacleRecreationData> obstacleData, bool isUndo, bool isRedo)
    {
        // Counts only entries inside the right boundary. It decides whether an inverse is pushed
        // at all.
        int addedCount = 0;

        // Teleporters still waiting for their other half, by ID
        Dictionary<int, Teleporter> entranceTeleporters = new Dictionary<int, Teleporter>();
        // Halves seen before their partner wait here, keyed by their own ID, until the partner
        // arrives. Order in the list therefore does not matter.
        Dictionary<int, Teleporter> exitTeleporters = new Dictionary<int, Teleporter>();

        foreach (ObstacleRecreationData data in obstacleData)
        {
            // Entries beyond rightBound are skipped but stay in the list, and that list is what
            // goes into the undo or redo entry below.
            if (data.originalTransform.Position.x <= rightBound)
            {
                Obstacle newObstacle;
                level.Add(data, isUndo, isRedo, out newObstacle);
                newObstacle.MoveSingleSelector(currentMode == Mode.Edit);

                // Copy Trigger Data
                Trigger trigger = newObstacle.GetTrigger();
                if (data.originalTriggerData != null && trigger != null)
                {
                    trigger.CreateFromData(data.originalTriggerData);
                }

                // Copy group numbers
                if (data.originalGroups != null)
                {
                    // A copy, so pastes of the same data keep groups of their own.
                    newObstacle.SetGroups(new List<int>(data.originalGroups));
                }

                // Copy Teleporter Data
                Teleporter teleporter = newObstacle.GetTeleporter();
                if (teleporter != null)
                {
                    // Restores the recorded flags and partner ID before ChangePortal, so the
                    // portal reflects the saved state.
                    teleporter.SetEntranceFlag(data.originalEntranceFlag);
                    teleporter.SetAboveOtherTeleporterFlag(data.originalAboveFlag);

                    teleporter.SetOtherTeleporterID(data.originalOtherTeleporterID);
                    teleporter.ChangePortal();

                    // Entrance
                    if (data.originalEntranceFlag)
                    {
                        // If an exit is already in editor's queue
                        if (exitTeleporters.ContainsKey(data.originalOtherTeleporterID))
                        {
                            teleporter.SetOtherTeleporter(exitTeleporters[data.originalOtherTeleporterID]);
                            exitTeleporters[data.originalOtherTeleporterID].SetOtherTeleporter(teleporter);
                            exitTeleporters.Remove(data.originalOtherTeleporterID);
                        }
                        else
                        {
                            // Keyed by this half's own ID, because the exit looks it up by its
                            // recorded other-teleporter ID.
                            entranceTeleporters.Add(data.originalID, teleporter);
                        }
                    }
                    // Exit
                    else
                    {
                        // If an entrance is already in queue
                        if (entranceTeleporters.ContainsKey(data.originalOtherTeleporterID))
                        {
                            teleporter.SetOtherTeleporter(entranceTeleporters[data.originalOtherTeleporterID]);
                            entranceTeleporters[data.originalOtherTeleporterID].SetOtherTeleporter(teleporter);
                            entranceTeleporters.Remove(data.originalOtherTeleporterID);
                        }
                        else
                        {
                            exitTeleporters.Add(data.originalID, teleporter);
                        }
                    }
                }

                addedCount++;
            }
        }

        // Nothing is recorded when every entry was out of bounds, so an empty paste leaves the
        // stacks unchanged.
        if (addedCount > 0)
        {
            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>
                {
                    { "ObstacleRecreationData", obstacleData },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "MultiRemove", true }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoRemoveObstacle, new Dictionary<string, object>
                {
                    { "ObstacleRecreationData", obstacleData },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "MultiRemove", true }
                }));
            }
        }

        SetUndoRedoInteractability();
        ReportObstacleCount();
        return true;
    }

    public Obstacle GetActiveObstacle()
    {
        return currentObstacleChoice;
    }

    /// <summary>
    /// Stores the prefab and decoration flag that Update and BuildObstacle read. Passing null stops
    /// Build-mode placement.
    /// </summary>
    public void SetActiveObstacle(Obstacle obstacle, bool isDecoration)
    {
        currentObstacleChoice = obstacle;
        activeObstacleIsDecoration = isDecoration;
        if (!currentObstacleChoice)
        {
            return;
        }
    }

    public List<ObstacleRecreationData> GetCopyableObstacles()
    {
        return copiedObstacleData;
    }

    /// <summary>
    /// Fills the clipboard from the current selection container, using fresh IDs counted up from
    /// the level's created-obstacle total. The level's counter is not advanced here. PasteObstacle
    /// rebases the IDs again when pasting.
    /// </summary>
    public void SetCopyableObstacles()
    {
        if (selectionContainer != null && activeObstacles.Count > 0)
        {
            copiedObstacleData.Clear();
            // A local counter: it reserves consecutive IDs for the copy without changing the
            // level.
            int effectiveObstacleCount = level.GetTotalObstaclesCreated();
            // Holds the IDs of both halves of every pair already copied, so selecting both halves
            // copies the pair only once.
            List<int> otherTeleporterIDs = new List<int>();

            // Every child that isn't the first one is an Obstacle
            for (int i = 1; i < selectionContainer.transform.childCount; i++)
            {
                Obstacle childComponent = selectionContainer.transform.GetChild(i).GetComponent<Obstacle>();
                // Obstacles that cannot be deleted are left out of the copy.
                if (childComponent != null && childComponent.CanBeDeleted())
                {
                    // World position, lossyScale and rotation are recorded, so the data stays
                    // valid after the container is gone.
                    TransformInfo childTransform = new TransformInfo(childComponent.transform.position, childComponent.transform.lossyScale, childComponent.transform.rotation);
                    Trigger trigger = childComponent.GetTrigger();

                    int otherID;
                    Teleporter teleporter = childComponent.GetTeleporter();

                    // Add regular obstacle recreation data
                    if (teleporter == null)
                    {
                        otherID = -1;
                        copiedObstacleData.Add(new ObstacleRecreationData(
                            childComponent.GetOriginalPrefab(),
                            childTransform,
                            effectiveObstacleCount++,
                            childComponent.GetColor(),
                            otherID,
                            false,
                            false,
                            trigger == null ? null : new TriggerData(trigger.GetData()),
                            new List<int>(childComponent.GetGroups())));
                    }
                    // Add teleporter segement pair - oherwise you get a pair of unusable teleporters
                    else
                    {
                        int teleporterID = childComponent.GetID();

                        if (!otherTeleporterIDs.Contains(teleporterID))
                        {
                            otherID = teleporter.GetOtherTeleporterID();

                            otherTeleporterIDs.Add(teleporterID);
                            otherTeleporterIDs.Add(otherID);

                            Teleporter otherPipe = teleporter.GetOtherTeleporter();
                            Obstacle otherTeleporter = otherPipe.transform.parent.GetComponent<Obstacle>();
                            TransformInfo otherTransform = new TransformInfo(otherTeleporter.transform.position, otherTeleporter.transform.lossyScale, otherTeleporter.transform.rotation);

                            // Arguments are evaluated left to right. With the counter at 20, this
                            // half gets ID 20 and records 21 as its partner, leaving the counter
                            // at 22.
                            copiedObstacleData.Add(new ObstacleRecreationData(
                                childComponent.GetOriginalPrefab(),
                                childTransform,
                                effectiveObstacleCount++,
                                childComponent.GetColor(),
                                effectiveObstacleCount++,
                                true,
                                teleporter.GetAboveOtherTeleporterFlag(),
                                trigger == null ? null : new TriggerData(trigger.GetData()),
                                new List<int>(childComponent.GetGroups())));
                            // Counter 22 gives the partner ID 21 and other ID 20, mirroring the
                            // half above. The partner is copied even if it was not selected, and
                            // it takes the selected half's groups.
                            copiedObstacleData.Add(new ObstacleRecreationData(
                                otherTeleporter.GetOriginalPrefab(),
                                otherTransform,
                                effectiveObstacleCount - 1,
                                otherTeleporter.GetColor(),
                                effectiveObstacleCount - 2,
                                false,
                                otherPipe.GetAboveOtherTeleporterFlag(),
                                null,
                                new List<int>(childComponent.GetGroups())));
                        }
                    }
                }
            }

            // Paste is enabled only when the copy produced data. A selection made only of
            // non-deletable obstacles leaves it off.
            editorModeUI.ToggleButton(pasteButton.gameObject.GetComponent<CanvasGroup>(), copiedObstacleData.Count > 0);
        }
    }

    /// <summary>
    /// Pastes the clipboard as new obstacles, selects them and places them at the marked cell or
    /// the camera centre. It then replaces the removal data in the undo entry with the pasted
    /// obstacles' actual state.
    /// </summary>
    public void PasteObstacle()
    {
        // The whole clipboard must fit under the obstacle limit, or nothing is pasted.
        if (copiedObstacleData.Count > 0 && level.TotalObstacles + copiedObstacleData.Count <= level.MAX_NUM_OBSTACLES)
        {
            DeselectObstacles();

            // The IDs reserved at copy time may have been taken since (an earlier paste of this copy,
            // or obstacles placed after copying), so the copy is renumbered from the level's count.
            int idShift = level.GetTotalObstaclesCreated() - copiedObstacleData.Min(data => data.originalID);
            foreach (ObstacleRecreationData data in copiedObstacleData)
            {
                data.originalID += idShift;
                // A -1 means "not a teleporter" and stays -1, while partner IDs move with the
                // shift so pairs stay matched.
                if (data.originalOtherTeleporterID >= 0)
                {
                    data.originalOtherTeleporterID += idShift;
                }
            }

            AddObstacle(copiedObstacleData, false, false);
            // Advances the level's counter past the IDs just used, so the next paste or copy
            // computes a shift beyond them.
            level.SetTotalObstaclesCreated(level.GetTotalObstaclesCreated() + copiedObstacleData.Count);

            List<Obstacle> addedObstacles = level.GetLevelObstacles();
            for (int i = 0; i < copiedObstacleData.Count; i++)
            {
                ObstacleRecreationData data = copiedObstacleData[i];
                try
                {
                    // Single throws when zero or several obstacles have the ID. The catch skips
                    // that entry, so it is simply left out of the new selection.
                    Obstacle currentAdded = addedObstacles.Single(o => o.GetID() == data.originalID);
                    activeObstacles.Add(currentAdded);
                }
                catch (System.Exception e)
                {
                }
            }
            CreateSelectionContainer();

            // Positions the pasted obstacles based on the selected cell
            Vector3 positionToPasteAt = selectedCellIcon.activeSelf ? selectedCellIcon.transform.position : new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
            float[] boundaries = selectionContainer.GetComponent<SelectionBox>().GetFreeMoveBoundaries();
            // The boundaries array is read as min x, min y, max x, max y. The paste point is
            // clamped into it, so the whole selection box stays inside the level.
            positionToPasteAt.x = Mathf.Clamp(positionToPasteAt.x, boundaries[0], boundaries[2]);
            positionToPasteAt.y = Mathf.Clamp(positionToPasteAt.y, boundaries[1], boundaries[3]);
            selectionContainer.transform.position = positionToPasteAt;

            // Since paste count is not guaranteed to be one operation, "multiadd" must be pushed to the stack, instead of single add
            List<ObstacleRecreationData> adjustedData = new List<ObstacleRecreationData>();
            foreach (Obstacle addedObstacle in activeObstacles)
            {
                Obstacle originalObstacle = addedObstacle.GetOriginalPrefab();
                // State is read after positioning, so undoing the paste removes the obstacles at
                // their new IDs and positions.
                TransformInfo transformInfo = addedObstacle.GetTransformData();
                int id = addedObstacle.GetID();
                Color color = addedObstacle.GetColor();
                Trigger trigger = addedObstacle.GetTrigger();
                Teleporter teleporter = addedObstacle.GetTeleporter();
                int otherTeleporterID = teleporter == null ? -1 : teleporter.GetOtherTeleporterID();
                bool entranceFlag = teleporter == null ? false : teleporter.GetEntranceFlag();
                bool aboveFlag = teleporter == null ? false : teleporter.GetAboveOtherTeleporterFlag();

                adjustedData.Add(new ObstacleRecreationData(
                    originalObstacle,
                    transformInfo,
                    id,
                    color,
                    otherTeleporterID,
                    entranceFlag,
                    aboveFlag,
                    trigger == null ? null : new TriggerData(trigger.GetData()),
                    new List<int>(addedObstacle.GetGroups())));
            }

            // Set data for the paste operation on undo stack
            undoStack.Peek().Parameters["ObstacleRecreationData"] = adjustedData;

            ReportObstacleCount();
        }
    }

    /// <summary>
    /// Removes the obstacle whose ID matches the data and pushes a single-add inverse. The inverse
    /// rebuilds it with the recorded prefab, transform, ID and color, plus the trigger and groups
    /// it had at removal time.
    /// </summary>
    public bool Remove(bool isUndo, bool isRedo, ObstacleRecreationData data, Point2 point)
    {
        Obstacle obstacle = data.originalPrefab;
        TransformInfo transformInfo = data.originalTransform;
        int id = data.originalID;
        Color color = data.originalColor;
        TriggerData triggerData = data.originalTriggerData;
        List<int> groups = data.originalGroups;

        // Any current selection is dissolved first, so the container is destroyed without the
        // obstacles inside it.
        if (selectionContainer != null)
        {
            foreach (Obstacle activeObs in activeObstacles)
            {
                if (activeObs != null)
                    activeObs.transform.SetParent(null);
            }
            activeObstacles.Clear();
            if (selectionContainer != null)
            {
                boxDesigner.HideSelectionBox();
                Destroy(selectionContainer);
                selectionContainer = null;
            }
        }

        // Copy trigger data
        bool removed = false;
        try
        {
            // The live obstacle's trigger and groups replace the recorded ones, so re-adding
            // restores their latest state.
            List<Obstacle> existingObstacles = level.GetLevelObstacles();
            Obstacle existingObstacle = existingObstacles.Single(o => o.GetID() == data.originalID);

            Trigger trigger = existingObstacle.GetTrigger();
            triggerData = trigger == null ? null : new TriggerData(trigger.GetData());

            groups = new List<int>(existingObstacle.GetGroups());
            removed = level.Remove(existingObstacle);
        }
        catch (System.Exception e)
        {
            SetUndoRedoInteractability();
        }

        // The single-add inverse reuses the recorded transform and the point passed in, so the
        // obstacle returns to the same place and ID.
        if (removed)
        {
            ReportObstacleCount(); // reset counter
            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                {
                    { "Obstacle", obstacle },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "Point", point },
                    { "OriginalTransform", transformInfo },
                    { "MultiAdd", false },
                    { "OriginalID", id },
                    { "OriginalColor", color },
                    { "OriginalTriggerData", triggerData },
                    { "OriginalGroups", groups }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                {
                    { "Obstacle", obstacle },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "Point", point },
                    { "OriginalTransform", transformInfo },
                    { "MultiAdd", false },
                    { "OriginalID", id },
                    { "OriginalColor", color },
                    { "OriginalTriggerData", triggerData },
                    { "OriginalGroups", groups }
                }));
            }
            SetUndoRedoInteractability();
        }
        return removed;
    }

    /// <summary>
    /// Remove each of the given obstalce recreation data from the CustomLevel
    /// </summary>
    /// <param name="isUndo"></param>
    /// <param name="isRedo"></param>
    /// <param name="recreationData"></param>
    /// <returns></returns>
    public bool Remove(bool isUndo, bool isRedo, List<ObstacleRecreationData> recreationData)
    {
        // The list is handed to CustomLevel as is, and the level decides what counts as a
        // successful removal.
        bool removed = level.Remove(recreationData);
        if (removed)
        {
            ReportObstacleCount(); // reset counter

            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                {
                    { "ObstacleData", recreationData },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "MultiAdd", true }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                {
                    { "ObstacleData", recreationData },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "MultiAdd", true }
                }));
            }
            SetUndoRedoInteractability();
        }

        if (selectionContainer != null)
        {
            foreach (Obstacle activeObs in activeObstacles)
            {
                if (activeObs != null)
                    activeObs.transform.SetParent(null);
            }
            activeObstacles.Clear();
            if (selectionContainer != null)
            {
                boxDesigner.HideSelectionBox();
                Destroy(selectionContainer);
                selectionContainer = null;
            }
        }
        return removed;
    }

    /// <summary>
    /// Deletes the current selection as one undoable step. It records recreation data for every
    /// selected obstacle and for each teleporter's partner, pulls any unselected partner into the
    /// container, and lets the level remove the container's contents. Always returns true.
    /// </summary>
    public bool Remove(bool isUndo, bool isRedo)
    {
        if (activeObstacles.Count > 0)
        {
            List<ObstacleRecreationData> recreationData = new List<ObstacleRecreationData>();
            List<int> otherTeleporterIDs = new List<int>();

            // for undo ops, create recreation data for obstacles
            foreach (Obstacle activeObs in activeObstacles)
            {
                if (activeObs != null)
                {
                    // World-space values are recorded, since the obstacles are still children of
                    // the container.
                    TransformInfo transformInfo = new TransformInfo(activeObs.transform.position, activeObs.transform.lossyScale, activeObs.transform.rotation);
                    Trigger trigger = activeObs.GetTrigger();

                    int otherID = -1;
                    bool entranceFlag = false;
                    bool aboveFlag = false;

                    Teleporter teleporter = activeObs.GetTeleporter();
                    if (teleporter == null)
                    {
                        recreationData.Add(new ObstacleRecreationData(
                            activeObs.GetOriginalPrefab(),
                            transformInfo,
                            activeObs.GetID(),
                            activeObs.GetColor(),
                            otherID,
                            entranceFlag,
                            aboveFlag,
                            trigger == null ? null : new TriggerData(trigger.GetData()),
                            new List<int>(activeObs.GetGroups())));
                    }
                    // add teleporters pipes in pairs - otherwise it'd create two broken pipes
                    else
                    {
                        int id = activeObs.GetID();
                        // If the partner was met earlier, this half was already recorded with it
                        // and is skipped.
                        if (!otherTeleporterIDs.Contains(id))
                        {
                            otherID = teleporter.GetOtherTeleporterID();

                            otherTeleporterIDs.Add(id);
                            otherTeleporterIDs.Add(otherID);

                            entranceFlag = teleporter.GetEntranceFlag();
                            aboveFlag = teleporter.GetAboveOtherTeleporterFlag();

                            Teleporter otherPipe = teleporter.GetOtherTeleporter();
                            Obstacle otherTeleporter = otherPipe.transform.parent.GetComponent<Obstacle>();
                            TransformInfo otherTransform = new TransformInfo(otherTeleporter.transform.position, otherTeleporter.transform.lossyScale, otherTeleporter.transform.rotation);

                            recreationData.Add(new ObstacleRecreationData(
                                activeObs.GetOriginalPrefab(),
                                transformInfo,
                                id,
                                activeObs.GetColor(),
                                otherID,
                                entranceFlag,
                                aboveFlag,
                                null,
                                new List<int>(activeObs.GetGroups())));
                            // The partner's flags are the opposite of the selected half's,
                            // matching the entrance/exit and above/below split that AddObstacle
                            // sets up.
                            recreationData.Add(new ObstacleRecreationData(
                            otherTeleporter.GetOriginalPrefab(),
                            otherTransform,
                            otherID,
                            otherTeleporter.GetColor(),
                            id,
                            !entranceFlag,
                            !aboveFlag,
                            null,
                            new List<int>(otherTeleporter.GetGroups())));

                            // Moves the partner into the container, so the container-wide removal
                            // below deletes both halves together.
                            otherTeleporter.transform.SetParent(selectionContainer.transform);
                        }
                    }
                }
            }

            // Remove all selected obstacles
            bool removed = level.Remove(selectionContainer);

            if (removed)
            {
                ReportObstacleCount();// reset counter

                if (isUndo)
                {
                    redoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                    {
                        { "ObstacleData", recreationData },
                        { "IsUndo", false },
                        { "IsRedo", true },
                        { "MultiAdd", true }
                    }));
                }
                else
                {
                    if (!isRedo)
                        redoStack.Clear();
                    undoStack.Push(new EditorOperation(AutoAddObstacle, new Dictionary<string, object>
                    {
                        { "ObstacleData", recreationData },
                        { "IsUndo", true },
                        { "IsRedo", false },
                        { "MultiAdd", true }
                    }));
                }
                SetUndoRedoInteractability();
            }

            // Whatever survived is unparented before the container is destroyed, since destroying
            // a parent destroys its children.
            if (selectionContainer != null)
            {
                foreach (Obstacle activeObs in activeObstacles)
                {
                    if (activeObs != null)
                        activeObs.transform.SetParent(null);
                }
                activeObstacles.Clear();
                if (selectionContainer != null)
                {
                    boxDesigner.HideSelectionBox();
                    Destroy(selectionContainer);
                    selectionContainer = null;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Undo/redo callback for both move kinds. It restores the listed transforms through the
    /// ID-based Move overload, which pushes the next inverse.
    /// </summary>
    public void AutoMove(Dictionary<string, object> parameters)
    {
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        List<int> indices = parameters["Indices"] as List<int>;
        List<TransformInfo> transformInfo = parameters["TransformInfo"] as List<TransformInfo>;
        bool isUndo = (bool)parameters["IsUndo"];
        bool isRedo = (bool)parameters["IsRedo"];

        Move(isUndo, isRedo, indices, transformInfo);
    }
    /// <summary>
    /// Moves the selection by a grid step and records each obstacle's previous world transform by
    /// ID. Unselected teleporter partners are recorded too, since moving one half may move the
    /// other. Undo restores exactly these transforms.
    /// </summary>
    public bool Move(Point2 change, bool isUndo, bool isRedo, float movementMultiplier)
    {
        if (activeObstacles.Count > 0)
        {
            List<int> indices = new List<int>();
            List<TransformInfo> originalTransformInfo = new List<TransformInfo>();

            // set position info of all the involved obstacles
            // also set current position info in data to add to undo/redo stack
            foreach (Obstacle obstacle in activeObstacles)
            {
                if (obstacle != null)
                {
                    int id = obstacle.GetID();
                    // Skips IDs already recorded, so a partner added through the teleporter branch
                    // is not recorded twice when it is also selected. This keeps indices and
                    // transforms aligned one to one.
                    if (!indices.Contains(id))
                    {
                        indices.Add(id);
                        // A brief unparent gives world-space position, scale and rotation, and the
                        // obstacle goes straight back into the container.
                        obstacle.transform.SetParent(null);
                        originalTransformInfo.Add(new TransformInfo(obstacle.transform.position, obstacle.transform.lossyScale, obstacle.transform.rotation));
                        obstacle.transform.SetParent(selectionContainer.transform);
                        Teleporter teleporter = obstacle.GetTeleporter();
                        if (teleporter != null)
                        {
                            Teleporter otherTeleporter = teleporter.GetOtherTeleporter();
                            int otherID = otherTeleporter.transform.parent.GetComponent<Obstacle>().GetID();
                            indices.Add(otherID);

                            // The partner is detached just long enough to read its world
                            // transform, then returned to whatever parent it had, whether or not
                            // that is the container.
                            Transform otherParent = otherTeleporter.transform.parent.parent;
                            otherTeleporter.transform.parent.SetParent(null);
                            originalTransformInfo.Add(new TransformInfo(otherTeleporter.transform.parent.position, otherTeleporter.transform.parent.lossyScale, otherTeleporter.transform.parent.rotation));
                            otherTeleporter.transform.parent.SetParent(otherParent);
                        }
                    }
                }
            }

            // Move everything contained in selectionContainer and update the container's position to within its move boundaries
            level.Move(selectionContainer, change, movementMultiplier);
            Vector3 newContainerPosition = selectionContainer.transform.position;
            float[] boundaries = selectionContainer.GetComponent<SelectionBox>().GetFreeMoveBoundaries();
            newContainerPosition.x = Mathf.Clamp(newContainerPosition.x, boundaries[0], boundaries[2]);
            newContainerPosition.y = Mathf.Clamp(newContainerPosition.y, boundaries[1], boundaries[3]);
            selectionContainer.transform.position = newContainerPosition;

            // Create undo and redo actions
            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
                {
                    { "Indices", indices },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "TransformInfo", originalTransformInfo },
                    { "IsFreeMove", false }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
                {
                    { "Indices", indices },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "TransformInfo", originalTransformInfo },
                    { "IsFreeMove", false }
                }));
            }
            SetUndoRedoInteractability();
        }
        return true;
    }

    /// <summary>
    /// Finishes a free drag that has already moved the container. It optionally snaps each selected
    /// obstacle to the grid, rebuilds the container around the snapped result, refits music lines
    /// for speed obstacles and pushes an inverse. oldTransformInfo must list transforms in the
    /// order indices is built here, with each teleporter's partner ID right after its half.
    /// </summary>
    public void Move(bool isUndo, bool isRedo, Vector3 originalPosition, List<TransformInfo> oldTransformInfo)
    {
        Vector3 newPosition = selectionContainer.transform.position;

        List<int> indices = new List<int>();
        bool hasSpeedObstacle = false;
        foreach (Obstacle obs in activeObstacles)
        {
            if (obs != null)
            {
                int id = obs.GetID();
                if (!indices.Contains(id))
                {
                    indices.Add(obs.GetID());

                    // apply the change in position for the selected obstacles 
                    obs.transform.SetParent(null);

                    // Speed obstacles require the music lines to be adjusted
                    if (obs.name.Contains("Speed") || obs.name.Contains("Forward"))
                    {
                        hasSpeedObstacle = true;
                    }

                    if (snapToCell)
                    {
                        // Snapping happens while the obstacle is unparented, so it is placed in
                        // world space before going back under the container.
                        level.SnapToGrid(obs.transform.position, obs.transform);
                    }
                    obs.transform.SetParent(selectionContainer.transform);

                    Teleporter tp = obs.GetTeleporter();
                    if (tp != null)
                    {
                        // The partner's ID is recorded even though only this half was snapped. The
                        // ID-based Move restores both on undo.
                        indices.Add(tp.GetOtherTeleporterID());
                    }
                }
                // A selected partner of a teleporter met earlier is already recorded, but is still
                // snapped.
                else if (snapToCell)
                {
                    obs.transform.SetParent(null);
                    level.SnapToGrid(obs.transform.position, obs.transform);
                    obs.transform.SetParent(selectionContainer.transform);
                }
            }
        }

        // Deselects and re-selects obstacles to snap the new positions to the grid
        if (snapToCell)
        {
            // The container is rebuilt around the snapped positions. DeselectObstacles empties
            // activeObstacles, so a copy of the selection is restored before
            // CreateSelectionContainer.
            List<Obstacle> selection = new List<Obstacle>(activeObstacles);
            DeselectObstacles();
            activeObstacles = selection;
            CreateSelectionContainer();
        }


        if (hasSpeedObstacle)
        {
            // Every speed obstacle in the level is gathered, not just the moved ones, so the music
            // lines are refit against the full set.
            List<SpeedInfluencer> influencers = level.GetLevelObstacles().Where(obs => obs.name.Contains("Speed") || obs.name.Contains("Forward")).Select(obs => obs.GetComponent<SpeedInfluencer>()).ToList();
            level.AdjustMusicLines(influencers);
        }

        if (isUndo)
        {
            redoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", false },
                { "IsRedo", true },
                { "TransformInfo", oldTransformInfo },
                { "IsFreeMove", true }
            }));
        }
        else
        {
            if (!isRedo)
                redoStack.Clear();
            undoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", true },
                { "IsRedo", false },
                { "TransformInfo", oldTransformInfo },
                { "IsFreeMove", true }
            }));
        }

        SetUndoRedoInteractability();
    }

    /// <summary>
    /// Applies the i-th transform to the obstacle with the i-th ID, recording each one's current
    /// transform as the inverse. IDs not found are skipped.
    /// </summary>
    public void Move(bool isUndo, bool isRedo, List<int> indices, List<TransformInfo> transformInfo)
    {
        List<TransformInfo> oldTransformInfo = new List<TransformInfo>();

        List<Obstacle> existingObstacles = level.GetLevelObstacles();

        bool hasSpeedObstacle = false;
        for (int i = 0; i < indices.Count; i++)
        {
            Obstacle found = existingObstacles.Find(entry => entry.GetID() == indices[i]);
            if (found != null)
            {
                oldTransformInfo.Add(new TransformInfo(found.transform.position, found.transform.lossyScale, found.transform.rotation));
                
                // Moving any speed obstacle triggers the same full music-line refit that free
                // moves use.
                if (found.name.Contains("Speed") || found.name.Contains("Forward"))
                {
                    hasSpeedObstacle = true;
                }

                found.SetTransformData(transformInfo[i]);
            }
        }

        if (hasSpeedObstacle)
        {
            List<SpeedInfluencer> influencers = level.GetLevelObstacles().Where(obs => obs.name.Contains("Speed") || obs.name.Contains("Forward")).Select(obs => obs.GetComponent<SpeedInfluencer>()).ToList();
            level.AdjustMusicLines(influencers);
        }

        if (isUndo)
        {
            redoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", false },
                { "IsRedo", true },
                { "TransformInfo", oldTransformInfo },
                { "IsFreeMove", true }
            }));
        }
        else
        {
            if (!isRedo)
                redoStack.Clear();
            undoStack.Push(new EditorOperation(AutoMove, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", true },
                { "IsRedo", false },
                { "TransformInfo", oldTransformInfo },
                { "IsFreeMove", true }
            }));
        }

        SetUndoRedoInteractability();
    }

    /// <summary>
    /// Undo/redo callback for scaling. It only proceeds if the first recorded ID still exists, then
    /// reapplies the transforms by ID.
    /// </summary>
    public void AutoScale(Dictionary<string, object> parameters)
    {
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        List<int> indices = parameters["Indices"] as List<int>;
        List<TransformInfo> transformInfo = parameters["TransformInfo"] as List<TransformInfo>;
        bool isUndo = (bool)parameters["IsUndo"];
        bool isRedo = (bool)parameters["IsRedo"];

        Obstacle found = level.GetLevelObstacles().Find(entry => entry.GetID() == indices[0]);
        if (found != null)
        {
            Scale(indices, transformInfo, isUndo, isRedo);
        }
    }

    /// <summary>
    /// Scales the selection container from oldScale to newScale and rebuilds the container at the
    /// new scale. The collider is sized to the first obstacle's bounds, which fits the
    /// single-obstacle selections that free scaling is limited to. The inverse restores the
    /// recorded world transforms by ID.
    /// </summary>
    public bool Scale(float oldScale, float newScale, bool isUndo, bool isRedo)
    {
        List<int> indices = new List<int>();
        List<TransformInfo> transformInfo = new List<TransformInfo>();
        foreach (Obstacle obs in activeObstacles)
        {
            if (obs != null)
            {
                indices.Add(obs.GetID());
                transformInfo.Add(new TransformInfo(obs.transform.position, obs.transform.lossyScale, obs.transform.rotation));
            }
        }

        // The level performs the scaling. A false result leaves the selection and stacks
        // untouched.
        bool scaled = (level.Scale(selectionContainer, oldScale, newScale));
        if (scaled)
        {
            // Unparent explicitly to avoid transform nested children mess
            List<Obstacle> selection = new List<Obstacle>(activeObstacles);
            DeselectObstacles();
            selection[0].transform.SetParent(null);
            activeObstacles = selection;
            CreateSelectionContainer(newScale);
            // The collider takes the first obstacle's actual bounds, so it matches the single
            // scaled obstacle rather than the unscaled container.
            selectionContainer.GetComponent<BoxCollider2D>().size = activeObstacles[0].GetActualBounds().size;
            
            Vector3 newContainerPosition = selectionContainer.transform.position;
            float[] boundaries = selectionContainer.GetComponent<SelectionBox>().GetFreeMoveBoundaries();
            Debug.Log(boundaries);
            // Clamping keeps the grown selection within its free-move boundaries, read as min x,
            // min y, max x, max y.
            newContainerPosition.x = Mathf.Clamp(newContainerPosition.x, boundaries[0], boundaries[2]);
            newContainerPosition.y = Mathf.Clamp(newContainerPosition.y, boundaries[1], boundaries[3]);
            selectionContainer.transform.position = newContainerPosition;

            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoScale, new Dictionary<string, object>
                {
                    { "Indices", indices },
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "Scale", oldScale},
                    { "TransformInfo", transformInfo }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoScale, new Dictionary<string, object>
                {
                    { "Indices", indices },
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "Scale", oldScale},
                    { "TransformInfo", transformInfo }
                }));
            }
            SetUndoRedoInteractability();
        }
        return scaled;
    }

    /// <summary>
    /// Same pattern as the ID-based Move: writes the given transforms by ID and records the current
    /// ones as the next inverse.
    /// </summary>
    public bool Scale(List<int> indices, List<TransformInfo> transformInfo, bool isUndo, bool isRedo)
    {
        List<TransformInfo> original = new List<TransformInfo>();

        List<Obstacle> existing = level.GetLevelObstacles();

        for (int i = 0; i < indices.Count; i++)
        {
            Obstacle found = existing.Find(entry => entry.GetID() == indices[i]);
            if (found != null)
            {
                original.Add(new TransformInfo(found.transform.position, found.transform.lossyScale, found.transform.rotation));
                found.SetTransformData(transformInfo[i]);
            }
        }

        if (isUndo)
        {
            redoStack.Push(new EditorOperation(AutoScale, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", false },
                { "IsRedo", true },
                { "TransformInfo", original }
            }));
        }
        else
        {
            if (!isRedo)
                redoStack.Clear();
            undoStack.Push(new EditorOperation(AutoScale, new Dictionary<string, object>
            {
                { "Indices", indices },
                { "IsUndo", true },
                { "IsRedo", false },
                { "TransformInfo", original }
            }));
        }

        SetUndoRedoInteractability();
        return true;
    }

    /// <summary>
    /// Slider handler. The value is rounded to one decimal, and scaling only happens when the
    /// result differs from currentScale. For example, 1.26 shows as 1.3, and another nudge that
    /// still rounds to 1.3 does nothing.
    /// </summary>
    public bool Scale()
    {
        // One-shot skip: the change ToggleFreeScale makes itself is ignored, and the flag is
        // cleared below either way.
        if (!valueChangedByToggle)
        {
            float newScale = (float)System.Math.Round(freeScaleSlider.value, 1);
            scaleReporter.text = string.Format("{0:0.0}", newScale);

            if (currentScale != newScale)
            {
                Scale(currentScale, newScale, false, false);
                // currentScale is updated after scaling, so the next change scales relative to
                // this value.
                currentScale = newScale;
            }
        }
        valueChangedByToggle = false;
        return true;
    }

    public void AutoRemoveAllObstacles(Dictionary<string, object> parameters)
    {
        RemoveAllObstacles();
    }

    /// <summary>
    /// Delegates to the level and records nothing, so this action cannot be undone.
    /// </summary>
    public void RemoveAllObstacles()
    {
        level.RemoveAllObstacles();
    }

    /// <summary>
    /// Undo/redo callback for rotation. It reapplies recorded transforms by ID through the list
    /// overload of Rotate.
    /// </summary>
    public void AutoRotate(Dictionary<string, object> parameters)
    {
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        List<int> indices = parameters["Indices"] as List<int>;
        List<TransformInfo> transformInfo = parameters["TransformInfo"] as List<TransformInfo>;
        bool isUndo = (bool)parameters["IsUndo"];
        bool isRedo = (bool)parameters["IsRedo"];

        Rotate(isUndo, isRedo, indices, transformInfo);
    }

    /// <summary>
    /// Rotates the selection container by the given degrees (90 by default), then clamps it so the
    /// rotated box stays inside the level bounds. The inverse stores each obstacle's pre-rotation
    /// world transform by ID.
    /// </summary>
    public bool Rotate(bool isUndo, bool isRedo, int degrees = 90)
    {
        if (selectionContainer != null && activeObstacles.Count > 0)
        {
            List<int> indices = new List<int>();
            List<TransformInfo> transformInfo = new List<TransformInfo>();

            foreach (Obstacle obs in activeObstacles)
            {
                if (obs != null)
                {
                    indices.Add(obs.GetID());
                    obs.transform.SetParent(null);
                    transformInfo.Add(new TransformInfo(obs.transform.position, obs.transform.lossyScale, obs.transform.rotation));
                    obs.transform.SetParent(selectionContainer.transform);
                }
            }

            level.Rotate(selectionContainer, degrees);

            // Move new selection container if the rotation change allows it
            Vector3 newContainerPosition = selectionContainer.transform.position;
            Vector2 halfSize = selectionContainer.GetComponent<SelectionBox>().GetSize() / 2;

            float adjustedLeftBound, adjustedRightBound, adjustedBottomBound, adjustedTopBound;
            // eulerAngles.z lies in [0, 360). Dividing by 90 and rounding gives the quarter-turn
            // count. An odd count means width and height trade places.
            if (Mathf.Round(selectionContainer.transform.rotation.eulerAngles.z / 90f) % 2 == 0)
            {
                adjustedLeftBound = leftBound + halfSize.x;
                adjustedRightBound = rightBound - halfSize.x;
                adjustedBottomBound = bottomBound + halfSize.y;
                adjustedTopBound = topBound - halfSize.y;
            }
            else
            {
                // Example: half size (3,1) after a 90-degree turn. The left and right bounds
                // shrink by 1 and the bottom and top by 3, because the box now stands upright.
                adjustedLeftBound = leftBound + halfSize.y;
                adjustedRightBound = rightBound - halfSize.y;
                adjustedBottomBound = bottomBound + halfSize.x;
                adjustedTopBound = topBound - halfSize.x;
            }

            newContainerPosition.x = Mathf.Clamp(newContainerPosition.x, adjustedLeftBound, adjustedRightBound);
            newContainerPosition.y = Mathf.Clamp(newContainerPosition.y, adjustedBottomBound, adjustedTopBound);
            selectionContainer.transform.position = newContainerPosition;

            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoRotate, new Dictionary<string, object>
                {
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "TransformInfo", transformInfo },
                    { "Indices", indices }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoRotate, new Dictionary<string, object>
                {
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "TransformInfo", transformInfo },
                    { "Indices", indices }
                }));
            }
            SetUndoRedoInteractability();
        }
        return true;
    }

    /// <summary>
    /// Writes recorded transforms back by ID and keeps the current ones for the opposite stack, the
    /// same way as the ID-based Move and Scale.
    /// </summary>
    public bool Rotate(bool isUndo, bool isRedo, List<int> indices, List<TransformInfo> transformInfo)
    {
        List<TransformInfo> oldTransformInfo = new List<TransformInfo>();
        List<Obstacle> existing = level.GetLevelObstacles();
        for (int i = 0; i < indices.Count; i++)
        {
            Obstacle found = existing.Find(entry => entry.GetID() == indices[i]);
            if (found != null)
            {
                oldTransformInfo.Add(new TransformInfo(found.transform.position, found.transform.lossyScale, found.transform.rotation));
                found.SetTransformData(transformInfo[i]);
            }
        }

        if (isUndo)
        {
            redoStack.Push(new EditorOperation(AutoRotate, new Dictionary<string, object>
            {
                { "IsUndo", false },
                { "IsRedo", true },
                { "TransformInfo", oldTransformInfo },
                { "Indices", indices }
            }));
        }
        else
        {
            if (!isRedo)
                redoStack.Clear();
            undoStack.Push(new EditorOperation(AutoRotate, new Dictionary<string, object>
            {
                { "IsUndo", true },
                { "IsRedo", false },
                { "TransformInfo", oldTransformInfo },
                { "Indices", indices }
            }));
        }

        SetUndoRedoInteractability();
        return true;
    }

    public Mode GetMode()
    {
        return currentMode;
    }

    /// <summary>
    /// Resets all input and selection state, then shows per-obstacle selectors only in Edit mode
    /// and clears every obstacle's selection flag.
    /// </summary>
    public void SetMode(Mode mode)
    {
        clickedWithinGrid = false;
        isSelecting = false;
        // Mirrors the Build-mode reset in Update, so a drag begun in the old mode cannot continue.
        currentPoint = previousPoint = Point2.invalid;
        DeselectCell();
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        currentMode = mode;
        List<Obstacle> levelObstacles = level.GetLevelObstacles();
        foreach (Obstacle o in levelObstacles)
        {
            if (o != null)
            {
                o.MoveSingleSelector(mode == Mode.Edit); // if in edit mode, peek into the items, if not then hide
                 o.SetSelectionFlag(false);
            }
        }
    }

    /// <summary>
    /// Places the chosen prefab at the mouse position for a Build-mode drag. Teleporters need room
    /// for two, because AddObstacle creates their partner.
    /// </summary>
    private void BuildObstacle()
    {
        if (!currentObstacleChoice)
        {
            return;
        }

        bool isTeleporter = currentObstacleChoice.name.Contains("Teleport");
        // With a limit of 100 and 99 placed, a normal obstacle fits but a teleporter pair does
        // not.
        if (((!isTeleporter && level.TotalObstacles + 1 <= level.MAX_NUM_OBSTACLES) || (isTeleporter && level.TotalObstacles + 2 <= level.MAX_NUM_OBSTACLES)))
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Point2 point = level.ConvertPositionToPoint(mousePos);
            // Only position is meaningful here. AddObstacle later flattens z, so the
            // camera-derived depth does not matter.
            TransformInfo transformInfo = new TransformInfo(mousePos, Vector3.one, new Quaternion());
            AddObstacle(currentObstacleChoice, point, transformInfo, false, false, Color.white);
        }
    }

    /// <summary>
    /// Obstacles are unparented and unflagged before the container is destroyed, because destroying
    /// a parent destroys its children.
    /// </summary>
    public void DeselectObstacles()
    {
        foreach (Obstacle activeObs in activeObstacles)
        {
            if (activeObs != null)
            {
                activeObs.transform.SetParent(null);
                activeObs.SetSelectionFlag(false);
            }
        }
        activeObstacles.Clear();
        if (selectionContainer != null)
        {
            boxDesigner.HideSelectionBox();
            Destroy(selectionContainer);
            selectionContainer = null;
        }
    }
    #endregion

    #region Cell Selection
    /// <summary>
    /// Snaps the cell marker to the grid cell under the mouse, then restores its original parent
    /// and shows it.
    /// </summary>
    private void SelectCell()
    {
        Transform parent = selectedCellIcon.transform.parent;
        selectedCellIcon.transform.SetParent(null);

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        level.SnapToGrid(mousePos, selectedCellIcon.transform);

        selectedCellIcon.transform.SetParent(parent);
        selectedCellIcon.SetActive(true);
    }

    public void DeselectCell()
    {
        selectedCellIcon.SetActive(false);
    }

    public void EditObstacle(int ID)
    {
    }

    // Generates a music line
    public void AddMusicLine()
    {
        // Drops the pending grid click before asking the level for a new music line.
        clickedWithinGrid = false;
        level.GenerateMusicLine();
    }

    public void PlayMusic()
    {
        level.AttemptLineGenerationStart(); //background music is played here
    }

    public void PauseMusic()
    {
        level.PauseMusic();
    }

    public void StopMusic()
    {
        level.StopMusic(); //Background music is stopped here
        // After the level stops playback, the LevelManager singleton is told that line generation
        // has ended.
        ManagerBehaviour<LevelManager>.Instance.ProcessLineGenerationEnd();
    }

    public void SaveMusicLines()
    {
        level.SaveMusicLines();
    }

    public void ClearMusicLines()
    {
        level.ClearMusicLines(false);
    }

    public void ExitLineGeneration()
    {
        level.AttemptLineGenerationExit();
    }
    #endregion

    #region Extra Editor UI
    /// <summary>
    /// Stores the editor's UI references and disables the selection-dependent buttons and
    /// undo/redo. editorModeUI must already be set through SetEditorModeUI.
    /// </summary>
    public void SetExtraEditingUI(Button copy, Button paste, Button undo, Button redo, Button delete, Button snap, Button freeScale, Button colorMod, Button editTrigger, Button setGroup, Color color, Slider slider, Text reporter, Button rotateLeft, Button rotateRight, Text obstacles, GameObject colorPicker, List<GameObject> poolContent, GameObject tracker)
    {
        selectedColor = color;
        copyButton = copy;
        pasteButton = paste;
        undoButton = undo;
        redoButton = redo;
        deleteButton = delete;
        snapToggleButton = snap;
        freeScaleButton = freeScale;
        colorModButton = colorMod;
        freeScaleSlider = slider;
        scaleReporter = reporter;
        rotateLeftButton = rotateLeft;
        rotateRightButton = rotateRight;
        editTriggerButton = editTrigger;
        setGroupButton = setGroup;
        obstacleCounter = obstacles;
        this.colorPicker = colorPicker;
        poolInteractables = poolContent;
        mouseTracker = tracker;

        editorModeUI.ToggleButton(copyButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(pasteButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(deleteButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(undoButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(redoButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(rotateLeftButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(rotateRightButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(editTriggerButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(setGroupButton.gameObject.GetComponent<CanvasGroup>(), false);
    }

    public void ReportObstacleCount()
    {
        // Shows placed versus allowed obstacles, for example "12 / 100".
        obstacleCounter.text = string.Format("{0} / {1}", level.TotalObstacles, level.MAX_NUM_OBSTACLES);
    }

    /// <summary>
    /// Pops and runs the newest entry. Its IsUndo flag makes the replayed edit push its inverse
    /// onto the redo stack.
    /// </summary>
    public void Undo()
    {
        if (undoStack.Count > 0)
        {
            EditorOperation op = undoStack.Pop();
            op.Action(op.Parameters);
            SetUndoRedoInteractability();
        }
    }

    /// <summary>
    /// Redo entries carry IsRedo, so their replay pushes onto the undo stack without clearing the
    /// remaining redo entries.
    /// </summary>
    public void Redo()
    {
        if (redoStack.Count > 0)
        {
            EditorOperation op = redoStack.Pop();
            op.Action(op.Parameters);
            SetUndoRedoInteractability();
        }
    }

    /// <summary>
    /// Each button is enabled exactly when its stack has entries. Every edit path calls this after
    /// pushing.
    /// </summary>
    public void SetUndoRedoInteractability()
    {
        editorModeUI.ToggleButton(undoButton.gameObject.GetComponent<CanvasGroup>(), undoStack.Count > 0);
        editorModeUI.ToggleButton(redoButton.gameObject.GetComponent<CanvasGroup>(), redoStack.Count > 0);
    }

    /// <summary>
    /// Input.mousePosition has its origin at the bottom left while GUI uses the top left, so y is
    /// flipped. With a screen height of 1080, y 100 becomes 980. Min and Max then order the corners
    /// whichever way the drag went.
    /// </summary>
    private Rect GetScreenRect(Vector3 initialScreenPosition, Vector3 finalScreenPosition)
    {
        initialScreenPosition.y = Screen.height - initialScreenPosition.y;
        finalScreenPosition.y = Screen.height - finalScreenPosition.y;
        Vector3 topLeft = Vector3.Min(initialScreenPosition, finalScreenPosition);
        Vector3 bottomRight = Vector3.Max(initialScreenPosition, finalScreenPosition);
        return Rect.MinMaxRect(topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
    }

    /// <summary>
    /// Builds a box in viewport coordinates (0 to 1 on each axis) between two screen points. Its
    /// depth runs from the camera's near to far clip plane.
    /// </summary>
    private Bounds GetViewportBounds(Camera camera, Vector3 screenPosition1, Vector3 screenPosition2)
    {
        Vector3 v1 = Camera.main.ScreenToViewportPoint(screenPosition1);
        Vector3 v2 = Camera.main.ScreenToViewportPoint(screenPosition2);
        Vector3 min = Vector3.Min(v1, v2);
        Vector3 max = Vector3.Max(v1, v2);
        min.z = camera.nearClipPlane;
        max.z = camera.farClipPlane;

        Bounds bounds = new Bounds();
        bounds.SetMinMax(min, max);
        return bounds;
    }

    /// <summary>
    /// Compares a world box spanning the drag corners with the sprite's bounds. The box takes the
    /// sprite's depth, so only x and y overlap matter.
    /// </summary>
    private bool IsWithinSelectionBounds(SpriteRenderer sprite)
    {
        Camera camera = Camera.main;
        Vector3 corner1World = camera.ScreenToWorldPoint(currentMousePosition);
        Vector3 corner2World = camera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 center = new Vector3((corner1World.x + corner2World.x) / 2, (corner1World.y + corner2World.y) / 2, 0);
        Vector3 scaleOfBounds = new Vector3(Mathf.Abs(corner2World.x - corner1World.x), Mathf.Abs(corner2World.y - corner1World.y), sprite.bounds.size.z);

        Bounds bounds = new Bounds(center, scaleOfBounds);
        return bounds.Intersects(sprite.bounds);
    }

    /// <summary>
    /// Intersects the drag box with the collider's footprint after rotation. Both are centred at z
    /// 1 and the obstacle has no depth, so x and y decide.
    /// </summary>
    private bool IsWithinSelectionBounds(BoxCollider2D obstacleBounds)
    {
        Camera camera = Camera.main;
        Vector3 corner1World = camera.ScreenToWorldPoint(currentMousePosition);
        Vector3 corner2World = camera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 center = new Vector3((corner1World.x + corner2World.x) / 2, (corner1World.y + corner2World.y) / 2, 1);
        Vector3 scaleOfBounds = new Vector3(Mathf.Abs(corner2World.x - corner1World.x), Mathf.Abs(corner2World.y - corner1World.y), 0.4f);

        Bounds bounds = new Bounds(center, scaleOfBounds);
        
        Vector3 scaleOfObstacle = obstacleBounds.size;
        // On odd quarter turns the scaled width and height swap. For example, size (2,1) at scale
        // 1 rotated 90 degrees becomes (1,2).
        scaleOfObstacle.x = Mathf.Round(obstacleBounds.transform.rotation.eulerAngles.z / 90f) % 2 == 0 ? scaleOfObstacle.x * obstacleBounds.transform.lossyScale.x : scaleOfObstacle.y * obstacleBounds.transform.lossyScale.y;
        scaleOfObstacle.y = Mathf.Round(obstacleBounds.transform.rotation.eulerAngles.z / 90f) % 2 == 0 ? scaleOfObstacle.y * obstacleBounds.transform.lossyScale.y : scaleOfObstacle.x * obstacleBounds.transform.lossyScale.x;
        Vector3 position = new Vector3();
        position = obstacleBounds.bounds.center;
        position.z = 1;
        Bounds boundsOfObs = new Bounds(position, scaleOfObstacle);
        return bounds.Intersects(boundsOfObs);
    }

    private void DrawScreenRect(Rect rect, Color color)
    {
        // Tints the white texture with the colour, then resets GUI.color so later GUI drawing is
        // not tinted.
        GUI.color = color;
        GUI.DrawTexture(rect, selectionTexture);
        GUI.color = Color.white;
    }

    /// <summary>
    /// Draws four strips of the given thickness along the inside edges of the rectangle.
    /// </summary>
    private void DrawScreenRectBorder(Rect rect, float thickness, Color color)
    {
        // Top
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, rect.width, thickness), color);
        // Left
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, thickness, rect.height), color);
        // Right
        DrawScreenRect(new Rect(rect.xMax - thickness, rect.yMin, thickness, rect.height), color);
        // Bottom
        DrawScreenRect(new Rect(rect.xMin, rect.yMax - thickness, rect.width, thickness), color);
    }

    /// <summary>
    /// Draws the live selection rectangle, a translucent fill with an opaque border, while Update
    /// reports a selection in progress.
    /// </summary>
    private void OnGUI()
    {
        if (isSelecting)
        {
            // Create a rect from both mouse positions
            var rect = GetScreenRect(currentMousePosition, Input.mousePosition);
            DrawScreenRect(rect, new Color(.8f, .8f, .95f, .25f));
            DrawScreenRectBorder(rect, 2f, new Color(.8f, .8f, .95f));
        }
    }
    #endregion

    #region Build-Edit Preservation
    /// <summary>
    /// Only Build or Edit is remembered, so returning from music lines or a playtest lands back in
    /// the editing mode.
    /// </summary>
    public void SaveCurrentEditorSpecificMode()
    {
        if (currentMode != Mode.MusicLine && currentMode != Mode.Playtest)
        {
            currentEditorSpecificMode = currentMode;
        }
    }

    public void RestoreCurrentEditorSpecificMode()
    {
        // Goes through SetMode, so restoring also clears the selection and cell marker.
        SetMode(currentEditorSpecificMode);
    }
    #endregion
    #region Other Obstacle Queries
    public void SetActiveObstacleColor(Color color)
    {
        activeObstacleColor = color;
    }

    public bool GetCellSnapFlag()
    {
        return snapToCell;
    }

    /// <summary>
    /// Flips grid snapping for free drags and colours the button and its first child's text to show
    /// the new state.
    /// </summary>
    public void ToggleSnapToCell()
    {
        snapToCell = !snapToCell;
        snapToggleButton.image.color = snapToCell ? selectedColor : Color.white;
        snapToggleButton.transform.GetChild(0).GetComponent<Text>().color = snapToCell ? selectedTextColor : unselectedTextColor;
    }

    public bool GetValueChangeFlag()
    {
        return valueChangedByToggle;
    }

    public void SetValueChangeFlag(bool value)
    {
        valueChangedByToggle = value;
    }

    /// <summary>
    /// Opens or closes the slider for a single selected obstacle outside the Animated, Keys,
    /// PowerUps and Vehicles categories. Opening syncs the slider to the obstacle's x scale without
    /// scaling it.
    /// </summary>
    public void ToggleFreeScale()
    {
        if (activeObstacles.Count == 1 && activeObstacles[0] != null)
        {
            ObstacleCategoryKey category = activeObstacles[0].GetCategory();
            if (category == ObstacleCategoryKey.Animated || category == ObstacleCategoryKey.Keys || category == ObstacleCategoryKey.PowerUps || category == ObstacleCategoryKey.Vehicles)
            {
                return;
            }
            bool valueToApply = !freeScaleSlider.transform.parent.gameObject.activeSelf;
            if (valueToApply)
            {
                // Set before the slider is moved, so the next Scale() call skips this programmatic
                // change.
                valueChangedByToggle = true;
                float size = currentScale = activeObstacles[0].transform.lossyScale.x;
                freeScaleSlider.value = size;
                scaleReporter.text = string.Format("{0:0.0}", size);
            }

            freeScaleSlider.transform.parent.gameObject.SetActive(valueToApply);
            freeScaleButton.image.color = valueToApply ? selectedColor : Color.white;
            freeScaleButton.transform.GetChild(0).GetComponent<Text>().color = valueToApply ? selectedTextColor : unselectedTextColor;
        }
    }

    /// <summary>
    /// Closes the slider and resets the button colours, whatever their state. Every edit callback
    /// calls it.
    /// </summary>
    public void TurnOffFreeScale()
    {
        freeScaleSlider.transform.parent.gameObject.SetActive(false);
        freeScaleButton.image.color = Color.white;
        freeScaleButton.transform.GetChild(0).GetComponent<Text>().color = unselectedTextColor;
    }

    public void SetEditorModeUI(UIEditorMode ui)
    {
        editorModeUI = ui;
    }

    /// <summary>
    /// Adds the obstacle to the selection, builds a container and sets the buttons from this
    /// obstacle alone. Keys cannot be copied or deleted here.
    /// </summary>
    public void SelectASingleObstacle(Obstacle obstacle) // invoked when player frees a single obstacle from a selection container
    {
        if (obstacle != null)
        {
            activeObstacles.Add(obstacle);
            CreateSelectionContainer();

            ObstacleCategoryKey category = obstacle.GetCategory();
            bool isPowerup = category == ObstacleCategoryKey.PowerUps || category == ObstacleCategoryKey.Keys || category == ObstacleCategoryKey.Vehicles || category == ObstacleCategoryKey.Triggers || category == ObstacleCategoryKey.Animated;
            bool isColorable = obstacle.CanBeColored();

            editorModeUI.ToggleButton(copyButton.gameObject.GetComponent<CanvasGroup>(), category != ObstacleCategoryKey.Keys);
            editorModeUI.ToggleButton(deleteButton.gameObject.GetComponent<CanvasGroup>(), category != ObstacleCategoryKey.Keys);
            editorModeUI.ToggleButton(freeScaleButton.gameObject.GetComponent<CanvasGroup>(), !isPowerup);
            editorModeUI.ToggleButton(setGroupButton.gameObject.GetComponent<CanvasGroup>(), true);
            editorModeUI.ToggleButton(colorModButton.gameObject.GetComponent<CanvasGroup>(), isColorable);
            editorModeUI.ToggleButton(rotateLeftButton.gameObject.GetComponent<CanvasGroup>(), !isPowerup);
            editorModeUI.ToggleButton(rotateRightButton.gameObject.GetComponent<CanvasGroup>(), !isPowerup);
            editorModeUI.ToggleButton(editTriggerButton.gameObject.GetComponent<CanvasGroup>(), obstacle.GetTrigger() != null);
        }
    }

    /// <summary>
    /// Forwards pointer events on an obstacle to the selection box, so dragging a selected obstacle
    /// drives the whole selection. Does nothing when nothing is selected.
    /// </summary>
    public void ObstacleToBoxPointerDown(PointerEventData eventData)
    {
        if (selectionContainer != null)
        {
            selectionContainer.GetComponent<SelectionBox>().OnPointerDown(eventData);
        }
    }

    public void ObstacleToBoxDrag(PointerEventData eventData)
    {
        if (selectionContainer != null)
        {
            selectionContainer.GetComponent<SelectionBox>().OnDrag(eventData);
        }
    }

    public void ObstacleToBoxPointerUp(PointerEventData eventData)
    {
        if (selectionContainer != null)
        {
            selectionContainer.GetComponent<SelectionBox>().OnPointerUp(eventData);
        }
    }
    #endregion

    #region ColorMod
    /// <summary>
    /// Opens or closes the color picker when the selection has at least one colorable obstacle,
    /// hiding the pool buttons while it is open.
    /// </summary>
    public void ToggleColorModification()
    {
        if (activeObstacles.Count > 0)
        {
            List<Obstacle> colorableObstacles = activeObstacles.Where(obstacle => obstacle != null && obstacle.CanBeColored()).ToList();
            if (colorableObstacles.Count == 0)
            {
                return;
            }
            bool valueToApply = !colorPicker.activeSelf;

            // Open poolContent buttons up when closing
            foreach (GameObject button in poolInteractables)
            {
                button.SetActive(!valueToApply);
            }
            colorPicker.SetActive(valueToApply);
            colorModButton.image.color = valueToApply ? selectedColor : Color.white;
            colorModButton.transform.GetChild(0).GetComponent<Text>().color = valueToApply ? selectedTextColor : unselectedTextColor;
        }
    }

    /// <summary>
    /// Closes the picker and resets the button. The pool buttons come back only in Edit mode.
    /// </summary>
    public void TurnOffColorModification()
    {
        colorPicker.SetActive(false);
        colorModButton.image.color = Color.white;
        colorModButton.transform.GetChild(0).GetComponent<Text>().color = unselectedTextColor;
        if (currentMode == Mode.Edit)
        {
            foreach (GameObject button in poolInteractables)
            {
                button.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Undo/redo callback for color. It reads the RecreationData list and lets the list overload
    /// swap colors.
    /// </summary>
    private void AutoChangeColor(Dictionary<string, object> parameters)
    {
        DeselectObstacles();
        TurnOffFreeScale();
        TurnOffColorModification();

        List<ObstacleRecreationData> recreationData = parameters["RecreationData"] as List<ObstacleRecreationData>;
        bool isUndo = (bool)parameters["IsUndo"];
        bool isRedo = (bool)parameters["IsRedo"];

        ChangeColor(isUndo, isRedo, recreationData);
    }

    /// <summary>
    /// Recolors every colorable selected obstacle and records each one's previous color by ID.
    /// Trigger and group data are left null, since the inverse only needs ID and color.
    /// </summary>
    public void ChangeColor(bool isUndo, bool isRedo, Color color)
    {
        if (activeObstacles.Count > 0)
        {
            List<Obstacle> colorableObstacles = activeObstacles.Where(obstacle => obstacle != null && obstacle.CanBeColored()).ToList();
            if (colorableObstacles.Count > 0)
            {
                List<ObstacleRecreationData> recreationData = new List<ObstacleRecreationData>();

                foreach (Obstacle obstacle in colorableObstacles)
                {
                    Teleporter teleporter = obstacle.GetTeleporter();
                    int otherID = teleporter == null ? -1 : teleporter.GetOtherTeleporterID();
                    bool entranceFlag = teleporter == null ? false : teleporter.GetEntranceFlag();
                    bool aboveFlag = teleporter == null ? false : teleporter.GetAboveOtherTeleporterFlag();

                    ObstacleRecreationData datum = new ObstacleRecreationData(
                        obstacle.GetOriginalPrefab(),
                        obstacle.GetTransformData(),
                        obstacle.GetID(),
                        obstacle.GetColor(),
                        otherID,
                        entranceFlag,
                        aboveFlag,
                        null,
                        null);
                    recreationData.Add(datum);

                    obstacle.SetColor(color);
                }

                if (isUndo)
                {
                    redoStack.Push(new EditorOperation(AutoChangeColor, new Dictionary<string, object>
                    {
                        { "IsUndo", false },
                        { "IsRedo", true },
                        { "RecreationData", recreationData }
                    }));
                }
                else
                {
                    if (!isRedo)
                        redoStack.Clear();
                    undoStack.Push(new EditorOperation(AutoChangeColor, new Dictionary<string, object>
                    {
                        { "IsUndo", true },
                        { "IsRedo", false },
                        { "RecreationData", recreationData }
                    }));
                }
                    SetUndoRedoInteractability();
            }
        }
    }

    /// <summary>
    /// Swaps colors in place: each found obstacle takes the recorded color, and the record takes
    /// its old one. For example, a red obstacle recorded as blue turns blue and the record becomes
    /// red, so the same list is pushed as the next inverse. IDs not found are skipped.
    /// </summary>
    public void ChangeColor(bool isUndo, bool isRedo, List<ObstacleRecreationData> recreationData)
    {
        if (recreationData.Count > 0)
        {
            List<Obstacle> existingObstacles = level.GetLevelObstacles();

            foreach (ObstacleRecreationData data in recreationData)
            {
                try
                {
                    Obstacle o = existingObstacles.Single(obstacle => obstacle.GetID() == data.originalID);
                    Color oldColor = o.GetColor();
                    o.SetColor(data.originalColor);
                    data.originalColor = oldColor;
                }
                catch (System.Exception e)
                {
                }
            }

            if (isUndo)
            {
                redoStack.Push(new EditorOperation(AutoChangeColor, new Dictionary<string, object>
                {
                    { "IsUndo", false },
                    { "IsRedo", true },
                    { "RecreationData", recreationData }
                }));
            }
            else
            {
                if (!isRedo)
                    redoStack.Clear();
                undoStack.Push(new EditorOperation(AutoChangeColor, new Dictionary<string, object>
                {
                    { "IsUndo", true },
                    { "IsRedo", false },
                    { "RecreationData", recreationData }
                }));
            }

            SetUndoRedoInteractability();
        }
    }
    #endregion

    #region 
    /// <summary>
    /// Creates one button per distinct group number across the selection, ignoring 0, in ascending
    /// order. For example, groups {3,1} and {1,0} give buttons 1 and 3. The display is not cleared
    /// here.
    /// </summary>
    public void DisplayGroupNumbers(GameObject groupNumberDisplay, GameObject groupButtonPrefab, UIObstacleEditor obstacleEditorUI)
    {
        List<int> groups = new List<int>();

        foreach (Obstacle obs in activeObstacles)
        {
            groups.AddRange(obs.GetGroups());
        }
        groups = groups.Distinct().ToList();
        groups.RemoveAll(group => group == 0);
        groups.Sort();

        for (int i = 0; i < groups.Count; i++)
        {
            int groupNum = groups[i];
            GameObject groupButton = Instantiate(groupButtonPrefab);
            groupButton.transform.SetParent(groupNumberDisplay.transform);
            // SetParent keeps the world transform and so rescales the button. Resetting localScale
            // gives it the prefab size inside the display.
            groupButton.transform.localScale = Vector3.one;
            UIGroupButton script = groupButton.GetComponent<UIGroupButton>();
            script.InitializeData(groupNum, obstacleEditorUI);
        }
    }

    /// <summary>
    /// Adds the group to each selected obstacle's group list and to each teleporter partner's list,
    /// skipping lists that already hold it or that hold 10 entries. No undo entry is recorded. The
    /// display is rebuilt only if something was added.
    /// </summary>
    public void AddGroup(int group, GameObject groupNumberDisplay, GameObject groupButtonPrefab, UIObstacleEditor obstacleEditorUI)
    {
        bool changed = false;

        foreach (Obstacle obs in activeObstacles)
        {
            List<int> obsGroups = obs.GetGroups();
            if (!obsGroups.Contains(group))
            {
                if (obsGroups.Count < 10)
                {
                    changed = true;
                    obsGroups.Add(group);
                    obsGroups.Sort();
                }
            }
            

            Teleporter teleporter = obs.GetTeleporter();
            if (teleporter != null)
            {
                Teleporter otherPipe = teleporter.GetOtherTeleporter();
                Obstacle otherTeleporter = otherPipe.transform.parent.GetComponent<Obstacle>();

                List<int> otherGroups = otherTeleporter.GetGroups();
                if (!otherGroups.Contains(group))
                {
                    if (otherGroups.Count < 10)
                    {
                        changed = true;
                        otherGroups.Add(group);
                        otherGroups.Sort();
                    }
                }
            }
        }

        if (changed)
        {
            // Destroy takes effect at the end of the frame. Each child is unparented first so
            // childCount drops now and the loop ends.
            while (groupNumberDisplay.transform.childCount > 0)
            {
                GameObject child = groupNumberDisplay.transform.GetChild(0).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }
            DisplayGroupNumbers(groupNumberDisplay, groupButtonPrefab, obstacleEditorUI);
        }
    }

    /// <summary>
    /// Removes the group from every selected obstacle and each teleporter partner, then rebuilds
    /// the display if any list held it. No undo entry is recorded.
    /// </summary>
    public void RemoveGroup(int group, GameObject groupNumberDisplay, GameObject groupButtonPrefab, UIObstacleEditor obstacleEditorUI)
    {
        bool changed = false;

        foreach (Obstacle obs in activeObstacles)
        {
            List<int> obsGroups = obs.GetGroups();
            if (obsGroups.Contains(group))
            {
                changed = true;
                obsGroups.Remove(group);
            }

            Teleporter teleporter = obs.GetTeleporter();
            if (teleporter != null)
            {
                Teleporter otherPipe = teleporter.GetOtherTeleporter();
                Obstacle otherTeleporter = otherPipe.transform.parent.GetComponent<Obstacle>();

                List<int> otherGroups = otherTeleporter.GetGroups();
                if (otherGroups.Contains(group))
                {
                    changed = true;
                    otherGroups.Remove(group);
                }
            }
        }

        if (changed)
        {
            while (groupNumberDisplay.transform.childCount > 0)
            {
                GameObject child = groupNumberDisplay.transform.GetChild(0).gameObject;
                child.transform.SetParent(null);
                Destroy(child);
            }
            DisplayGroupNumbers(groupNumberDisplay, groupButtonPrefab, obstacleEditorUI);
        }
    }

    /// <summary>
    /// Returns a trigger only when exactly one obstacle is selected. Otherwise it returns null.
    /// </summary>
    public Trigger GetActiveTrigger()
    {
        return activeObstacles.Count == 1 ? activeObstacles[0].GetTrigger() : null;
    }

    /// <summary>
    /// Cancels the pending grid click, so the current press is not treated as a selection or a
    /// build drag.
    /// </summary>
    public void TurnOffGridClick()
    {
        clickedWithinGrid = false;
    }
    #endregion

    /// <summary>
    /// While true, Update skips all Edit-mode click handling.
    /// </summary>
    public void ToggleCameraSwipe(bool value)
    {
        cameraSwipeActive = value;
    }

    public bool IsCameraSwipeEnabled()
    {
        return cameraSwipeActive;
    }

    public bool GetMusicLineAdditionFlag()
    {
        return addingMusicLines; 
    }

    /// <summary>
    /// Read by Update: while set, an Edit-mode single click creates a music line instead of marking
    /// a cell.
    /// </summary>
    public void SetMusicLineAdditionFlag(bool value)
    {
        addingMusicLines = value;
    }

    public bool GetMusicLineRemovalFlag()
    {
        return removingMusicLines;
    }

    public void SetMusicLineRemovalFlag(bool value)
    {
        removingMusicLines = value;
    }
}
