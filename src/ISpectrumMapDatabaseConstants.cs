/// <summary>
/// Where the map file is and the markers the map parser looks for.
/// </summary>
public interface ISpectrumMapDatabaseConstants
{
	string GetMapDatabaseAsset();
	string GetMapLevelIdentifier();
	string GetMapPackIdentifier();
	string GetMapHeightMarker();
	string GetMapWidthMarker();
	string Get3StarMarker();
	string Get2StarMarker();
}
