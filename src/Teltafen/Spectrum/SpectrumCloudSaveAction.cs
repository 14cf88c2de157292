/*
 * Lists the cloud save steps: none, upload, download, merge and load.
 */
namespace Teltafen.Spectrum
{
	public enum SpectrumCloudSaveAction
	{
		None,
		UploadToCloud,
		DownloadFromCloud,
		Merge,
		Load
	}
}
