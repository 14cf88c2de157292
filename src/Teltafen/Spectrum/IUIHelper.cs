using UnityEngine;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The UI root, and attaching panels and children under NGUI.
	/// </summary>
	public interface IUIHelper
	{
		NguiRootContext Root();
		void AttachPanel(GameObject panel);
		void AttachChild(GameObject parent, GameObject target);
	}
}
