// Stand-in for NGUI (Tasharen's UI toolkit): UICamera's part in delivering a touch to the touched object.
// Here it is a static helper that the player (and the tests) call in place of a real touch.
using System.Collections.Generic;
using UnityEngine;

public static class UICamera
{
	/// <summary>A touch reaches go if it is active in the hierarchy and has no disabled UIButton.</summary>
	public static bool IsTouchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton b = go.GetComponent<UIButton>();
		return b == null || b.isEnabled;
	}

	/// <summary>
	/// A click on go: OnClick() to every behaviour on go, then every EventDelegate of its UIButton's
	/// onClick list. Returns false, doing nothing, if the touch can't reach go.
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (!IsTouchable(go)) return false;
		UIButton b = go.GetComponent<UIButton>();
		Engine.Send(go, "OnClick");
		// The list is copied first: a called method may change it.
		if (b != null && b.isEnabled) EventDelegate.Execute(new List<EventDelegate>(b.onClick));
		return true;
	}

	/// <summary>
	/// OnPress(pressed) to every behaviour on go. A press needs a touchable object; a release (false)
	/// reaches any active object, as NGUI sends the release to the object that was pressed.
	/// </summary>
	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed ? !IsTouchable(go) : (go == null || !go.activeInHierarchy)) return false;
		Engine.Send(go, "OnPress", pressed);
		return true;
	}
}
