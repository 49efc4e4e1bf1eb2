/*
 * Sets the background colour of the Camera on the same GameObject on a fixed timetable, once per
 * object. Awake starts a single coroutine that waits about 54.8 seconds in four blocks of eight
 * waits. It then flashes red, purple and white before leaving the background blue. The shades come
 * from the public colour fields, while the order and timing are fixed in code.
 */
using UnityEngine;
using System.Collections;





	public class CameraColorChange : MonoBehaviour {

	/// <summary>
	/// Every colour field defaults to Color.red; the coroutine reads the fields only when it
	/// switches, so values set before then take effect.
	/// </summary>
	public Color whiteColor = Color.red;
	public Color blackColor = Color.red;
	public Color blueColor = Color.red;
	public Color greenColor = Color.red;
	public Color redColor = Color.red;
	public Color purpleColor = Color.red;



	//Background color change coroutine
	void Awake () {
		// Starting from Awake makes the timing count from when the object wakes; the coroutine
		// runs once and does not loop.
		StartCoroutine (ColorChangeStart() ); 
	}
	//Color change sequence
	IEnumerator ColorChangeStart () {
		// The first block of eight waits adds up to 13.7 s.
		yield return new WaitForSeconds (1.75f);
		yield return new WaitForSeconds (1.75f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.65f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.75f);

		// The second block adds 13.6 s, for 27.3 s in total.
		yield return new WaitForSeconds (1.8f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.65f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.75f);
		yield return new WaitForSeconds (1.65f);
		yield return new WaitForSeconds (1.65f);

		// The third block adds 13.7 s, for 41.0 s.
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.75f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.8f);
		yield return new WaitForSeconds (1.65f);
		yield return new WaitForSeconds (1.7f);
		yield return new WaitForSeconds (1.7f);

	


		// Eight waits of 1.725 s add 13.8 s, so the first change comes about 54.8 s after Awake.
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);
		yield return new WaitForSeconds (1.725f);

		// Red and purple each show for 0.2 s and white for 2.15 s, so blue appears about 57.35 s
		// in and stays.
		GetComponent<Camera>().backgroundColor = redColor;
		yield return new WaitForSeconds (0.2f);
		GetComponent<Camera>().backgroundColor = purpleColor;
		yield return new WaitForSeconds (0.2f);
		GetComponent<Camera>().backgroundColor = whiteColor;
		yield return new WaitForSeconds (2.15f);
		GetComponent<Camera>().backgroundColor = blueColor;




		
		}//End of ColorChangeStart

	}//End of CameraColorChange
