/*
 * Supplies the fixed strings the map text parser relies on: the resource name of the map text
 * asset, a file path, and the tokens that mark pack lines, map header lines and their height,
 * width and star-score fields. Each is exposed both as a public constant and through a getter of
 * the constants interface.
 */
using UnityEngine;

public class SpectrumMapDatabaseConstants : ISpectrumMapDatabaseConstants {
    /// <summary>
    /// Passed to Resources.Load, which takes a path under a Resources folder without the file
    /// extension.
    /// </summary>
    public const string MapDatabaseAsset = "Database/spectrum-db-maps";
    public const string MapDatabasePath = "/Spectrum/Resources/Database/spectrum-db-maps.txt";
    public const string MapLevelIdentifier = "ID";
    /// <summary>
    /// The parser treats any first field containing this token as a pack line and takes the text
    /// after its first two characters as the pack name.
    /// </summary>
    public const string MapPackIdentifier = "/p";
    public const string MapHeightMarker = "HT";
    public const string MapWidthMarker = "WD";
    public const string Map3StarMarker = "3S";
    public const string Map2StarMarker = "2S";
    public const string MapLocalCellDelimiter = ",";


    public string GetMapDatabaseAsset() {
        return MapDatabaseAsset;
    }

    public string GetMapDatabasePath() {
        return MapDatabasePath;
    }

    public string GetMapLevelIdentifier() {
        return MapLevelIdentifier;
    }

    public string GetMapPackIdentifier() {
       return MapPackIdentifier;
    }

    public string GetMapHeightMarker() {
        return MapHeightMarker;
    }

    public string GetMapWidthMarker() {
        return MapWidthMarker;
    }

    public string Get3StarMarker() {
        return Map3StarMarker;
    }

    public string Get2StarMarker() {
        return Map2StarMarker;
    }

    public string GetLocalCellDelimiter() {
        return MapLocalCellDelimiter;
    }
}
