/*
 * Shows a comic once per install, as two pages of three frames. If the saved Comic flag is 1, it
 * ends the comic at once. Otherwise it shows frames 0–2 and accepts clicks only after a
 * three-second pause that restarts with each page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicPlay : MonoBehaviour {

	public GameObject[] frames;
	private bool canClick = false;
	private int clicks = 0;

	IEnumerator CanClick() {
		yield return new WaitForSeconds(3);
		canClick = true;
	}

	void Start () {
		if (PlayerPrefs.GetInt("Comic", 0) == 1) {
			UIController.Instance.EndComic();
		} else {
			GameController.Instance.isComic = true;
			clicks = 0;
			canClick = false;
			frames[0].SetActive(true);
			frames[1].SetActive(true);
			frames[2].SetActive(true);
			StartCoroutine(CanClick());
		}
	}

	void OnClick() {
		if (canClick) {
			// Clicks start at 0, so the first two accepted clicks both show frames 3–5 and raise
			// clicks to 2. Only the third accepted click saves the flag and ends the comic.
			if (clicks > 1) {
				PlayerPrefs.SetInt("Comic", 1);
				UIController.Instance.EndComic();
			} else {
				frames[0].SetActive(false);
				frames[1].SetActive(false);
				frames[2].SetActive(false);
				frames[3].SetActive(true);
				frames[4].SetActive(true);
				frames[5].SetActive(true);
				canClick = false;
				StartCoroutine(CanClick());
				clicks++;
			}
		}
	}
}
