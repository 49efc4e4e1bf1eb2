/*
 * An empty MonoBehaviour whose Start does nothing and holds no state.
 */
using UnityEngine;

public class UILevelSelection : MonoBehaviour {
	void Start () {
		
	}
}
