using UnityEngine;

/// <summary>
/// Has no behaviour yet; adding it to a scene object changes nothing at startup.
/// </summary>
public class SetupSteam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
