using UnityEngine;
using Teltafen;

namespace Teltafen.Spectrum
{
    /// <summary>
    /// Spectrum tile controller.
    /// </summary>
    public class SpectrumTileController
    {
        /// <summary>
        /// This class holds no state or behaviour.
        /// </summary>
        public SpectrumTileController()
        {
        }
    }
}
