/*
 * A MonoBehaviour whose only member is a public level button field.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
    /// <summary>
    /// Spectrum level hook.
    /// </summary>
    public class SpectrumLevelHook : MonoBehaviour
    {
        public UIButton BtnLevel;

        public SpectrumLevelHook()
        { }

    }
}
