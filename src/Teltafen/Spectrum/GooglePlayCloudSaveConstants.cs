/*
 * Holds the cloud save file name, both as a constant and through GetFileName.
 */
namespace Teltafen.Spectrum
{
    public class GooglePlayCloudSaveConstants
    {
        public const string FileSaveName = "Coloured Lights Save File";

        public string GetFileName()
        {
            return FileSaveName;
        }
    }
}
