/*
 * Animates a loading label by cycling it through a bare word, the word with one dot, then the word
 * with two dots, half a second apart, for as long as the coroutine runs. Each step re-reads the
 * "English" PlayerPrefs integer to pick the wording, so a changed setting shows up at the next
 * step. Values outside 0–9 leave the text as it was.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingTextWait : MonoBehaviour
{
	/// <summary>
	/// Label whose text is overwritten; it must be assigned, because every step with a setting of
	/// 0–9 writes to it.
	/// </summary>
	public Text txt;

	private void Start()
	{
		// Started by its string name, so StopCoroutine("Loading") can end it; otherwise it runs
		// until this object is deactivated or destroyed.
		StartCoroutine("Loading");
	}

	IEnumerator Loading()
	{
		// Endless loop: each pass lasts 1.5 seconds (three 0.5 s waits) and shows zero, one, then
		// two dots.
		while (true)
		{
			if (PlayerPrefs.GetInt ("English") == 0) {
				txt.text = string.Format ("Loading");
			} else if (PlayerPrefs.GetInt ("English") == 1) {
				txt.text = string.Format ("Cargando");
			} else if (PlayerPrefs.GetInt ("English") == 2) {
				txt.text = string.Format ("Chargement");
			} else if (PlayerPrefs.GetInt ("English") == 3) {
				txt.text = string.Format ("Caricamento");
			} else if (PlayerPrefs.GetInt ("English") == 4) {
				txt.text = string.Format ("Carregando");
			} else if (PlayerPrefs.GetInt ("English") == 5) {
				txt.text = string.Format ("Ngarkim");
			} else if (PlayerPrefs.GetInt ("English") == 6) {
				txt.text = string.Format ("Cargando");
			} else if (PlayerPrefs.GetInt ("English") == 7) {
				txt.text = string.Format ("погрузка");
			} else if (PlayerPrefs.GetInt ("English") == 8) {
				txt.text = string.Format ("로딩");
			} else if (PlayerPrefs.GetInt ("English") == 9) {
				txt.text = string.Format ("加载");
			}

			// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the dots stop
			// advancing.
			yield return new WaitForSeconds(0.5f);
			if (PlayerPrefs.GetInt ("English") == 0) {
				txt.text = string.Format ("Loading .");
			} else if (PlayerPrefs.GetInt ("English") == 1) {
				txt.text = string.Format ("Cargando .");
			} else if (PlayerPrefs.GetInt ("English") == 2) {
				txt.text = string.Format ("Chargement .");
			} else if (PlayerPrefs.GetInt ("English") == 3) {
				txt.text = string.Format ("Caricamento .");
			} else if (PlayerPrefs.GetInt ("English") == 4) {
				txt.text = string.Format ("Carregando .");
			} else if (PlayerPrefs.GetInt ("English") == 5) {
				txt.text = string.Format ("Ngarkim .");
			} else if (PlayerPrefs.GetInt ("English") == 6) {
				txt.text = string.Format ("Cargando .");
			} else if (PlayerPrefs.GetInt ("English") == 7) {
				txt.text = string.Format ("погрузка .");
			} else if (PlayerPrefs.GetInt ("English") == 8) {
				txt.text = string.Format ("로딩 .");
			} else if (PlayerPrefs.GetInt ("English") == 9) {
				txt.text = string.Format ("加载 .");
			}

			yield return new WaitForSeconds(0.5f);
			if (PlayerPrefs.GetInt ("English") == 0) {
				txt.text = string.Format ("Loading ..");
			} else if (PlayerPrefs.GetInt ("English") == 1) {
				txt.text = string.Format ("Cargando ..");
			} else if (PlayerPrefs.GetInt ("English") == 2) {
				txt.text = string.Format ("Chargement ..");
			} else if (PlayerPrefs.GetInt ("English") == 3) {
				txt.text = string.Format ("Caricamento ..");
			} else if (PlayerPrefs.GetInt ("English") == 4) {
				txt.text = string.Format ("Carregando ..");
			} else if (PlayerPrefs.GetInt ("English") == 5) {
				txt.text = string.Format ("Ngarkim ..");
			} else if (PlayerPrefs.GetInt ("English") == 6) {
				txt.text = string.Format ("Cargando ..");
			} else if (PlayerPrefs.GetInt ("English") == 7) {
				txt.text = string.Format ("погрузка ..");
			} else if (PlayerPrefs.GetInt ("English") == 8) {
				txt.text = string.Format ("로딩 ..");
			} else if (PlayerPrefs.GetInt ("English") == 9) {
				txt.text = string.Format ("加载 ..");
			}
			// After this wait the loop goes straight back to the bare word, so the two-dot text is
			// shown for the same 0.5 s as the others.
			yield return new WaitForSeconds(0.5f);
		}
	}
}
