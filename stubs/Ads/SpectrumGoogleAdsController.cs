// Stand-in for the game's Google Mobile Ads controller: it shows no ad.
namespace Teltafen.Spectrum
{
    public class SpectrumGoogleAdsController
    {
    }
}
