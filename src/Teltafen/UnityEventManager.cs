using System;
using UnityEngine;

namespace Teltafen
{
	/// <summary>
	/// Passes Unity's application messages on as events.
	/// </summary>
	public class UnityEventManager : MonoBehaviour
	{
		/// <summary>
		/// Raised with true when the application loses focus and false when it regains it.
		/// </summary>
		public event Action<bool> ApplicationFocusChanged;

		void OnApplicationFocus(bool focus)
		{
			if (ApplicationFocusChanged != null)
			{
				ApplicationFocusChanged(!focus);
			}
		}
	}
}
