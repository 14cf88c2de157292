// Stand-in for NGUI (Tasharen's UI kit for Unity): the event listener that turns Unity's OnPress
// and OnClick messages into delegates, and the NGUITools helpers (a sound prints one line).
using System;
using System.Globalization;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	/// <summary>
	/// The listener on the object, added when it has none.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
			listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null)
			onPress(gameObject, isPressed);
	}

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

public static class NGUITools
{
	/// <summary>
	/// Prints `NGUI: PlaySound &lt;clip&gt; volume &lt;v&gt;`.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume)
	{
		string name = clip != null ? clip.name : "none";
		Console.WriteLine("NGUI: PlaySound " + name + " volume " + volume.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A game object is taken out of its parent first, so layouts no longer count it.
	/// </summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
			return;

		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;

		UnityEngine.Object.Destroy(obj);
	}
}
