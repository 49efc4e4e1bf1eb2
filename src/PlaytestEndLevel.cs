/*
 * Stops playtesting when an object tagged Player enters this trigger collider.
 */
using UnityEngine;

public class PlaytestEndLevel : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "Player" )
		{
			LevelManager.Instance.GetUIController().GetComponent<UIEditorMode>().StopPlaytesting(true);
		}
	}
}
