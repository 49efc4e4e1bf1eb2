/*
 * Exercises obstacle editing in the level editor through harness clicks and keys: placing, box
 * selection, moving, rotating, copying and pasting, groups, scale and colour, undo and redo, and
 * saving. Positions are given as grid cells through Cell and turned into screen points by At.
 * Place picks a prefab in build mode and clicks each cell. Placed reads back the obstacles made
 * from one prefab, ordered by ID, and Near compares positions within a thousandth. Each test
 * creates its own level, and Dispose returns to the main menu afterwards.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObstacleEditingTests : GameTest
{
    void CreateLevel(string name = "Blocks")
    {
        // Rating0 and Song1 are picked on the new-level form, and three frames let the editor come
        // up.
        Run("scene \"Level Editor\"", "frames 2", "call NewLevelButton Press", "type NameField " + name,
            "call Rating0 Press", "call Song1 Press", "call CreateButton Press", "frames 3");
    }

    static CustomLevel Level { get { return Object.FindObjectOfType<CustomLevel>(); } }

    /// <summary>The world centre of a grid cell.</summary>
    static Vector3 Cell(int column, int row)
    {
        // Cells are 0.76 units square. The cell centre (column + 0.5) × 0.76 is snapped through
        // the grid, so Cell(5, 3) gives about (4.18, 2.66).
        Vector2 centre = Find<LevelGrid>("Grid").GetPositionOnGrid(new Vector3((column + 0.5f) * 0.76f, (row + 0.5f) * 0.76f, 0f));
        return new Vector3(centre.x, centre.y, 0f);
    }

    /// <summary>The screen point "X Y" of a world point, through the main camera.</summary>
    static string At(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // Invariant culture keeps "." as the decimal mark on any locale, with up to three
        // decimals.
        return p.x.ToString("0.###", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.###", CultureInfo.InvariantCulture);
    }

    void Place(string category, string choice, params Vector3[] cells)
    {
        // Build mode first, then the category tab, then the prefab button. Two frames pass after
        // each click before the next one.
        Run("call BuildModeButton Press", "call " + category + "Tab Press", "call " + choice + " Press");
        foreach (Vector3 cell in cells) Run("click " + At(cell), "frames 2");
    }

    /// <summary>Drags a selection rectangle in Edit mode from one world corner to the other.</summary>
    void BoxSelect(Vector3 from, Vector3 to)
    {
        // Press at one corner, move to the other on the next frame, then release.
        Run("hold " + At(from), "frames 1", "hold " + At(to), "frames 1", "release", "frames 1");
    }

    static Obstacle[] Placed(string name)
    {
        // Matched by the prefab each obstacle was made from, so clone names do not matter.
        return Level.GetLevelObstacles().Where(o => o.GetOriginalPrefab().name == name).OrderBy(o => o.GetID()).ToArray();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Exact Vector3 equality would trip on float noise, and the message shows both values.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + " but was " + actual);
    }

    public override void Dispose()
    {
        Run("scene NewMainMenu", "frames 1");
        base.Dispose();
    }

    [Fact]
    public void ClicksInBuildModePlaceTheChosenObstacleOnTheClickedCellsInTheSlotColour()
    {
        // Colour slot 2 is set to (0.5, 0.25, 1) and made current before the level is created.
        Run("pref ColorSlot2 0.5|0.25|1", "pref CurrentColorIndex 2");
        CreateLevel();
        // Period raises the default scale to 1.25, which the panel shows as x1.25.
        Run("key Period", "frames 1");
        // The first click is off centre within cell (5, 3) and still lands on the cell's centre.
        Place("Platforms", "Block", Cell(5, 3) + new Vector3(0.2f, -0.1f, 0f), Cell(6, 3));

        Obstacle[] blocks = Placed("Block");
        // IDs start at 2 because the new level already holds obstacles, and the counter's 4 counts
        // all of them, not only these blocks.
        Assert.Equal(new[] { 2, 3 }, blocks.Select(o => o.GetID()).ToArray());
        Near(Cell(5, 3), blocks[0].transform.position);
        Near(Cell(6, 3), blocks[1].transform.position);
        Assert.Equal(new Color(0.5f, 0.25f, 1f), blocks[0].GetColor());
        Assert.Equal(1.25f, blocks[1].transform.localScale.x);
        Assert.Equal("x1.25", Find<Text>("DefaultScale").text);
        Assert.Equal("4 / 9000", Find<Text>("ObstacleCounter").text);
        // show prints one decimal, so cell (5, 3) at about (4.18, 2.66) reads (4.2, 2.7).
        Assert.Contains("Block(Clone) pos=(4.2, 2.7, 0.0) scale=1.25", Run("show"));
    }

    [Fact]
    public void ASpeedGateRetimesTheLinesAfterItAndTheirPlacesComeBackWhenItGoes()
    {
        CreateLevel();
        // One tap 60 frames after generation gives the second line, about 1 s in.
        Run("call SongMenuButton Press", "call GenerateLinesButton Press", "frames 2", "frames 60", "call TapArea Press",
            "call LineStopButton Press", "frames 1", "call LineSaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
        MusicLine line = Level.GetMusicLines()[1];
        float spawned = line.GetTimeSpawned();
        Assert.Equal(spawned * 5f, line.transform.position.x, 3);

        // the gate (speed 2) at x: the player covers the rest of the time to the line twice as fast
        Place("PowerUps", "SpeedGate", Cell(3, 2));
        // Column 3 is at x 2.66. The player reaches the gate in 0.532 s at 5 units a second and
        // covers the rest at 10, so a line at t moves to 2.66 + 10 × (t − 0.532).
        float gateX = Cell(3, 2).x;
        Assert.Equal(gateX + 2f * 5f * (spawned - gateX / 5f), line.transform.position.x, 3);

        // Deleting the gate puts the line back at 5 × t.
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(3, 2)), "frames 2", "key Delete", "frames 1");
        Assert.Equal(spawned * 5f, line.transform.position.x, 3);
    }

    [Fact]
    public void ATeleporterIsPlacedAsALinkedPairAndUndoneAsOne()
    {
        CreateLevel();
        Place("PowerUps", "Teleporter", Cell(4, 2));

        Obstacle[] pair = Placed("Teleporter");
        Assert.Equal(2, pair.Length);
        // the partner goes 2.5 units above, snapped to its cell
        Near(Cell(4, 5), pair[1].transform.position);
        // The first half is the entrance, and each half refers to the other both by object and by
        // ID.
        Assert.True(pair[0].GetTeleporter().GetEntranceFlag());
        Assert.Same(pair[1].GetTeleporter(), pair[0].GetTeleporter().GetOtherTeleporter());
        Assert.Equal(pair[0].GetID(), pair[1].GetTeleporter().GetOtherTeleporterID());

        // One undo removes both halves, and one redo brings both back.
        Run("call UndoButton Press", "frames 1");
        Assert.Empty(Placed("Teleporter"));
        Run("call RedoButton Press", "frames 1");
        Assert.Equal(2, Placed("Teleporter").Length);
    }

    [Fact]
    public void ABoxSelectionMovesByKeysRotatesAndIsDeleted()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3), Cell(6, 4));
        Run("call EditModeButton Press", "frames 1");
        BoxSelect(Cell(4, 2), Cell(7, 5));
        // The container holds one child besides the selected obstacles.
        Assert.Equal(2, GameObject.Find("SelectionContainer").transform.childCount - 1);

        // D, Shift+W and Ctrl+Shift+D add up to 5.1 right and 1 up.
        Run("key D", "frames 1", "keys LeftShift W", "frames 1", "keys LeftControl LeftShift D", "frames 1");
        Obstacle[] blocks = Placed("Block");
        Near(Cell(5, 3) + new Vector3(5.1f, 1f, 0f), blocks[0].transform.position);

        Run("key E", "frames 1");
        // E turns the box a quarter turn to z 270. Turned about the centre between cells (5, 3)
        // and (6, 4), the offset (−½, −½) cell becomes (−½, +½), so the first block ends in cell
        // (5, 4) plus the earlier move.
        Assert.Equal(270f, blocks[1].transform.eulerAngles.z, 2);
        // turned about the box's centre: the two blocks swap their offsets
        Near(Cell(5, 4) + new Vector3(5.1f, 1f, 0f), blocks[0].transform.position);

        // Deleting the selection removes its obstacles along with the container.
        Run("key Delete", "frames 1");
        Assert.Empty(Placed("Block"));
        Assert.Null(GameObject.Find("SelectionContainer"));
    }

    [Fact]
    public void UndoAndRedoStepThroughMovesRotationsAndDeletions()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3));
        // Edits in order: place, move 1 right (Shift+D), rotate to 90 (Q), remove.
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(5, 3)), "frames 2",
            "keys LeftShift D", "frames 1", "key Q", "frames 1", "call RemoveButton Press", "frames 1");
        Assert.Empty(Placed("Block"));

        // Ctrl+Z undoes the removal, so the block returns with ID 2 and its 90° rotation.
        Run("keys LeftControl Z", "frames 1");
        Obstacle block = Placed("Block").Single();
        Assert.Equal(2, block.GetID());
        Assert.Equal(90f, block.transform.eulerAngles.z, 2);
        Run("call UndoButton Press", "frames 1");
        Assert.Equal(0f, Placed("Block").Single().transform.eulerAngles.z, 2);
        Run("call UndoButton Press", "frames 1");
        Near(Cell(5, 3), Placed("Block").Single().transform.position);
        Run("call UndoButton Press", "frames 1");
        Assert.Empty(Placed("Block"));
        // With every edit undone, Undo is no longer interactable.
        Assert.False(Find<CanvasGroup>("UndoButton").interactable);

        // Ctrl+Y and the Redo button each redo one step: the placement, then the move.
        Run("keys LeftControl Y", "frames 1", "call RedoButton Press", "frames 1");
        Near(Cell(5, 3) + new Vector3(1f, 0f, 0f), Placed("Block").Single().transform.position);
        // redo replays the rotation, then the removal
        Run("call RedoButton Press", "frames 1", "call RedoButton Press", "frames 1");
        Assert.Empty(Placed("Block"));
        // Nothing is left to redo.
        Assert.False(Find<CanvasGroup>("RedoButton").interactable);
    }

    [Fact]
    public void AFreshEditAfterAnUndoDropsTheUndoneEditsFromRedo()
    {
        CreateLevel("Redo");
        Place("Platforms", "Block", Cell(5, 3));
        Run("call UndoButton Press", "frames 1");
        Assert.Empty(Placed("Block"));
        Assert.True(Find<CanvasGroup>("RedoButton").interactable);

        // Still in build mode, this click places a new block. That fresh edit empties the redo
        // steps, so the Redo press changes nothing and only the new block is there.
        Run("click " + At(Cell(9, 3)), "frames 2");
        Assert.False(Find<CanvasGroup>("RedoButton").interactable);
        Run("call RedoButton Press", "frames 1");
        Near(Cell(9, 3), Placed("Block").Single().transform.position);

        // undo and redo still step through the edits made since
        Run("call UndoButton Press", "frames 1");
        Assert.Empty(Placed("Block"));
        Run("call RedoButton Press", "frames 1");
        Assert.Single(Placed("Block"));
    }

    [Fact]
    public void CopiesArePastedAtTheSelectedCellWithNewIdsAndUndoneTogether()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3), Cell(6, 3));
        Run("call EditModeButton Press", "frames 1");
        BoxSelect(Cell(4, 2), Cell(7, 4));
        // Ctrl+C copies the box selection and enables Paste.
        Run("keys LeftControl C", "frames 1");
        Assert.True(Find<CanvasGroup>("PasteButton").interactable);

        // Selecting cell (12, 6) and pressing Ctrl+V adds new copies with IDs 4 and 5.
        Run("click " + At(Cell(12, 6)), "frames 2", "keys LeftControl V", "frames 1");
        Obstacle[] blocks = Placed("Block");
        Assert.Equal(new[] { 2, 3, 4, 5 }, blocks.Select(o => o.GetID()).ToArray());
        // the pasted pair is centred on the selected cell and stays selected
        Near(new Vector3(Cell(12, 6).x, Cell(12, 6).y, 0f), (blocks[2].transform.position + blocks[3].transform.position) * 0.5f);
        // The copies keep their one-cell spacing of 0.76 and stay in the selection container.
        Assert.Equal(blocks[2].transform.position.x + 0.76f, blocks[3].transform.position.x, 3);
        Assert.Same(GameObject.Find("SelectionContainer").transform, blocks[2].transform.parent);
        Assert.Equal(6, Level.GetTotalObstaclesCreated());

        // One undo removes both pasted blocks, leaving IDs 2 and 3.
        Run("call UndoButton Press", "frames 1");
        Assert.Equal(new[] { 2, 3 }, Placed("Block").Select(o => o.GetID()).ToArray());
    }

    [Fact]
    public void EachPasteOfACopyTakesFreshIdsAndIsUndoneOnItsOwn()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3));
        // Copy block 2, then give it group 2, place block 3 at (2, 8), and paste twice, at (10, 6)
        // and at (14, 6).
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(5, 3)), "frames 2", "call CopyButton Press",
            "call \"UI Controller\" AddGroup 2", "call BuildModeButton Press", "click " + At(Cell(2, 8)), "frames 2",
            "call EditModeButton Press", "frames 1", "click " + At(Cell(10, 6)), "frames 2", "call PasteButton Press", "frames 1",
            "click " + At(Cell(14, 6)), "frames 2", "call PasteButton Press", "frames 1");

        Obstacle[] blocks = Placed("Block");
        Assert.Equal(new[] { 2, 3, 4, 5 }, blocks.Select(o => o.GetID()).ToArray());
        Near(Cell(2, 8), blocks[1].transform.position);
        Near(Cell(10, 6), blocks[2].transform.position);
        Near(Cell(14, 6), blocks[3].transform.position);
        // the group added after copying is not in the copies, and each copy has its own list
        Assert.Empty(blocks[2].GetGroups());
        blocks[3].GetGroups().Add(7);
        Assert.Empty(blocks[2].GetGroups());

        // Ctrl+Z undoes only the last paste.
        Run("keys LeftControl Z", "frames 1");
        Assert.Equal(new[] { 2, 3, 4 }, Placed("Block").Select(o => o.GetID()).ToArray());
    }

    [Fact]
    public void GroupsAreAddedShownAsChipsAndRemovedByTheirChip()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3));
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(5, 3)), "frames 2",
            "call \"UI Controller\" AddGroup 3", "call \"UI Controller\" AddGroup 1", "frames 1");
        Obstacle block = Placed("Block").Single();
        // Added as 3 then 1, the groups read 1, 3, and the chips follow that order.
        Assert.Equal(new[] { 1, 3 }, block.GetGroups());
        Assert.Equal(new[] { "1", "3" }, GameObject.Find("GroupChips").GetComponentsInChildren<UIGroupButton>().Select(c => c.transform.Find("Number").GetComponent<Text>().text).ToArray());

        // The RemoveGroupButton found here belongs to group 1's chip, so group 3 and one chip
        // remain.
        Run("call RemoveGroupButton Press", "frames 1");
        Assert.Equal(new[] { 3 }, block.GetGroups());
        Assert.Equal(1, GameObject.Find("GroupChips").transform.childCount);
    }

    [Fact]
    public void DraggingASelectionMovesItWithinTheGridAndCanBeUndone()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3));
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(5, 3)), "frames 2");
        // With snapping on, a drag from (5, 3) to (8, 5) lands on that cell's centre.
        Run("hold " + At(Cell(5, 3)), "frames 1", "hold " + At(Cell(8, 5)), "frames 1", "release", "frames 1");
        Near(Cell(8, 5), Placed("Block").Single().transform.position);

        // with snapping off (G), a drag below the grid stops with the block just inside it
        Run("key G", "frames 1", "hold " + At(Cell(8, 5)), "frames 1", "hold " + At(Cell(8, 5) + new Vector3(0.1f, -6f, 0f)), "frames 1", "release", "frames 1");
        // x keeps the unsnapped 0.1 shift, and y stops at GridSize.y / 2.
        Near(new Vector3(Cell(8, 5).x + 0.1f, CustomLevel.GridSize.y / 2, 0f), Placed("Block").Single().transform.position);

        // One undo reverts only the second drag.
        Run("call UndoButton Press", "frames 1");
        Near(Cell(8, 5), Placed("Block").Single().transform.position);
    }

    [Fact]
    public void FreeScaleAndRecolourChangeOnlyTheSelection()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3), Cell(9, 3));
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(5, 3)), "frames 2", "key H", "frames 1");
        Assert.True(GameObject.Find("FreeScalePanel").activeSelf);
        // Setting the slider's value fires its change handler. 1.52 shows as 1.5, and the block is
        // scaled to 1.5 to three places.
        Find<Slider>("FreeScaleSlider").value = 1.52f;
        Assert.Equal("1.5", Find<Text>("ScaleReporter").text);

        Run("key C", "frames 1");
        Assert.NotNull(GameObject.Find("ColorPicker"));
        // Picking 1 0 0 1 gives red.
        Run("call ColorPicker Pick 1 0 0 1", "frames 1");
        Obstacle[] blocks = Placed("Block");
        Assert.Equal(1.5f, blocks[0].transform.lossyScale.x, 3);
        Assert.Equal(Color.red, blocks[0].GetColor());
        // The unselected block keeps black and scale 1.
        Assert.Equal(Color.black, blocks[1].GetColor());
        Assert.Equal(1f, blocks[1].transform.localScale.x);
        // Ctrl+Z undoes the recolour.
        Run("keys LeftControl Z", "frames 1");
        Assert.Equal(Color.black, blocks[0].GetColor());
    }

    [Fact]
    public void ATeleporterPairStaysLinkedThroughReopenedSavesAndIsRemovedAsOne()
    {
        CreateLevel();
        Place("Platforms", "Block", Cell(5, 3));
        Run("call UndoButton Press", "frames 1");
        Place("PowerUps", "Teleporter", Cell(4, 2));
        // Three rounds of save, return and reopen. Each reopen has to rebuild the link between the
        // halves from the saved data.
        for (int round = 0; round < 3; round++)
            Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1",
                "scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3");
        Obstacle[] pair = Placed("Teleporter");
        Assert.Same(pair[1].GetTeleporter(), pair[0].GetTeleporter().GetOtherTeleporter());

        // Removing one half removes both.
        Run("call EditModeButton Press", "frames 1", "click " + At(pair[0].transform.position), "frames 2", "call RemoveButton Press", "frames 1");
        Assert.Empty(Placed("Teleporter"));
    }

    [Fact]
    public void TheCameraScrollsByKeysZoomsAndFollowsTheSlowScrollButtons()
    {
        CreateLevel();
        Vector3 start = Camera.main.transform.position;
        Run("key RightArrow", "frames 1");
        // One frame of RightArrow moves the camera 10/60 units, which is 10 units a second at 60
        // frames.
        Assert.Equal(start.x + 10f / 60f, Camera.main.transform.position.x, 3);

        Run("keys LeftControl I", "frames 1");
        Assert.Equal(4f, Camera.main.orthographicSize);

        Run("call ScrollRightButton Press", "frames 1");
        // One slow-scroll press moves the camera slider to 0.01.
        Assert.Equal(0.01f, Find<Slider>("CameraSlider").value, 4);
        float[] bounds = Level.GetBoundaries();
        // The slider spans camera x from halfWidth to bounds[2] − halfWidth. At size 4 on a 1280 ×
        // 720 view, halfWidth is 4 × 16 / 9 ≈ 7.11.
        float halfWidth = 4f * 1280f / 720f;
        Assert.Equal(halfWidth + 0.01f * (bounds[2] - 2 * halfWidth), Camera.main.transform.position.x, 3);
        // Once the camera is off the left end, scrolling left is enabled.
        Assert.True(Find<CanvasGroup>("ScrollLeftButton").interactable);

        // while the mobile swipe is on, a click in Edit mode selects nothing
        Place("Platforms", "Block", Cell(5, 3));
        Run("call EditModeButton Press", "call \"UI Controller\" ToggleMobileCameraControlPanel", "click " + At(Cell(5, 3)), "frames 2");
        Assert.Null(GameObject.Find("SelectionContainer"));
        Run("call \"UI Controller\" ToggleMobileCameraControlPanel", "click " + At(Cell(5, 3)), "frames 2");
        Assert.NotNull(GameObject.Find("SelectionContainer"));
    }

    [Fact]
    public void ARemovalThatRemovesNothingKeepsEarlierEditsUnsaved()
    {
        CreateLevel();
        // Saving first means any unsaved state afterwards comes from the block.
        Run("call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");
        Place("Platforms", "Block", Cell(5, 3));
        Assert.True(Level.GetUnsavedChangesFlag());

        // the key is permanent: deleting it removes nothing, and the block is still unsaved
        Run("call EditModeButton Press", "frames 1", "click " + At(Placed("NormalKey").Single().transform.position), "frames 2", "key Delete", "frames 1");
        Assert.Single(Placed("NormalKey"));
        Assert.True(Level.GetUnsavedChangesFlag());
        // A removal list naming an ID that no obstacle has (99) returns false and also leaves the
        // flag set.
        Assert.False(Level.Remove(new List<ObstacleRecreationData> { new ObstacleRecreationData(null, null, 99, Color.white, -1, false, false) }));
        Assert.True(Level.GetUnsavedChangesFlag());

        // so leaving asks first
        Run("call ExitButton Press", "frames 2");
        Assert.Equal("Warning: Level was not saved! Go back?", Find<Text>("Notification").text);
    }

    [Fact]
    public void TheEditedLevelIsSavedAndOpensWithItsEdits()
    {
        CreateLevel("Edited");
        Place("Platforms", "Block", Cell(5, 3), Cell(6, 3));
        // The second block is moved 1 up (Shift+W), turned to 270 (E) and given group 4.
        Run("call EditModeButton Press", "frames 1", "click " + At(Cell(6, 3)), "frames 2",
            "keys LeftShift W", "frames 1", "key E", "frames 1", "call \"UI Controller\" AddGroup 4", "frames 1");
        Vector3 moved = Placed("Block")[1].transform.position;
        // The test returns to build mode before saving.
        Run("call BuildModeButton Press", "call SaveMenuButton Press", "call SaveButton Press", "frames 1", "call AcknowledgeButton Press", "frames 1");

        // Reopened from the level list, both blocks must keep their position, angle and group.
        Run("scene \"Level Editor\"", "frames 2", "call \"SavedLevel(Clone)\" Press", "call OpenButton Press", "frames 3");
        Obstacle[] blocks = Placed("Block");
        Assert.Equal(2, blocks.Length);
        Near(Cell(5, 3), blocks[0].transform.position);
        Near(moved, blocks[1].transform.position);
        Assert.Equal(270f, blocks[1].transform.eulerAngles.z, 2);
        Assert.Equal(new[] { 4 }, blocks[1].GetGroups());
    }
}
