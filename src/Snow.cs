/*
 * Scrolls the ground texture's UV rectangle each frame. It moves y by 0.1 and x by 0.01 times
 * gameSpeed per second, and resets each coordinate to 0 when it reaches ±1.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	public UITexture groundTexture;
	public float gameSpeed = 3;

	Rect currentUV;

	void AnimateGround ()
	{
        currentUV = groundTexture.uvRect;
		currentUV.y += Time.deltaTime * gameSpeed * 0.1f; 
		currentUV.x += Time.deltaTime * gameSpeed * 0.01f; 
		if (currentUV.y <= -1 || currentUV.y >= 1)
		{
			currentUV.y = 0;
		}
		if (currentUV.x <= -1 || currentUV.x >= 1)
		{
			currentUV.x = 0;
		}
        groundTexture.uvRect = currentUV;

	}

	void Update ()
	{
		AnimateGround();
	}
}
