/*
 * Steps through tutorial windows. Start shows window 0. Each accepted click raises status, shows
 * the next window if there is one and hides the tutorial. After every enable, clicks are ignored
 * for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialClicker : MonoBehaviour {

	public GameObject[] windows;
	int status;

	private bool isFreeze = false;
	/// <summary>
	/// One WaitForSeconds is created in Awake and reused for every unfreeze.
	/// </summary>
	WaitForSeconds unfreezeDelay;

	void Awake() {
		unfreezeDelay = new WaitForSeconds(1f);
	}

	IEnumerator UnfreezeButton() {
		yield return unfreezeDelay;
		isFreeze = false;
	}

	void OpenWindow(int index) {
		for (int i = 0; i < windows.Length; i++) {
			windows[i].SetActive(false);
		}
		windows[index].SetActive(true);
	}

	void OnEnable() {
		isFreeze = true;
		StartCoroutine(UnfreezeButton());
		// On returning at the second step, tab 1 is reopened.
		if (status == 1) {
			UIController.Instance.ShowTab(1);
		}
	}

	void Start() {
		status = 0;
		OpenWindow(status);
	}

	public void ClickMe () {
		if (!isFreeze) {
			status++;
			// Past the last window, status keeps rising while the last shown window stays.
			if (status < windows.Length) {
				OpenWindow(status);
			}
			UIController.Instance.ShowTutorial(false);
		}
	}

	/// <summary>
	/// Advances the same way as ClickMe, but opens tab 1 first and ignores the one-second guard.
	/// </summary>
	void OnCLick1 () {
		UIController.Instance.ShowTab(1);
		status++;
		if (status < windows.Length) {
			OpenWindow(status);
		}
		UIController.Instance.ShowTutorial(false);
	}
}
