/*
 * From Awake, a coroutine swaps the Image's sprite four times. It shows sprite02 after 15.26
 * seconds, then sprite03, sprite04 and sprite05 at 15.36-second steps, finishing about 61.34
 * seconds in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SlowChangeBackground : MonoBehaviour {
	public Sprite sprite02;
	public Sprite sprite03;
	public Sprite sprite04;
	public Sprite sprite05;
	public Image images;
    void Awake()
    {
		StartCoroutine(loadImages());
    }
	IEnumerator loadImages(){
		yield return new WaitForSeconds(15.26f);
		images.sprite = sprite02;
		yield return new WaitForSeconds(15.36f);
		images.sprite = sprite03;
		yield return new WaitForSeconds(15.36f);
		images.sprite = sprite04;
		yield return new WaitForSeconds(15.36f);
		images.sprite = sprite05;
	}
}
