/*
 * A button for one group ID. InitializeData stores the ID, its label and the owning editor, and
 * RemoveGroup then asks that editor to remove the group.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGroupButton : MonoBehaviour {

    [SerializeField]
    Text groupText;
    int group;
    UIObstacleEditor obstacleEditorUI;

	public void InitializeData(int ID, UIObstacleEditor obstacleEditorUI)
    {
        group = ID;
        groupText.text = group.ToString();
        this.obstacleEditorUI = obstacleEditorUI;
    }

    public void RemoveGroup()
    {
        obstacleEditorUI.RemoveGroup(group);
    }

}
