using System;
using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;

/// <summary>
/// Shorthands for building scene objects in code, as the scene files would hold them.
/// </summary>
static class Kit
{
	public static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		if (!active) go.SetActive(false);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		return Obj(name, parent != null ? parent.transform : null, active);
	}

	public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel l = Add<UILabel>(name, parent, active);
		l.text = text;
		return l;
	}

	/// <summary>
	/// A label whose text is the localized text given (Pet.CodeExamples writes it).
	/// </summary>
	public static Pet.CodeExamples Localized(string name, GameObject parent, string en, string ru)
	{
		Pet.CodeExamples c = Label(name, parent).gameObject.AddComponent<Pet.CodeExamples>();
		c.textAsset = Text(en, ru);
		return c;
	}

	/// <summary>
	/// A label that shows a fixed localized text (LocalizedTextBehaviour).
	/// </summary>
	public static UILabel Caption(string name, GameObject parent, string en, string ru)
	{
		UILabel l = Label(name, parent);
		l.gameObject.AddComponent<LocalizedTextBehaviour>().LocalizedAsset = Text(en, ru);
		return l;
	}

	public static UI2DSprite Sprite(string name, GameObject parent, bool active = true)
	{
		UI2DSprite s = Add<UI2DSprite>(name, parent, active);
		s.sprite2D = Art(name);
		return s;
	}

	/// <summary>
	/// A button; a click calls the given methods in order.
	/// </summary>
	public static UIButton Button(string name, GameObject parent, params EventDelegate.Callback[] calls)
	{
		UIButton b = Add<UIButton>(name, parent);
		foreach (EventDelegate.Callback c in calls) b.onClick.Add(new EventDelegate(c));
		return b;
	}

	/// <summary>
	/// A shade over a button: while it is shown, it takes the button's touches.
	/// </summary>
	public static UI2DSprite Fader(string name, GameObject parent, GameObject button)
	{
		UI2DSprite s = Sprite(name, parent);
		s.depth = 10;
		s.gameObject.AddComponent<UIButton>();
		Player.Covers[button] = s.gameObject;
		return s;
	}

	public static LocalizedText Text(string en, string ru)
	{
		return new LocalizedText(en, ru);
	}

	/// <summary>
	/// A blank placeholder sprite standing for the art of that name.
	/// </summary>
	public static Sprite Art(string name)
	{
		return new Sprite(name);
	}

	/// <summary>
	/// A private [SerializeField] value, as the scene file sets it.
	/// </summary>
	public static void SetPrivate(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
	}

	public static T[] Many<T>(int n, Func<int, T> make)
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = make(i);
		return a;
	}
}
