using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Makes a tile of the class its type calls for, on a new tile object from the container.
	/// </summary>
	public class SpectrumTileFactory
	{
		private readonly DiContainer _container;

		public SpectrumTileFactory(DiContainer container)
		{
			_container = container;
		}

		public SpectrumTileBase Create(SpectrumTileData data)
		{
			return (SpectrumTileBase)_container.Instantiate(SpectrumTileTypeResolver.ResolveEnum(data.TileType), data);
		}
	}
}
