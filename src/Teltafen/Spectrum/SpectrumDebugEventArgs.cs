using System;
using UnityEngine;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum debug event arguments.
	/// </summary>
	public class SpectrumDebugEventArgs : EventArgs
	{
		public readonly DebugOptions Option;
		public readonly DebugActions Action;
		public readonly string Text;
		public readonly bool IsDark;
		public readonly object MainObject;

		/// <summary>
		/// Invoke a trace event with the specified sender and text.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="text">Text.</param>
		public static void Trace(object sender, string text)
		{
			// Sends a trace message through the same event channel that the debug keys use.
			GameEvents.Invoke<SpectrumDebugEventArgs>(sender, new SpectrumDebugEventArgs(DebugOptions.Trace, text));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumDebugEventArgs"/> class.
		/// </summary>
		/// <param name="option">Option.</param>
		public SpectrumDebugEventArgs(DebugOptions option)
		{
			// The constructors below each set the option and one payload field, and the other
			// fields keep their default values.
			this.Option = option;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumDebugEventArgs"/> class.
		/// </summary>
		/// <param name="option">Option.</param>
		/// <param name="action">Action.</param>
		public SpectrumDebugEventArgs(DebugOptions option, DebugActions action) : this(option)
		{
			this.Action = action;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumDebugEventArgs"/> class.
		/// </summary>
		/// <param name="option">Option.</param>
		/// <param name="text">Text.</param>
		public SpectrumDebugEventArgs(DebugOptions option, string text) : this(option)
		{
			this.Text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumDebugEventArgs"/> class.
		/// </summary>
		/// <param name="option">Option.</param>
		/// <param name="isDark">If set to <c>true</c> is dark.</param>
		public SpectrumDebugEventArgs(DebugOptions option, bool isDark) : this(option)
		{
			this.IsDark = isDark;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Teltafen.Spectrum.SpectrumDebugEventArgs"/> class.
		/// </summary>
		/// <param name="option">Option.</param>
		/// <param name="mainObject">Main object.</param>
		public SpectrumDebugEventArgs(DebugOptions option, object mainObject) : this(option)
		{
			this.MainObject = mainObject;
		}
	}
}
