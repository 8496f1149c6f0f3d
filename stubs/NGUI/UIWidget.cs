// Stand-in for NGUI (Tasharen's UI toolkit): UIRect, its left anchor, and UIWidget (size, color, alpha, depth).
// State lives in serialized fields so that Instantiate copies it.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>The left edge's offset; the owner's transform.localPosition.x follows it when the owner updates.</summary>
	public class AnchorPoint
	{
		internal readonly UIRect owner;
		public AnchorPoint(UIRect owner) { this.owner = owner; }
		public int absolute
		{
			get { return owner.mLeftAbsolute; }
			set
			{
				owner.mLeftAbsolute = value;
				owner.mAnchorChanged = true;
			}
		}
	}

	[SerializeField] protected int mLeftAbsolute;
	bool mAnchorChanged;

	/// <summary>As NGUI does, a changed anchor moves the widget when the widget updates.</summary>
	void Update()
	{
		if (!mAnchorChanged) return;
		mAnchorChanged = false;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(mLeftAbsolute, p.y, p.z);
	}
	AnchorPoint mLeftAnchor;
	public AnchorPoint leftAnchor
	{
		get
		{
			// Not serialized: a copy made by Instantiate builds its own, bound to itself.
			if (mLeftAnchor == null || !ReferenceEquals(mLeftAnchor.owner, this)) mLeftAnchor = new AnchorPoint(this);
			return mLeftAnchor;
		}
	}

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}
