using UnityEngine;
//this script attaches to the secret demon key

using UnityEngine.SceneManagement;

public class SecretDemonKeyScript : MonoBehaviour
{

	public GameObject spriteGO;

    /// <summary>
    /// Practice runs never unlock the key. In the Level Editor the key is hidden and its collider
    /// disabled instead of destroyed, so the object stays in the edited scene.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "Player" && !DashPlayer.inPractice)
		{
			DashPlayer.secretDemonKeyBool = true;

			//Checks whether the level editor is loaded.
			if (!SceneManager.GetSceneByName("Level Editor").isLoaded)
			{
				Destroy(spriteGO);
			}
			else
			{
				GetComponent<BoxCollider2D>().enabled = false;
				transform.parent.GetComponent<FadeInOutSprite>().SetAlpha(0f);
			}
		}
	}
}
