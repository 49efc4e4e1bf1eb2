/*
 * Defines serializable categories that each hold an array of obstacle choices. It also defines a
 * UI component that, when its category is selected, passes its stored category key to the obstacle
 * selection panel; GetCategoryKey exposes that key.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleCategory
{
    [Tooltip("List of obstacles for this category")]
    [SerializeField] private ObstacleChoice[] obstacleChoices;

    public ObstacleChoice[] GetObstacleChoices()
    {
        return obstacleChoices;
    }
}

public class ObstacleCategoryUI : MonoBehaviour
{
    //Serialized Fields-----------------------------------------------------------------------------------

    [Tooltip("Level Controller used")]
    [SerializeField] private ObstacleCategoryKey obstacleCategoryKey;

    [Tooltip("Obstacle selection UI")]
    [SerializeField] private UIObstacleSelection obstacleSelectionUI;

    //Public Functions-------------------------------------------------------------------------------------

    public void SelectObstacleCategory()
    {
        obstacleSelectionUI.ChangeCategory(obstacleCategoryKey);
    }

    public ObstacleCategoryKey GetCategoryKey()
    {
        return obstacleCategoryKey;
    }
}
