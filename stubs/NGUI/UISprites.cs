// Stand-in for NGUI (Tasharen's UI toolkit): the picture widgets UIBasicSprite (fillAmount), UISprite (atlas),
// UI2DSprite (sprite2D), UITexture (mainTexture, uvRect), and UIAtlas. They draw nothing; they keep what is set.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;
	/// <summary>Filled part, clamped to 0..1 as NGUI does.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] protected Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

/// <summary>A sprite atlas; only passed around by reference here.</summary>
public class UIAtlas : MonoBehaviour
{
}
