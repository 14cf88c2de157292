/// <summary>
/// Supplies a fixed subject and body to the inherited email link builder.
/// </summary>
public class SpectrumSupportHelper : BnSupportHelper
{
	public override string GetEmailURL ()
	{
		string subject = "RE: COLOURED LIGHTS";
		string body = "Enter your message here.";
		return GetEmailURL (email, subject, body);
	}
}
