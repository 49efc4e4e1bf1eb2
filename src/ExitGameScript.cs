/*
 * Confirm dialog that sets the static inExit flag while it exists; Yes clears the flag, destroys
 * the dialog and quits the application, and No clears the flag and destroys the dialog.
 */
using UnityEngine;

public class ExitGameScript : MonoBehaviour
{

    public GameObject A;
    public GameObject B;
    public static bool inExit = false;

	void Awake()
	{
		inExit = true;
	}

    public void YesButton()
    {
		inExit = false;
        Destroy(this.gameObject);
        Application.Quit();
    }

    public void NoButton()
    {
		inExit = false;
        Destroy(this.gameObject);
    }
}
