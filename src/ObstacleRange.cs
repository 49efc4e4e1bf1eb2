/*
 * Stores a band of x values, from a minimum to a maximum, together with its own copy of a list of
 * obstacles. IsWithinRange tests whether an object's local x lies inside the band, with both ends
 * included.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleRange : MonoBehaviour
{
    //Private Members-----------------------------------------------------------------------------------
    private float minBoundary;

    private float maxBoundary;

    private List<Obstacle> obstaclesInRange;

    //Public Methods-------------------------------------------------------------------------------------
    public float GetMinBoundary()
    {
        return minBoundary;
    }

    public void SetMinBoundary(float boundary)
    {
        minBoundary = boundary;
    }

    public float GetMaxBoundary()
    {
        return maxBoundary;
    }

    public void SetMaxBoundary(float boundary)
    {
        maxBoundary = boundary;
    }

    public List<Obstacle> GetObstaclesInRange()
    {
        return obstaclesInRange;
    }

	public void SetObstaclesInRange(List<Obstacle> obstacles)
    {
        // Copies the list, so later changes to the caller's list do not affect this range.
        obstaclesInRange = new List<Obstacle>(obstacles);
    }

    public bool IsWithinRange(GameObject obj)
    {
        return obj.transform.localPosition.x >= minBoundary && obj.transform.localPosition.x <= maxBoundary;
    }
}
