using UnityEngine;
//this script attaches to the pause menu

public class RemovePauseScript : MonoBehaviour
{

	public GameObject pauseGO;

    /// <summary>
    /// Hides the pause menu at start. pauseGO is overwritten with this object, so any Inspector
    /// value is replaced.
    /// </summary>
    private void Start()
	{
		pauseGO = gameObject;
		pauseGO.SetActive(false);
	}
}
