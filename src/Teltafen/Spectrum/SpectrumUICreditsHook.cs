/*
 * Empty marker component for the credits panel object, which SpectrumUICredits attaches.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUICreditsHook : MonoBehaviour
    {
    }
}
