/*
 * Scrolls a background layer left by changing its local position, wrapping it by its own sprite
 * width so it loops. Any speed boost above the starting speed fades back over time.
 */
using UnityEngine;

public class MoveLayer : MonoBehaviour {
    public float gameSpeed = 3f;
    private Vector3 startPosition = Vector3.zero;
    private Vector3 currentPosition = Vector3.zero;

    public UITexture groundTexture;
    public float basicSpeed;

	GameController gameController;
	private Rect currentUV;
	private int bgWidth;

    void Start() {
		gameController = GameController.Instance;
        basicSpeed = gameSpeed;
        currentPosition = startPosition = transform.localPosition;
        bgWidth = GetComponent<UISprite>().width;
    }

	public void AnimateGround(float speedReduction = 1f) {
        // At gameSpeed 3 and a 0.016 s frame the layer moves 48 units. Adding one width after it
        // passes -bgWidth keeps the layer within one width of its tiling.
        currentPosition.x -= Time.deltaTime * gameSpeed * 1000 * speedReduction;
        if (currentPosition.x < -bgWidth) {
            currentPosition.x += bgWidth;
        }
        transform.localPosition = currentPosition;
    }

    void Update() {
		if (!gameController.isTutorial) {
			AnimateGround ();
		}
        if (gameSpeed > basicSpeed) {
            // Each second the speed drops by 20% of the base speed, so a boost to double the base
            // speed is gone in about 5 seconds.
            gameSpeed -= (basicSpeed * 0.2f) * Time.deltaTime;
        }
    }
}
