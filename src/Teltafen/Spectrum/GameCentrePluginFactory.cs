/*
 * Zenject factory that builds GameCenterManager objects through GameObjectFactory and adds nothing
 * of its own.
 */
namespace Teltafen.Spectrum
{
    using Zenject;

    public class GameCentrePluginFactory : GameObjectFactory<GameCenterManager>
    {
    }
}
