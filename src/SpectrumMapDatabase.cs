/*
 * Holds map data that is parsed once, in the constructor, and answers lookups by pack name and map
 * id. GetMap and GetMaps log an error and return null when the pack or id is not found.
 * GetPackNames returns a new copy of the pack name list, or null when no list was loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Teltafen.Spectrum;

public class SpectrumMapDatabase : ISpectrumMapDatabase
{
    private MapIOData _data;

    public SpectrumMapDatabase(SpectrumMapSimpleTextParser parser) {
        // Parsing happens here, so the text asset is read as the object is built and never again.
        _data = parser.ReadMapTextData();
        TeltafenLog.Log("SpectrumMapDatabase: Map Database Loaded");
    }

   
    public MapIOData GetMapIOData()
    {
        return _data;
    }

    public SpectrumMap GetMap(string packName, int id) {
        Dictionary<int, SpectrumMap> pack = null;
        if (_data.PackDictionary.TryGetValue(packName, out pack)) {
            SpectrumMap map = null;
            if (pack.TryGetValue(id, out map)) {
                return map;
            } else
                TeltafenLog.LogError("SpectrumMapDatabase.GetMap : Invalid id : " + id);
        } else
            TeltafenLog.LogError("SpectrumMapDatabase.GetMap : Invalid pack name : " + packName);

        return null;
    }

    public SpectrumMap[] GetMaps(string packName) {
        Dictionary<int, SpectrumMap> pack = null;
        if (_data.PackDictionary.TryGetValue(packName, out pack)) {
            // The pack's maps are copied into a new array, so callers cannot change the stored
            // dictionary; the order is the dictionary's enumeration order.
            List<SpectrumMap> list = new List<SpectrumMap>(pack.Values);
            return list.ToArray();    
        }
        
        TeltafenLog.LogError("SpectrumMapDatabase.GetMaps : Invalid pack name: " + packName);
        return null;
    }

	public List<string> GetPackNames(){
		if(_data!=null && _data.PackList!=null)
			return new List<string>(_data.PackList);
		else
			return null;
	}
}
