/*
 * When an object tagged "Player" enters this trigger, it plays two animations and a particle
 * effect, shows the coin objects, and starts a timed reveal of unlocks and buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class PlayEndLevelAnim : MonoBehaviour {

	public Animation anim;
	public Animation anim2;
	public ParticleSystem particle;
	public GameObject coins;
	public GameObject coinsCanvas;
	public GameObject unlocksGameObject;
	public GameObject buttonsGameObject;
	public GameObject removePause;



	void OnTriggerEnter(Collider c)
    {
        // Each new entry by the player replays the effects and starts another reveal coroutine.
        if(c.tag == "Player")
        {
			anim.Play();
			anim2.Play();
			particle.Play();
			coins.SetActive(true);
			coinsCanvas.SetActive(true);
			StartCoroutine(unlocksLoad());
        }
    }


	IEnumerator unlocksLoad()
	{
		// The removePause object is hidden at once. Unlocks appear after 3 s and buttons after 6 s
		// in total, and the waits stall while Time.timeScale is 0.
		removePause.SetActive(false);
		yield return new WaitForSeconds(3.0f);
		unlocksGameObject.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		buttonsGameObject.SetActive(true);
	}
}
