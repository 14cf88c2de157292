// Stand-in for the game's LeanTween-based tween components: a tweener runs a factor from 0 to 1
// (or back) over game time in Update, calls its finished callbacks at the end, and subclasses
// apply the factor (alpha of a widget or panel, local position).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTweener : MonoBehaviour
{
	public int group;
	public float duration = 0.25f;

	private float _factor;
	private bool _playing;
	private bool _forward = true;
	private readonly List<Action> _onFinished = new List<Action>();

	public bool IsPlaying { get { return _playing; } }

	/// <summary>
	/// Direction of the last Play.
	/// </summary>
	public bool Forward { get { return _forward; } }

	/// <summary>
	/// 0 at the start position, 1 at the forward end.
	/// </summary>
	public float Factor { get { return _factor; } }

	public void Play()
	{
		Play(true);
	}

	/// <summary>
	/// Runs from the current position to the forward end, or back to the start.
	/// </summary>
	public void Play(bool forward)
	{
		_forward = forward;
		_playing = true;
	}

	public void Stop()
	{
		_playing = false;
	}

	public void Reset()
	{
		_playing = false;
		_factor = 0f;
		Apply(_factor);
	}

	public void AddOnFinished(Action callback)
	{
		_onFinished.Add(callback);
	}

	public void RemoveOnFinished(Action callback)
	{
		_onFinished.Remove(callback);
	}

	/// <summary>
	/// Shows the tween at the given factor.
	/// </summary>
	protected virtual void Apply(float factor)
	{
	}

	void Update()
	{
		if (!_playing)
			return;

		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		_factor = Mathf.Clamp01(_forward ? _factor + step : _factor - step);
		Apply(_factor);

		if (_factor == (_forward ? 1f : 0f))
		{
			_playing = false;
			foreach (Action callback in _onFinished.ToArray())
				callback();
		}
	}
}

/// <summary>
/// Sets the alpha of the UIWidget, or else the UIPanel, on its object.
/// </summary>
public class LeanTweenAlpha : LeanTweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		float alpha = from + (to - from) * factor;

		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = alpha;
			return;
		}

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = alpha;
	}
}

/// <summary>
/// Sets the local position of its object.
/// </summary>
public class LeanTweenMove : LeanTweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
