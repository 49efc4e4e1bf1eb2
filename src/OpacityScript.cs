/*
 * Component whose only method, Awake, is empty, so adding it changes nothing.
 */
using UnityEngine;

	public class OpacityScript : MonoBehaviour
	{
		void Awake() {
		}
	}
