/*
 * Maps each SpectrumTileType to the concrete tile class to construct for it. The static
 * constructor fills the table once with five entries, and any other value resolves to null, which
 * callers must handle.
 */
using System;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	public static class SpectrumTileTypeResolver
	{
		private static readonly Dictionary<SpectrumTileType, Type> Resolver;

		static SpectrumTileTypeResolver()
		{
			Resolver = new Dictionary<SpectrumTileType, Type>();

			Resolver.Add(SpectrumTileType.Normal, typeof(SpectrumNormalTile));
			Resolver.Add(SpectrumTileType.Required, typeof(SpectrumRequiredTile));
			Resolver.Add(SpectrumTileType.Blocked, typeof(SpectrumBlockedTile));
			Resolver.Add(SpectrumTileType.Empty, typeof(SpectrumEmptyTile));
			Resolver.Add(SpectrumTileType.Mirror, typeof(SpectrumMirrorTile));
		}

		public static Type ResolveEnum(SpectrumTileType enumType)
		{
			if(Resolver.ContainsKey(enumType))
				return Resolver[enumType];

			return null;
		}
	}
}
