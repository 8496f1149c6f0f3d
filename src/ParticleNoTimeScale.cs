/*
 * Advances the particle system by unscaled frame time whenever the time scale drops below 0.01, so
 * the effect still moves during a pause.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour {

	ParticleSystem particle;
	ParticleSystemRenderer psRenderer;

	void Awake() {
		particle = GetComponent<ParticleSystem>();
		psRenderer = GetComponent<ParticleSystemRenderer>();
		psRenderer.sortingOrder = 1;
	}

	void Update() {		
		if (Time.timeScale < 0.01f) {
            particle.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
