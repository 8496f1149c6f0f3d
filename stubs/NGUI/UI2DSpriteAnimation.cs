// Stand-in for NGUI (Tasharen's UI toolkit): UI2DSpriteAnimation, which plays a list of sprites on the
// UI2DSprite of its object at a frame rate (real time, as NGUI's default ignoreTimeScale).
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public int framerate = 20;
	public bool loop = true;
	public int frameIndex;
	float mNext;

	float Interval { get { return 1f / (framerate > 0 ? framerate : 1); } }

	public void Play()
	{
		if (frames == null || frames.Length == 0) return;
		if (!enabled && !loop && frameIndex + 1 >= frames.Length) frameIndex = 0;
		enabled = true;
		mNext = Interval;
		UpdateSprite();
	}

	public void ResetToBeginning()
	{
		frameIndex = 0;
		mNext = Interval;
		UpdateSprite();
	}

	void Update()
	{
		if (frames == null || frames.Length == 0) { enabled = false; return; }
		mNext -= Time.unscaledDeltaTime;
		while (mNext <= 0f)
		{
			if (!loop && frameIndex + 1 >= frames.Length) { enabled = false; return; }
			frameIndex = (frameIndex + 1) % frames.Length;
			UpdateSprite();
			mNext += Interval;
		}
	}

	void UpdateSprite()
	{
		UI2DSprite s = GetComponent<UI2DSprite>();
		if (s != null && frames != null && frames.Length > 0) s.sprite2D = frames[frameIndex % frames.Length];
	}
}
