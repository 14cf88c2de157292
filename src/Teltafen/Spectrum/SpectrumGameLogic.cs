/*
 * Applies a click to the tile grid, spreads light outward from the clicked tile through its
 * neighbours, then checks every tile and rates the result by bulb count. HandleClick and Solve
 * share a static lock, so clicks on any instance are handled one at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	public class SpectrumGameLogic
	{
		private static System.Object objLock = new System.Object();
		/// <summary>
		/// Handles the click.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="position">Position.</param>
		public SpectrumGameResult HandleClick(SpectrumGameState data, Vector2 position)
		{
			lock (objLock)
			{
				if (!data.IsValid())
				{
					return Result(0, SpectrumTileResult.InvalidData);
				}

				SpectrumTileBase[,] tiles = data.Tiles;
				SpectrumMap map = data.Map;

				// Convert.ToInt32 rounds to nearest with ties to even, so 2.5 gives 2 and 3.5
				// gives 4; CheckHasLightBulbPlaced rounds the same way and so reads the same tile.
				int x = Convert.ToInt32(position.x);
				int y = Convert.ToInt32(position.y);

				SpectrumTileBase start = tiles[x, y];

				start.Click(data.Colour);

				// Read after Click, so it reflects whether the click left a light on the tile.
				bool hasLight = start.LightColor != SpectrumColor.None;

				int height = map.Height;
				int width = map.Width;

				var queue = new Queue<ProcessQueueData>();

				if (x - 1 >= 0)
				{
					queue.Enqueue(new ProcessQueueData(tiles[x - 1, y], position));
				}

				if (y - 1 >= 0)
				{
					queue.Enqueue(new ProcessQueueData(tiles[x, y - 1], position));
				}

				if (x + 1 < height)
				{
					queue.Enqueue(new ProcessQueueData(tiles[x + 1, y], position));
				}

				if (y + 1 < width)
				{
					queue.Enqueue(new ProcessQueueData(tiles[x, y + 1], position));
				}

				while (queue.Count != 0)
				{
					ProcessQueueData pData = queue.Dequeue();

					// Each tile returns the next coordinate the light moves to; an out-of-range
					// one ends that path, and this tile's position becomes the LightFrom of the
					// next.
					Vector2 fromVector = pData.Tile.ApplyLight(hasLight, start, pData.LightFrom);

					int fx = Convert.ToInt32(fromVector.x);
					int fy = Convert.ToInt32(fromVector.y);

					if ((fx >= 0) && (fy >= 0) && (fx < height) && (fy < width))
					{
						queue.Enqueue(new ProcessQueueData(tiles[fx, fy], pData.Tile.Position));
					}
				}

				SpectrumGameResult result = Solve(height, width, tiles);

				// Rating by bulb count on a pass: with ThreeStar 2 and TwoStar 4, 2 bulbs give 3
				// stars, 3 give 2 and 5 give 1.
				int rating = 1;
				
				if (result.Bulbs > 0)
				{
					if (result.Bulbs <= data.Map.ThreeStar)
					{
						rating = 3;
					}
					else if (result.Bulbs <= data.Map.TwoStar)
					{
						rating = 2;
					}
				}

				result.Rating = rating;

				return result;
			}
		}

		public bool CheckHasLightBulbPlaced(SpectrumGameState data, Vector2 position)
		{
			return data.Tiles[Convert.ToInt32(position.x), Convert.ToInt32(position.y)].LightColor != SpectrumColor.None;
		}

		/// <summary>
		/// Solve the specified tiles.
		/// </summary>
		/// <param name="height">Height.</param>
		/// <param name="width">Width.</param>
		/// <param name="tiles">Tiles.</param>
		private SpectrumGameResult Solve(int height, int width, SpectrumTileBase[,] tiles)
		{
			// Taking the same lock again from inside HandleClick is allowed, since C# locks are
			// reentrant for the owning thread.
			lock (objLock)
			{
				int bulbsPlaced = 0;

				for (int x = 0; x < height; x++)
				{
					for (int y = 0; y < width; y++)
					{
						SpectrumTileResult result = tiles[x, y].CheckConditionSatisfied();

						if (tiles[x, y].LightColor != SpectrumColor.None)
						{
							bulbsPlaced++;
						}

						// Stops at the first failing tile in row order, reporting 0 bulbs with
						// that tile's result.
						if (result != SpectrumTileResult.Pass)
						{
							return Result(0, result);
						}
					}
				}

				return Result(bulbsPlaced, SpectrumTileResult.Pass);
			}
		}

		private SpectrumGameResult Result(int bulbs, SpectrumTileResult result)
		{
			return new SpectrumGameResult(bulbs, result);
		}

		/// <summary>
		/// Process queue data.
		/// </summary>
		public class ProcessQueueData
		{
			public readonly SpectrumTileBase Tile;
			public readonly Vector2 LightFrom;

			public ProcessQueueData(SpectrumTileBase tile, Vector2 lightFrom)
			{
				this.Tile = tile;
				this.LightFrom = lightFrom;
			}
		}
	}
}
