/*
 * Asset made from the Create menu that holds obstacle categories. An ObstacleCategoryKey value,
 * cast to int, indexes the category array, and within a category a prefab is found by name or
 * fetched by position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Obstacle Categorizer", menuName = "Obstacle Categorizer")]
public class ObstacleCategorizer : ScriptableObject
{
    private const string AssetPath = "Assets/Level Editor/Scriptable Objects/ObstacleCategorizer.asset";
    [Tooltip("List of obstacle categories")]
    [SerializeField] private ObstacleCategory[] obstacleCategories;

    public ObstacleCategory[] GetObstacleCategories()
    {
        return obstacleCategories;
    }

    /// <summary>
    /// Scans the category's choices for the first prefab named prefabName. With no match the loop
    /// runs out and returns choices.Length, for example 3 for a three-choice category, which is out
    /// of range for GetSpecificPrefab.
    /// </summary>
    public int GetPrefabIndex(ObstacleCategoryKey category, string prefabName)
    {
        ObstacleChoice[] choices = obstacleCategories[(int)category].GetObstacleChoices();
        int prefabIndex;
        for (prefabIndex = 0; prefabIndex < choices.Length; prefabIndex++)
        {
            if (choices[prefabIndex].GetObstacle().name == prefabName) // Found the matching obstacle prefab
            {
                break;
            }
        }
        return prefabIndex;
    }

    public Obstacle GetSpecificPrefab(ObstacleCategoryKey category, int prefabIndex)
    {
        return obstacleCategories[(int)category].GetObstacleChoices()[prefabIndex].GetObstacle();
    }
}
