/*
 * Scene component exposing the debug panel, its log label and its five buttons to SpectrumUIDebug.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUIDebugHook : MonoBehaviour
    {
        public UIPanel PanelDebug;
        public UILabel LabelDebug;

        public UIButton BtnHide;
        public UIButton BtnClear;
        public UIButton BtnA;
        public UIButton BtnB;
        public UIButton BtnC;
    }
}
