/*
 * Defines a component whose start and per-frame hooks do nothing.
 */
using UnityEngine;

public class RaycastController : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
}
