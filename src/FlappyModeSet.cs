/*
 * Component whose Start and Update methods are both empty, so it does nothing.
 */
using UnityEngine;

public class FlappyModeSet : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
