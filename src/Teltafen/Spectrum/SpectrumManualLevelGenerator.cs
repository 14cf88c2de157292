/*
 * Builds level tile grids from a fixed pool of pre-made tile hooks instead of creating objects per
 * level. The constructor fills the pool; each Generate first returns the previous level's hooks to
 * it, then pops one hook per map cell and wraps it with that cell's tile data.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;
using Teltafen;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum manual level generator.
	/// </summary>
	public class SpectrumManualLevelGenerator : ISpectrumLevelGenerator
	{
		/// <summary>
		/// Pool size caps a map at 100 cells, e.g. 10 by 10; popping from an empty pool throws
		/// InvalidOperationException.
		/// </summary>
		const int CacheSize = 100;
		IFactory<SpectrumCacheTile> _cacheFactory;
		SpectrumManualTileFactory _tileFactory;
		GameObject _cacheAnchor;
		Stack<SpectrumTileHook> _cachedTiles = new Stack<SpectrumTileHook>();
		/// <summary>
		/// Hooks handed out for the current level, returned to the pool by CleanTiles.
		/// </summary>
		Stack<SpectrumTileHook> _usedTiles = new Stack<SpectrumTileHook>();
		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumManualLevelGenerator"/> class.
		/// </summary>
		/// <param name="cacheFactory">Cache factory.</param>
		/// <param name="tileFactory">Tile factory.</param>
		/// <param name="cacheAnchor">Cache anchor.</param>
		public SpectrumManualLevelGenerator(IFactory<SpectrumCacheTile> cacheFactory, SpectrumManualTileFactory tileFactory, SpectrumTileCacheAnchor cacheAnchor)
		{
			_cacheFactory = cacheFactory;
			_tileFactory = tileFactory;
			_cacheAnchor = cacheAnchor.gameObject;
			_cacheAnchor.name = "Tile Cache";
			CreateCache();
		}

		/// <summary>
		/// Creates the cache.
		/// </summary>
		void CreateCache()
		{	
			for (int i = 0; i < CacheSize; i++) {
				SpectrumCacheTile tile = _cacheFactory.Create();
				tile.Hook.gameObject.ParentTo(_cacheAnchor);
				tile.Hook.gameObject.SetActive(false);
				_cachedTiles.Push(tile.Hook);
			}
		}

		/// <summary>
		/// Cleans the used tiles.
		/// </summary>
		void CleanTiles()
		{
			while (_usedTiles.Count > 0) {
				SpectrumTileHook hook = _usedTiles.Pop();
				// Reset clears colours, labels and size left by the previous level before the hook
				// is reused.
				hook.Reset();
				hook.gameObject.ParentTo(_cacheAnchor);
				hook.gameObject.SetActive(false);
				_cachedTiles.Push(hook);
			}
		}

		/// <param name="controls">Controls.</param>
		/// <param name="map">Map.</param>
		public SpectrumTileBase[,] Generate(SpectrumUIControls controls, SpectrumMap map)
		{	
			if (_usedTiles.Count > 0) {
				CleanTiles();
			}
			// Get info from the saved map
			int height = map.Height;
			int width = map.Width;
			SpectrumTileBase[,] tiles = new SpectrumTileBase[height, width];
			string[,] data = map.Data;

			for (int x = 0; x < height; x++) 
			{
				for (int y = 0; y < width; y++) 
				{
					string cType = data [x, y];
					// Pooled hooks sit inactive under the cache anchor until taken here.
					SpectrumTileHook hook = _cachedTiles.Pop();
					SpectrumTileData tileData = new SpectrumTileData(x, y, cType);
					tiles [x, y] = _tileFactory.Create(hook, tileData);
					controls.AttachTile(hook.gameObject);
					_usedTiles.Push(hook);
					hook.gameObject.SetActive(true);
				}
			}

			return tiles;
		}
	}
}
