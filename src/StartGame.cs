/*
 * Boot loader. After a 0.1 s delay it loads scene 1 in the background and holds activation until
 * more than 3.5 s have passed. It updates a fill bar and a percentage label every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {

	private bool loadScene = false;
	public UILabel txt;
	public UI2DSprite sprite;
	private AsyncOperation async;

	 // Use this for initialization
	void Start () {
		StartCoroutine(DelayStart());
	}

	IEnumerator DelayStart() {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene() {
		float timer = 0;
		float fakeTimer = 0;
		float minLoadTime = 3.5f;
        AsyncOperation async = SceneManager.LoadSceneAsync(1); 
        async.allowSceneActivation = false; 
        while (!async.isDone) {
			// Unity stops progress at 0.9 while activation is held, so dividing by 0.9 maps that
			// point to 100%.
			float progress = Mathf.Clamp01(async.progress / 0.9f);
			// Devices with more than four cores show real progress. Others show a timer that
			// reaches 100% after 15 s, so the bar reads about 23% when the scene is allowed to
			// switch at 3.5 s.
			if (SystemInfo.processorCount > 4) {
				sprite.fillAmount = progress; 
				txt.text = (progress * 100f).ToString("0") + "%";
			} else {
				sprite.fillAmount = fakeTimer / 15f; 
				txt.text = (fakeTimer / 15f * 100f).ToString("0") + "%";
			}
            timer += Time.deltaTime;
			fakeTimer += Time.deltaTime;
			if (fakeTimer >= 15f) {
				fakeTimer = 15f;
			}
            if (timer > minLoadTime) {
				async.allowSceneActivation = true;
			}
			yield return null;
		}
		yield return null;
    }
}
