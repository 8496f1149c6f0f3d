/*
 * Audio singleton. Awake loads every clip under Resources/Sounds into a dictionary keyed by name,
 * and every play call accepts only clips whose name is in it. Each one-shot effect gets a
 * temporary child object that is destroyed after the clip's length. The unnamed loop uses the
 * shared loopSoundSource, while named loops get their own child objects, tracked by postfix. A
 * loop requested with a delay counts down in Update and starts when the time runs out, unless
 * stopping the shared loop cancels it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer Instance;
	public AudioSource oneShotSoundsSource;
	public AudioSource loopSoundSource;
	public AudioSource[] sources;
	public Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
	private SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();
	private bool isSoundMuted;
	private float delayedLoopPlay;
	private float delayedPlay;
	private AudioClip delayedLoopClip;
	private AudioClip delayedClip;
	private bool canStop;

	// Use this for initialization
	void Awake () {
		Instance = this;
		GetAllSounds();
	}

	// Update is called once per frame
	void Update () {
		if (delayedLoopPlay > 0 && canStop) {
			delayedLoopPlay -= Time.deltaTime;
			if (delayedLoopPlay <= 0) {
				delayedLoopPlay = 0;
				// The delayed loop always goes to the shared source, because the postfix of the
				// original request is not kept.
				PlayLoopSound(delayedLoopClip);
			}
		}
	}

	void GetAllSounds() {
		Object[] soundClips = Resources.LoadAll("Sounds");
		if (soundClips.Length > 0) {
			foreach(AudioClip c in soundClips) {
				// The folder must hold only audio clips with unique names, since both the cast in
				// foreach and Add throw otherwise.
				sounds.Add(c.name, c);
			}
		} else {
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}

	public void PlaySound(AudioClip clip) {
		if (clip) {
			if (sounds.ContainsKey(clip.name)) {
				// When effects are turned off in settings, the sound is dropped, not queued.
				if (SettingsManager.Instance.isEffect) {
					CreateOneShotObject(clip, clip.name);
				}
			} else {
				Debug.LogWarning("Can't find audioclip with name : " + clip.name);
			}
		} else {
			Debug.LogWarning("Audioclip not attached to script");
		}
	}

	void CreateOneShotObject(AudioClip clip, string postfix) {
		GameObject shotObject = new GameObject();
		shotObject.transform.parent = transform;
		AudioSource source = shotObject.AddComponent<AudioSource>();
		shotObject.name = "OneShotObject_" + postfix;

		// DropCoin, Bonus, Upgrade and Tap play at half volume, Enemy at a quarter and all others
		// at full.
		if (clip.name == "DropCoin" || clip.name == "Bonus") {
			source.volume = 0.5f;
		}

		if (clip.name == "Upgrade" || clip.name == "Tap") {
			source.volume = 0.5f;
		}

		if (clip.name == "Enemy") {
			source.volume = 0.25f;
		}
		source.PlayOneShot(clip);

		// The child object is removed after the clip's length in seconds, which ends its one shot.
		Destroy(shotObject, clip.length);
	}

	public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "") {
		if (clip) {
			if (sounds.ContainsKey(clip.name)) {
				// Only one delayed loop can be pending; a new delayed request replaces the stored
				// clip and time.
				if (delay == 0) {
					if (postfix == string.Empty) {
						// If the shared loop is already playing, the request is ignored rather
						// than switching clips.
						if (!loopSoundSource.isPlaying) {
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							loopSoundSource.Play();
						}
					} else {
						CreateLoopObject(clip, postfix);
					}
				} else {
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			} else {
				Debug.LogWarning("Can't find audioclip with name : " + clip.name);
			}
		} else {
			Debug.LogWarning("Audioclip not attached to script");
		}
	}

	void CreateLoopObject(AudioClip clip, string postfix) {
		GameObject loopObject = new GameObject();
		loopObject.transform.parent = transform;
		AudioSource source = loopObject.AddComponent<AudioSource>();
		loopObject.name = "LoopSoundObject_" + postfix;
		source.clip = sounds[clip.name];
		source.loop = true;
		source.Play();
		// Each postfix can hold one loop at a time; Add throws for a postfix that is still in the
		// list.
		loopObjectsList.Add(postfix, loopObject);
	}

	public void StopLoopSound(string postfix = "") {
		if (postfix == string.Empty) {
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			loopSoundSource.clip = null;
			// Stopping the shared loop also cancels any pending delayed loop.
			StopDelayedSound();
		} else if (loopObjectsList.ContainsKey(postfix)) {
			Destroy(loopObjectsList[postfix].gameObject);
			loopObjectsList.Remove(postfix);
		}
	}

	void StopDelayedSound() {
		if (canStop) {
			canStop = false;
			delayedLoopPlay = 0;
			delayedLoopClip = null;
		}
	}

	public void MuteSounds(bool mute) {
		// Only the sources listed in sources are muted. One-shot and named-loop objects created at
		// runtime are not affected.
		foreach(AudioSource source in sources) {
			source.mute = mute;
		}
	}

	public void SetLoopPitch(float value) {
		loopSoundSource.pitch = value;
	}

	public void SetLoopVolume(float value) {
		loopSoundSource.volume = value;
		// The volume applies to the shared loop and every named loop; one-shot volumes are fixed
		// when each object is created.
		if (loopObjectsList.Count > 0) {
			foreach(GameObject go in loopObjectsList.Values) { 
				go.GetComponent<AudioSource>().volume = value;
			}
		}
	}
}
