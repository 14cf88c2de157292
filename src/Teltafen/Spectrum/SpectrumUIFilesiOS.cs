/*
 * Runs the cloud-save panel on iOS without login controls; the constructor hides the Google Play
 * button's parent. An upload only shows a 2-second Processing status and never contacts the view
 * model. Download and merge wait 2 seconds, then set the view model's action and start a timeout.
 * The result event or the timeout calls ProgressEnded, which returns to Ready only while
 * IsProcessing is still true.
 */
using System;
using UnityEngine;

namespace Teltafen.Spectrum
{
	public class SpectrumUIFilesiOS : SpectrumUIFiles
	{
		// progress time
		private const float ProgressDummyTime = 2.0f;
		/// <summary>
		/// Delay between showing Processing and sending the request in ProgressLoaded.
		/// </summary>
		private const float ProgressBufferTime = 2.0f;
		// requests started, so a timeout can tell whether its own request is still current
		private int _requests;

		public SpectrumUIFilesiOS( IUIHelper helper, SpectrumUIFilesHook hook, SpectrumSocialViewModel viewmodel ) : base( helper, hook, viewmodel )
		{
			// disable login for ios
			_hook.BtnGooglePlay.transform.parent.gameObject.SetActive( false );

			_viewmodel.CloudSaveResultEvent += CloudSaveResultEventHandler;
		}

		public override void Confirm()
		{
			if ( currentAction == ServiceAction.Upload ) {
				ShowDummyProgress();
			} else {
				ShowProgress();
			}
		}

		void ShowDummyProgress()
		{
			Debug.Log( "SpectrumUIFilesiOS : ShowDummyProgress" );

			IsProcessing = true;
			// Bumped so any ProgressTimeout still waiting holds an older number and ignores
			// itself.
			_requests++;
			CurrentActionStatus = (int)ActionStatus.Processing;

			_hook.StartTimer( ProgressDummyTime, ProgressEnded );
		}

		void ShowProgress()
		{
			// IsProcessing is set only later, in ProgressLoaded, after the buffer.
			CurrentActionStatus = (int)ActionStatus.Processing;

			_hook.StartTimer( ProgressBufferTime, ProgressLoaded );
		}

		void ProgressLoaded()
		{
			IsProcessing = true;
			// Example: _requests is 3, this request becomes 4 and the timeout captures 4; if
			// another request starts first, _requests is 5 and this timeout does nothing.
			int request = ++_requests;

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
			_hook.StartTimer( ProgressTimeoutTime, () => ProgressTimeout( request ) );
		}

		void ProgressTimeout( int request )
		{
			if ( IsProcessing && request == _requests ) {
				ProgressEnded();
			}
		}

		void ProgressEnded()
		{
			Debug.Log( string.Format( "SpectrumUIFilesiOS : ProgressEnded : {0}", IsProcessing ) );

			// The guard makes repeat calls harmless, for example a timeout that fires after the
			// result event already ended the progress.
			if ( IsProcessing ) {

				IsProcessing = false;

				// reset
				_viewmodel.GoogleCloudSaveResult = SpectrumCloudSaveResult.None;

				CurrentActionStatus = (int)ActionStatus.Ready;
			}
		}

		void CloudSaveResultEventHandler( SpectrumCloudSaveResult result )
		{
			Debug.Log( string.Format( "SpectrumUIFilesiOS : CloudSaveResultEventHandler : {0} : {1}", currentAction, result ) );

			// Uploads finish through their own dummy timer.
			if ( currentAction == ServiceAction.Upload ) {
				// dummy progress, will not have any event
				return;
			}

			switch ( result ) {
			case SpectrumCloudSaveResult.Success:

				if ( OnProgressUpdated != null ) {
					Debug.Log( "SpectrumUIFilesiOS : CloudSaveResultEventHandler : OnProgressUpdated" );
					OnProgressUpdated();
				}

				break;
			}

			// Failure also ends the progress, with no message shown.
			ProgressEnded();
		}

		public override void Reset()
		{
			// Cleared before the base reset so that any pending timer's ProgressEnded has no
			// effect.
			IsProcessing = false;

			base.Reset();
		}
	}
}
