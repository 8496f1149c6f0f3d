// Stand-in for NGUI (Tasharen's UI toolkit): UITweener and the tweens TweenPosition, TweenRotation,
// TweenScale, TweenAlpha. A tween moves its value linearly from `from` to `to` over `duration` seconds
// in Update (real time unless ignoreTimeScale is cleared, as in NGUI), and disables itself at the end.
// An enabled tween that was never played runs forward, as in NGUI.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor;          // 0 = from, 1 = to
	int mDirection = 1;     // +1 forward, -1 reverse
	bool mStarted;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		if (!enabled) { enabled = true; mStarted = false; }
		DoUpdate();
	}

	/// <summary>Back to the start of the current direction (from when forward), shown at once.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		Sample(mFactor);
	}

	protected virtual void Update() { DoUpdate(); }

	void DoUpdate()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { delta = 0f; mStarted = true; }
		mFactor += duration <= 0f ? mDirection : mDirection * delta / duration;
		if (duration <= 0f || mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
			Sample(mFactor);
			if (duration <= 0f || (mFactor >= 1f && mDirection > 0) || (mFactor <= 0f && mDirection < 0))
				enabled = false;
		}
		else Sample(mFactor);
	}

	/// <summary>Applies the value at factor f (0..1).</summary>
	protected abstract void Sample(float f);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void Sample(float f) { value = Lerp(from, to, f); }
}

/// <summary>A rotation given as Euler angles in degrees; there is no rotation here, so only its clock runs.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { }
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void Sample(float f) { value = Lerp(from, to, f); }
}

/// <summary>Tweens the alpha of the UIRect (widget) on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}
	protected override void Sample(float f) { value = from + (to - from) * f; }
}
