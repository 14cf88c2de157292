/*
 * Drives the Android cloud-save panel: it tracks the Google Play login through view model events
 * and turns its service button and action buttons on or off to match. The view model raises three
 * events, for login state, cloud save request and cloud save result, and a handler reacts to each.
 * The isServiceConnected flag is shared state. It changes only on login or logout success, and
 * every SetServiceStatus call reapplies it to the action buttons. Confirm passes the chosen action
 * to the view model and starts a timeout. The result handler clears IsProcessing, so a later
 * timeout finds it false and does nothing.
 */
using System;

namespace Teltafen.Spectrum
{
	public class SpectrumUIFilesAndroid : SpectrumUIFiles
	{
		#region enum

		public enum ServiceStatus
		{
			Disconnecting,
			Disconnected,
			Connecting,
			Connected
		}

		#endregion

		#region string property CurrentResultMessage

		/// <summary>
		/// Backing property for the text shown while the panel is in the Result status; ShowResult
		/// writes it.
		/// </summary>
		private readonly EZData.Property<string> _privateCurrentResultMessageProperty = new EZData.Property<string>();
		public EZData.Property<string> CurrentResultMessageProperty
		{
			get { return _privateCurrentResultMessageProperty; }
		}
		public string CurrentResultMessage
		{
			get { return CurrentResultMessageProperty.GetValue(); }
			set { CurrentResultMessageProperty.SetValue(value); }
		}

		#endregion

		// state
		private bool isServiceConnected;

		// toggle actions after connect/disconnect
		void ToggleActions( bool enable )
		{
			// Applies one enabled flag to every action button; callers pass isServiceConnected, so
			// the actions are usable only while logged in.
			foreach ( var btn in _hook.BtnsActions ) {
				btn.isEnabled = enable;
			}
		}

		public SpectrumUIFilesAndroid( IUIHelper helper, SpectrumUIFilesHook hook, SpectrumSocialViewModel viewmodel ) : base( helper, hook, viewmodel )
		{
			_viewmodel.GooglePlayLoginStateEvent += GooglePlayLoginStateEventHandler;
			_viewmodel.CloudSaveRequestEvent += CloudSaveRequestEventHandler;
			_viewmodel.CloudSaveResultEvent += CloudSaveResultEventHandler;

			// default service status
			isServiceConnected = false;
			// The button shows Connecting until a login state arrives; setting the view model to
			// ReturnedFromLogin next leads to WaitForLogin's timer once that state reaches the
			// handler.
			SetServiceStatus( ServiceStatus.Connecting );
			// connect on load
			_viewmodel.GoogleLoginState = LoginState.ReturnedFromLogin;

			ToggleActions( isServiceConnected );
		}

		public override void Confirm()
		{
			// ProgressTimeout and CloudSaveResultEventHandler both read or clear this flag;
			// whichever runs first decides the outcome, and the other has no visible effect.
			IsProcessing = true;

			// Any other currentAction leaves GoogleCloudSaveAction unchanged, but the timeout
			// below still starts.
			switch ( currentAction ) {
			case ServiceAction.Download:
				_viewmodel.GoogleCloudSaveAction = SpectrumCloudSaveAction.DownloadFromCloud;
				break;
			case ServiceAction.Upload:
				_viewmodel.GoogleCloudSaveAction = SpectrumCloudSaveAction.UploadToCloud;
				break;
			case ServiceAction.Merge:
				_viewmodel.GoogleCloudSaveAction = SpectrumCloudSaveAction.Merge;
				break;
			}

			// start timeout if cloud save request gets lost
			_hook.StartTimer( ProgressTimeoutTime, ProgressTimeout );
		}

		void ProgressTimeout()
		{
			if ( IsProcessing ) {
				IsProcessing = false;
				ShowResult( "Couldn't complete request. Please try again later." );
			}
		}

		void ShowResult( string msg )
		{
			CurrentResultMessage = msg;
			// CurrentActionStatus holds the enum as an int, so the status is cast.
			CurrentActionStatus = (int)ActionStatus.Result;
		}

		public void Ok()
		{
			// Returns the panel from the result message to the Ready status.
			CurrentActionStatus = (int)ActionStatus.Ready;
		}

		void GooglePlayLoginStateEventHandler( LoginState state )
		{
			switch ( state ) {
			case LoginState.LoginFailure:

				// isServiceConnected is left as it was, so the action buttons keep their previous
				// enabled state.
				SetServiceStatus( ServiceStatus.Disconnected );

				break;
			case LoginState.LoginRequest:

				SetServiceStatus( ServiceStatus.Connecting );

				break;
			case LoginState.LoginSuccess:

				// Must be set before SetServiceStatus, which passes the flag to ToggleActions; in
				// the other order the actions would stay disabled after a successful login.
				isServiceConnected = true;
				SetServiceStatus( ServiceStatus.Connected );

				break;
			case LoginState.LogoutFailure:

				// A failed logout restores the Connected look; isServiceConnected is still true,
				// so the actions stay enabled.
				SetServiceStatus( ServiceStatus.Connected );

				break;
			case LoginState.LogoutRequest:

				SetServiceStatus( ServiceStatus.Disconnecting );

				break;
			case LoginState.LogoutSuccess:

				isServiceConnected = false;
				SetServiceStatus( ServiceStatus.Disconnected );

				break;
			case LoginState.ReturnedFromLogin:

				WaitForLogin();

				break;
			}
		}

