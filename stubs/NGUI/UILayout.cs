// Stand-in for NGUI (Tasharen's UI toolkit): UITable (lays its children out), UIScrollView and UIDragScrollView.
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>Stacks the active children top-down, each one below the previous by its widget's height.</summary>
	public void Reposition()
	{
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
			UIWidget w = t.GetComponent<UIWidget>();
			y -= w != null ? w.height : 0;
		}
	}
}

/// <summary>A scrollable panel; nothing reads or calls its members here.</summary>
public class UIScrollView : MonoBehaviour
{
}

/// <summary>Lets a drag on its object scroll the given view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
