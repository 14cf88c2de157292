using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum level generator.
	/// </summary>
	public class SpectrumLevelGenerator : ISpectrumLevelGenerator
	{
        private SpectrumTileFactory _factory;
        private List<GameObject> _tileObjects = new List<GameObject>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumLevelGenerator"/> class.
		/// </summary>
        public SpectrumLevelGenerator(SpectrumTileFactory factory)
		{
            _factory = factory;
		}

		public SpectrumTileBase[,] Generate(SpectrumUIControls controls, SpectrumMap map)
		{
			// The tile objects built for the last level are destroyed before this one is built.
			foreach (GameObject tileObject in _tileObjects)
			{
				NGUITools.Destroy(tileObject);
			}
			_tileObjects.Clear();

			int height = map.Height;
			int width = map.Width;
            // Indexed [row, column], and the map data must be at least height by width.
            SpectrumTileBase[,] tiles = new SpectrumTileBase[height, width];
			string[,] data = map.Data;

			for (int x = 0; x < height; x++) 
			{
				for (int y = 0; y < width; y++) 
				{
					string cType = data [x, y];
					
                    SpectrumTileBase tile = _factory.Create(new SpectrumTileData(x, y, cType));
					// Every level builds new tiles from the factory and attaches them to the
					// board.
					controls.AttachTile(tile.Hook.gameObject);
					_tileObjects.Add(tile.Hook.gameObject);

					tiles [x, y] = tile;
				}
			}

			return tiles;
		}
	}
}
