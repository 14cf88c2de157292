/// <summary>
/// The loaded maps.
/// </summary>
public interface ISpectrumMapDatabase
{
	MapIOData GetMapIOData();
	SpectrumMap[] GetMaps(string packName);
}
