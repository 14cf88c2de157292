/*
 * Plays the menu title light animation every 5 seconds while the controller's current panel is
 * Menu. AttachController subscribes to panel changes, which switch the animate flag, and Tick
 * starts the animation once each due time passes.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	public class SpectrumUIMenu : ITickable
	{
		private const int AnimationInterval = 5;

		private SpectrumUIMenuHook _hook;
		private SpectrumUIController _controller;

		public SpectrumUIMenu( IUIHelper helper, SpectrumUIMenuHook hook )
		{
			helper.AttachPanel( hook.gameObject );

			_hook = hook;
		}

		public AudioClip AudioClipExit
		{
			get { return _hook.AudioClipExit; }
		}

		public void AttachController( SpectrumUIController controller )
		{
			_controller = controller;

			// bind to controller state
			_controller.CurrentPanelProperty.OnChange += CurrentPanelOnChangeHandler;
		}

		void CurrentPanelOnChangeHandler()
		{
			if ( _controller.CurrentPanel == (int)UIPanels.Menu ) {
				Enter();
			} else {
				Exit();
			}
		}

		bool animate;
		float nextAnimate;

		// enter
		void Enter()
		{
			// The first sweep starts half a second after entering.
			nextAnimate = Time.time + 0.5f;
			animate = true;
		}

		// exit
		void Exit()
		{
			animate = false;
		}

		bool isAnimatingSpeedThrough;

		public void Tick()
		{
			if ( !animate ) {
				return;
			}

			if ( Time.time >= nextAnimate ) {
				// Steps from the scheduled time rather than now, so entering at 10.0 gives sweeps
				// at 10.5, 15.5, 20.5 even if a Tick runs late.
				nextAnimate += AnimationInterval;

				_hook.DoAnimationSpeedThrough();
			}
		}
	}
}
