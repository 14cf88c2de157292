/*
 * Credits panel logic: it reads four links from the support helper once at construction, and each
 * GoTo method opens one of them with Application.OpenURL.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUICredits
    {
        private string twitterURL;
        private string facebookURL;
        private string homepageURL;
        private string emailURL;

        public SpectrumUICredits(IUIHelper helper, SpectrumUICreditsHook hook, ISupportHelper supportHelper)
        {
            // The hook's game object is registered as a panel through the UI helper.
            helper.AttachPanel(hook.gameObject);

            twitterURL = supportHelper.GetTwitterURL();
            facebookURL = supportHelper.GetFacebookURL();
            homepageURL = supportHelper.GetHomepageURL();
            emailURL = supportHelper.GetEmailURL();
        }

        public void GoToTwitter()
        {
            Application.OpenURL(twitterURL);
        }
        public void GoToFacebook()
        {
            Application.OpenURL(facebookURL);
        }
        public void GoToHomepage()
        {
            Application.OpenURL(homepageURL);
        }
        public void GoToEmail()
        {
            Application.OpenURL(emailURL);
        }
    }
}
