/*
 * Lets a dragged box move a group of obstacles, which are its children after the first, within set
 * bounds. On pointer down it clears the cell selection, records where the pointer grabbed the box
 * and snapshots each child's transform once. Dragging then follows the pointer, clamped to the
 * bounds. On release, a move of at least 0.1 units is passed to the LevelController along with the
 * starting position and the snapshots.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.Linq;

public class SelectionBox : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private LevelController levelController;

    private float minX, minY, maxX, maxY;

    private Vector3 originalScale;

    private Vector3 originalPosition;

    private Vector3 offset;

    private BoxCollider2D boxCollider;

    private List<Teleporter> teleporters = new List<Teleporter>();

    private List<TransformInfo> oldTransformInfo = new List<TransformInfo>();

    private void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    public void SetLevelController(LevelController controller)
    {
        levelController = controller;
    }

    public float[] GetFreeMoveBoundaries()
    {
        return new float[] { minX, minY, maxX, maxY };
    }

    /// <summary>
    /// The arguments arrive as left, right, bottom, top, but they are stored and returned by
    /// GetFreeMoveBoundaries as minX, minY, maxX, maxY.
    /// </summary>
    public void SetFreeMoveBoundaries(float left, float right, float bottom, float top)
    {
        minX = left;
        minY = bottom;

        maxX = right;
        maxY = top;

        Debug.Log($"{minX} {minY} {maxX} {maxY}");
    }

    public void CheckForTeleporters()
    {
        teleporters.Clear();

        // Child 0 is skipped; every later child must carry an Obstacle component.
        for (int i = 1; i < transform.childCount; ++i)
        {
            Obstacle child = transform.GetChild(i).GetComponent<Obstacle>();

            if (child.tag == "EditorTeleporter")
            {
                teleporters.Add(child.GetComponent<Teleporter>());
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        levelController.DeselectCell();

        oldTransformInfo.Clear();

        originalPosition = transform.position;

        Vector3 currentWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        currentWorldPosition.z = 0;

        // Keeps the grab point fixed under the pointer: grabbing 1 unit to the right of the box's
        // centre keeps the centre 1 unit to the left of the pointer while dragging.
        offset = currentWorldPosition - transform.position;
    
        List<int> checkedIDs = new List<int>();

        for (int i = 1; i < transform.childCount; ++i)
        {
            Obstacle child = transform.GetChild(i).GetComponent<Obstacle>();

            int id = child.GetID();

            if (!checkedIDs.Contains(id))
            {
                checkedIDs.Add(id);

                child.SetOriginalPosition(child.transform.position);

                oldTransformInfo.Add(new TransformInfo(child.transform.position, child.transform.localScale, child.transform.rotation));

                Teleporter teleporter = child.GetTeleporter();

                // A teleporter's partner is snapshotted right after it, through the partner's
                // parent, and its ID is marked, so the partner is recorded only once even when it
                // is also a child.
                if (teleporter != null)
                {
                    Teleporter otherTeleporter = teleporter.GetOtherTeleporter();
                    int otherTeleporterID = otherTeleporter.transform.parent.GetComponent<Obstacle>().GetID();
                    
                    checkedIDs.Add(otherTeleporterID);
                    
                    oldTransformInfo.Add(new TransformInfo(otherTeleporter.transform.parent.position, otherTeleporter.transform.parent.localScale, otherTeleporter.transform.parent.rotation));
                }
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Moves shorter than 0.1 units are not sent to the LevelController.
        if (Vector3.Distance(transform.position, originalPosition) >= 0.1f)
        {
            levelController.Move(false, false, originalPosition, oldTransformInfo);
        }

        boxCollider.enabled = false;
        boxCollider.enabled = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        position.z = 0;

        Vector3 updatedPosition = position - offset;

        // With minX 0 and maxX 5, a pointer target x of 7 leaves the box at x 5.
        updatedPosition.x = Mathf.Clamp(updatedPosition.x, minX, maxX);
        updatedPosition.y = Mathf.Clamp(updatedPosition.y, minY, maxY);

        transform.position = updatedPosition;
    }

    public Vector2 GetSize()
    {
        return boxCollider.size;
    }
}
