using UnityEngine;
using UnityEngine.UI;

public class TriesEnd : MonoBehaviour {

	Text txt;

	// Use this for initialization
	void Awake () 
	{
		txt = gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rebuilt every frame, so it follows changes to TriesCounter.countLoads.
		txt.text = "It only took: \n" + TriesCounter.countLoads + " attempt(s)!";
	}
}
