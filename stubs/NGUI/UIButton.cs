// Stand-in for NGUI (Tasharen's UI toolkit): UIButton (isEnabled, the onClick list the scene wires)
// and EventDelegate (one method a click calls).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>What a click calls, in order (UICamera.Click runs them).</summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected bool mIsEnabled = true;

	/// <summary>A disabled button (or a disabled UIButton behaviour) ignores clicks and presses.</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}
}

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// When the callback is a method of a MonoBehaviour, the behaviour and the method's name are kept
	/// in public fields, as NGUI serializes them, so that a copy made by Instantiate calls the method
	/// on the copied behaviour. Other callbacks (lambdas, static methods) are not serialized: as in
	/// Unity, a copy loses them.
	/// </summary>
	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		MonoBehaviour mb = call != null ? call.Target as MonoBehaviour : null;
		if (mb != null)
		{
			target = mb;
			methodName = call.Method.Name;
		}
	}

	/// <summary>Calls the method; a destroyed target is skipped. Returns whether something was called.</summary>
	public bool Execute()
	{
		if (!ReferenceEquals(target, null))
		{
			if (target == null) return false; // destroyed
			if (mCallback != null && ReferenceEquals(mCallback.Target, target)) { mCallback(); return true; }
			// A copy: find the method by name on the copied behaviour (base classes too).
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
					| BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (m == null) continue;
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				return true;
			}
			throw new System.MissingMethodException(target.GetType().Name + "." + methodName + "()");
		}
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Executes every delegate of the list, in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}
}
