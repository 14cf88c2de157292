using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIHelper : IUIHelper
	{
		NguiRootContext _root;

		public SpectrumUIHelper( NguiRootContext root )
		{
			_root = root;
		}

		public NguiRootContext Root()
		{
			return _root;
		}

		// fix for: http://forum.unity3d.com/threads/ngui-and-zenjectuiviewmanager-not-working-in-1-2.269812/
		public void AttachPanel( GameObject panel )
		{
			// by ref: http://forum.unity3d.com/threads/how-is-the-child-parent-relationship-defined-between-unity-scenegraphs-and-ngui-widgets.280375/
			AttachChild( _root.gameObject, panel );
		}

		/// <summary>
		/// Zeroed local transform puts the child at the parent's origin at unit scale. The layer is
		/// copied down the hierarchy because cameras cull by layer.
		/// </summary>
		public void AttachChild( GameObject parent, GameObject target )
		{
			// attach to NGUI panel
			Transform panel = target.transform;
			panel.parent = parent.transform;
			panel.localPosition = Vector3.zero;
			panel.localRotation = Quaternion.identity;
			panel.localScale = Vector3.one;

			// set layer so inspector widget will be properly drawn
			target.SetLayerRecursively( parent.layer );
		}
	}
}