		void CloudSaveRequestEventHandler( SpectrumCloudSaveAction action )
		{
			switch ( action ) {
			case SpectrumCloudSaveAction.UploadToCloud:
			case SpectrumCloudSaveAction.DownloadFromCloud:
			case SpectrumCloudSaveAction.Merge:

				// The request only moves the panel into Processing; results come through
				// CloudSaveResultEventHandler.
				CurrentActionStatus = (int)ActionStatus.Processing;

				break;
			}
		}

		void CloudSaveResultEventHandler( SpectrumCloudSaveResult result )
		{
			// Cleared first, so a pending ProgressTimeout finds it false and shows no second
			// message.
			IsProcessing = false;
			switch ( result ) {
			case SpectrumCloudSaveResult.Success:

				ShowResult( "Request completed!" );

				// Only download and merge change local progress, so only those two notify
				// OnProgressUpdated listeners.
				if ( currentAction == ServiceAction.Download || currentAction == ServiceAction.Merge ) {
					if ( OnProgressUpdated != null ) {
						OnProgressUpdated();
					}
				}

				break;
			case SpectrumCloudSaveResult.Failure:

				ShowResult( "Couldn't complete request. Please try again later." );

				break;
			}

			// reset
			_viewmodel.GoogleCloudSaveResult = SpectrumCloudSaveResult.None;
		}

		void WaitForLogin()
		{
			TeltafenLog.Log( string.Format( "SpectrumUIFilesAndroid : WaitForLogin" ) );

			// Login has a fixed 5 seconds to report success before LoginTimedOut checks the flag.
			_hook.StartTimer( 5.0f, LoginTimedOut );
		}

		void LoginTimedOut()
		{
			// check if connection is successful
			if ( !isServiceConnected ) {

				// Success never arrived in time, so LoginFailure is pushed back into the view
				// model, whose handler here sets the Disconnected status.
				TeltafenLog.Log( string.Format( "SpectrumUIFilesAndroid : LoginTimedOut : LoginFailure" ) );

				// completed action with result, revert back to initial
				_viewmodel.GoogleLoginState = LoginState.LoginFailure;
			}
		}

		// send connect/dissconnect event
		public void ToggleGooglePlay()
		{
			// Logs the state being requested, which is the negation of the current flag.
			TeltafenLog.Log( string.Format( "SpectrumUIFilesAndroid : ToggleGooglePlay : {0}", !isServiceConnected ) );
			// Only requests the change; the button status updates when the view model reports the
			// matching login state back.
			if ( isServiceConnected ) {
				_viewmodel.GoogleLoginState = LoginState.LogoutRequest;
			} else {
				_viewmodel.GoogleLoginState = LoginState.LoginRequest;
			}
		}

		void SetServiceStatus( ServiceStatus status )
		{
			var btn = _hook.BtnGooglePlay;
			var connect = _hook.LabelGooglePlayConnect;
			var disconnect = _hook.LabelGooglePlayDisconnect;
			var color = _hook.ColorLabelGooglePlay;
			var connecting = _hook.LabelGooglePlayConnecting;
			var tween = _hook.TweenGooglePlayConnecting;

			switch ( status ) {
			case ServiceStatus.Disconnecting:

				// Both transitional states disable the button and play the spinner tween, so it
				// can't be pressed mid-change.
				btn.normalSprite = "Box";
				btn.isEnabled = false;
				color.enabled = false;
				connect.text = "Disconnecting...";
				connect.enabled = true;
				disconnect.enabled = false;
				connecting.enabled = true;
				tween.Play();

				break;
			case ServiceStatus.Disconnected:

				btn.normalSprite = "Box";
				btn.isEnabled = true;
				color.enabled = true;
				connect.text = "Connect";
				connect.enabled = true;
				disconnect.enabled = false;
				connecting.enabled = false;
				tween.Stop();

				break;
			case ServiceStatus.Connecting:

				btn.normalSprite = "Box";
				btn.isEnabled = false;
				color.enabled = false;
				connect.text = "Connecting...";
				connect.enabled = true;
				disconnect.enabled = false;
				connecting.enabled = true;
				tween.Play();

				break;
			case ServiceStatus.Connected:

				// Connected leaves color.enabled as the previous status set it.
				btn.normalSprite = "Solid";
				btn.isEnabled = true;
				connect.enabled = false;
				disconnect.enabled = true;
				connecting.enabled = false;
				tween.Stop();

				break;
			}

			// Every status change reapplies the action buttons' enabled state and resets the base
			// panel.
			ToggleActions( isServiceConnected );
			Reset();
		}
	}
}
