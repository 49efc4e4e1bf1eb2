using UnityEngine;

/// <summary>
/// Marks the object that carries a created level (CustomLevel requires it). It holds no data of its
/// own.
/// </summary>
public class LevelPanel : MonoBehaviour
{
}
