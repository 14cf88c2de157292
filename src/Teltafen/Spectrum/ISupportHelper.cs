namespace Teltafen.Spectrum
{
	/// <summary>
	/// The addresses the credits panel opens.
	/// </summary>
	public interface ISupportHelper
	{
		string GetTwitterURL();
		string GetFacebookURL();
		string GetHomepageURL();
		string GetEmailURL();
	}
}
