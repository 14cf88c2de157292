using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Makes a tile of the class its type calls for, on a given (cached) tile object.
	/// </summary>
	public class SpectrumManualTileFactory
	{
		private readonly DiContainer _container;

		public SpectrumManualTileFactory(DiContainer container)
		{
			_container = container;
		}

		public SpectrumTileBase Create(SpectrumTileHook hook, SpectrumTileData data)
		{
			return (SpectrumTileBase)_container.Instantiate(SpectrumTileTypeResolver.ResolveEnum(data.TileType), hook, data);
		}
	}
}
