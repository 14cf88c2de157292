/*
 * Outcome of a cloud save step: None, Success or Failure.
 */
namespace Teltafen.Spectrum
{
	public enum SpectrumCloudSaveResult
	{
		None,
		Success,
		Failure
	}
}
