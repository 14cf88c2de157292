using System.Collections.Generic;

/// <summary>
/// Everything the map parser read: the maps of each pack by map id, and the pack names in file
/// order.
/// </summary>
public class MapIOData
{
	public MapIOData(Dictionary<string, Dictionary<int, SpectrumMap>> packDictionary, List<string> packList)
	{
		PackDictionary = packDictionary;
		PackList = packList;
	}

	public Dictionary<string, Dictionary<int, SpectrumMap>> PackDictionary { get; private set; }
	public List<string> PackList { get; private set; }
}
