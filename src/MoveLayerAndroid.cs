/*
 * Scrolls the ground by moving the UV rectangle of a texture instead of the object. The same boost
 * decay is used as in the position-based layer.
 */
using UnityEngine;

public class MoveLayerAndroid : MonoBehaviour {
	public float gameSpeed = 3f;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 currentPosition = Vector3.zero;

	public UITexture groundTexture;
	public float basicSpeed;

	GameController gameController;
	private Rect currentUV;

	void Start(){
		gameController = GameController.Instance;
		basicSpeed = gameSpeed;
	}

	public void AnimateGround(float speedReduction = 1f) {
		currentUV = groundTexture.uvRect;
		// At gameSpeed 3 the UV moves 0.9 per second. Reaching 1 or -1 snaps it back to 0, and
		// because the texture tiles this looks the same.
		currentUV.x += Time.deltaTime * gameSpeed * 0.3f * speedReduction;
		if (currentUV.x <= -1f || currentUV.x >= 1f)
			currentUV.x = 0f;
		groundTexture.uvRect = currentUV;
	}

	void Update () {
		if (!gameController.isTutorial) {
			AnimateGround ();
		}
		if (gameSpeed > basicSpeed) {
			gameSpeed -= (basicSpeed * 0.2f) * Time.deltaTime;
		}
	}
}
