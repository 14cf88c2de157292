/*
 * Test harness that binds a SpectrumUIDummyContext to the root on Start and opens the menu. Keys
 * 1, 2 and 3 then jump to the levels, game and results panels.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUIDummyController : MonoBehaviour
    {
        public NguiRootContext Root;

        private SpectrumUIDummyContext controller;

        private void Start()
        {
            controller = new SpectrumUIDummyContext();
            // The context is bound before GoToMenu, so views observe the first panel change.
            Root.SetContext(controller);

            controller.GoToMenu();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                controller.GoToLevels();
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                controller.GoToGame();
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                controller.GoToResults();
            }

            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
            }
        }
    }
}
