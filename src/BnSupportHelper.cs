using System;
using Teltafen.Spectrum;

/// <summary>
/// Support contacts shown on the credits panel.
/// </summary>
public class BnSupportHelper : ISupportHelper
{
	// The real addresses are not known, so these are placeholders on example.com.
	protected string email = "support@example.com";
	protected string twitterURL = "https://example.com/twitter";
	protected string facebookURL = "https://example.com/facebook";
	protected string homepageURL = "https://example.com/";

	public string GetTwitterURL()
	{
		return twitterURL;
	}

	public string GetFacebookURL()
	{
		return facebookURL;
	}

	public string GetHomepageURL()
	{
		return homepageURL;
	}

	public virtual string GetEmailURL()
	{
		return "mailto:" + email;
	}

	/// <summary>
	/// A mailto: address with the subject and body escaped, e.g.
	/// "mailto:a@b.c?subject=Hi%20there&amp;body=..."
	/// </summary>
	protected string GetEmailURL(string email, string subject, string body)
	{
		return "mailto:" + email + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body);
	}
}
