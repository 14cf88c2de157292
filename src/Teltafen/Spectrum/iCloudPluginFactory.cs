namespace Teltafen.Spectrum
{
    using Zenject;

    /// <summary>
    /// Factory used to construct new iCloudManager objects in Zenject.
    /// </summary>
    public class ICloudPluginFactory : GameObjectFactory<iCloudManager>
    {
    }
}
