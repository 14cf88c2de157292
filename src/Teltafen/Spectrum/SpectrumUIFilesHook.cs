/*
 * Scene references for the cloud-save panel, assigned in the inspector. It holds Android and iOS
 * service controls and the shared action buttons that both platform classes read.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIFilesHook : TeltafenHook
	{
		// android
		public UITable TableServices;
		public UIButton BtnGooglePlay;
		public UISprite SpriteGooglePlay;
		public UILabel LabelGooglePlayConnect;
		public UIButtonColor ColorLabelGooglePlay;
		public UILabel LabelGooglePlayConnecting;
		public LeanTweener TweenGooglePlayConnecting;
		/// <summary>
		/// Shown only in the Connected status; the Connect label is hidden then.
		/// </summary>
		public UILabel LabelGooglePlayDisconnect;

		// ios
		public UIButton BtnGameCenter;
		public UISprite SpriteGameCenter;
		public UILabel LabelGameCenterConnect;
		public UIButtonColor ColorLabelGameCenter;
		public UILabel LabelGameCenterConnecting;
		public LeanTweener TweenGameCenterConnecting;
		public UILabel LabelGameCenterDisconnect;

		// actions
		public UIButton[] BtnsActions;
	}
}
