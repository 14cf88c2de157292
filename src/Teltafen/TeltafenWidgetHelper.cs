using UnityEngine;

namespace Teltafen
{
	/// <summary>
	/// Scales a widget by a factor of its original size.
	/// </summary>
	public class TeltafenWidgetHelper : MonoBehaviour
	{
		private bool _hasOriginal;
		private Vector3 _originalScale;

		/// <summary>
		/// The first call remembers the current scale as the original; factor 1 restores it.
		/// </summary>
		public void Resize(float factor)
		{
			if (!_hasOriginal)
			{
				_originalScale = transform.localScale;
				_hasOriginal = true;
			}

			transform.localScale = _originalScale * factor;
		}
	}
}
