/*
 * In-game debug overlay ticked by Zenject. The overlay opens on a five-finger touch or the
 * backquote key and closes only through its Hide button. Trace events with text are appended to
 * the log label. Buttons A, B and C log a line and publish an Action event with their letter
 * through GameEvents.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
    public class SpectrumUIDebug : IInitializable, ITickable
    {
        private bool _show;
        private SpectrumUIDebugHook _hook;

        public SpectrumUIDebug(IUIHelper helper, SpectrumUIDebugHook hook)
        {
            helper.AttachPanel(hook.gameObject);

            _hook = hook;

            // Only Trace events with non-empty text reach the label; other options are ignored.
            GameEvents.Register<SpectrumDebugEventArgs>(SpectrumDebugEventHandler);

            UIEventListener.Get(_hook.BtnHide.gameObject).onPress += BtnHideOnPressHandler;
            UIEventListener.Get(_hook.BtnClear.gameObject).onPress += BtnClearOnPressHandler;
            UIEventListener.Get(_hook.BtnA.gameObject).onPress += BtnAOnPressHandler;
            UIEventListener.Get(_hook.BtnB.gameObject).onPress += BtnBOnPressHandler;
            UIEventListener.Get(_hook.BtnC.gameObject).onPress += BtnCOnPressHandler;
        }

        private void SpectrumDebugEventHandler(object sender, SpectrumDebugEventArgs args)
        {
            if (args.Option == DebugOptions.Trace && !string.IsNullOrEmpty(args.Text))
            {
                ShowMsg(args.Text);
            }
        }

        public void Initialize()
        {
        }

        public void Tick()
        {
            // Checked every frame; this only opens the overlay, and the check on _show avoids
            // reapplying it while it is already open.
            if (Input.touchCount == 5 || Input.GetKeyDown(KeyCode.BackQuote))
            {
                if (!_show)
                {
                    ShowDebug(true);
                }
            }
        }

        private void ShowDebug(bool show)
        {
            _show = show;
            // Alpha 0 hides the panel visually without deactivating it.
            _hook.PanelDebug.alpha = _show ? 1 : 0;
        }

        private void BtnHideOnPressHandler(GameObject go, bool state)
        {
            // onPress fires with true on press and false on release; acting only on true runs once
            // per tap.
            if (state)
            {
                ShowDebug(false);
            }
        }

        private void BtnClearOnPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                Clear();
            }
        }

        private void BtnAOnPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                ShowMsg("Button A pressed");
                GameEvents.Invoke(this, new SpectrumDebugEventArgs(DebugOptions.Action, DebugActions.A));
            }
        }

        private void BtnBOnPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                ShowMsg("Button B pressed");
                GameEvents.Invoke(this, new SpectrumDebugEventArgs(DebugOptions.Action, DebugActions.B));
            }
        }

        private void BtnCOnPressHandler(GameObject go, bool state)
        {
            if (state)
            {
                ShowMsg("Button C pressed");
                GameEvents.Invoke(this, new SpectrumDebugEventArgs(DebugOptions.Action, DebugActions.C));
            }
        }

        /// <summary>
        /// A newline is added only when the label already has text, so the log never starts with a
        /// blank line.
        /// </summary>
        private void ShowMsg(string msg)
        {
            if (!string.IsNullOrEmpty(_hook.LabelDebug.text))
            {
                _hook.LabelDebug.text += "\n";
            }
            _hook.LabelDebug.text += msg;
        }

        private void Clear()
        {
            _hook.LabelDebug.text = string.Empty;
        }
    }
}
