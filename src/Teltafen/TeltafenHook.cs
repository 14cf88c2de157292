using System;
using System.Collections;
using UnityEngine;

namespace Teltafen
{
	/// <summary>
	/// Base for scene hooks that need timers.
	/// </summary>
	public class TeltafenHook : MonoBehaviour
	{
		/// <summary>
		/// Calls back once the given seconds of game time have passed.
		/// </summary>
		public void StartTimer(float seconds, Action callback)
		{
			StartCoroutine(Timer(seconds, callback));
		}

		private IEnumerator Timer(float seconds, Action callback)
		{
			float end = Time.time + seconds;
			while (Time.time < end)
			{
				yield return null;
			}

			callback();
		}
	}
}
