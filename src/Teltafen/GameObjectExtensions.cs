using UnityEngine;

namespace Teltafen
{
	public static class GameObjectExtensions
	{
		public static void ParentTo(this GameObject go, GameObject parent)
		{
			go.transform.parent = parent.transform;
		}

		/// <summary>
		/// Sets the layer of the object and of everything under it.
		/// </summary>
		public static void SetLayerRecursively(this GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform child in go.transform)
			{
				child.gameObject.SetLayerRecursively(layer);
			}
		}
	}
}
