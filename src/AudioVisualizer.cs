/*
 * Declares only public, inspector-serialized fields and no behavior: five cube objects, the spec
 * array, five specMag values, and juice, which defaults to 20.
 */
using UnityEngine;

public class AudioVisualizer : MonoBehaviour {
	//Foores for making sound visualizer work.
	public GameObject cube01;
	public GameObject cube02;
	public GameObject cube03;
	public GameObject cube04;
	public GameObject cube05;
	public float[] spec;
	public float specMag01;
	public float specMag02;
	public float specMag03;
	public float specMag04;
	public float specMag05;
	public float juice = 20f;
}
