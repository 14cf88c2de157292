/*
 * Holds the social login and cloud-save state shared between the UI and SpectrumSocialManager, and
 * turns each state change into an event. Each property setter raises its event only when the new
 * value differs from the stored one, and this is what stops the write-backs in
 * SpectrumSocialManager from looping. The Request and OnApplicationPaused methods simply raise
 * events for the manager to act on.
 */
using System;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	public class SpectrumSocialViewModel
	{
		private LoginState _googleLoginState;
		private SpectrumCloudSaveAction _googleCloudSaveAction;
		private SpectrumCloudSaveResult _googleCloudSaveResult;
		private LoginState _gameCentreLoginState;
		
		//Events
		public event Action<LoginState> GooglePlayLoginStateEvent;
		public event Action<LoginState> GameCentreLoginStateEvent;
		public event Action AchievementUIEvent;
		
		public event Action<SpectrumCloudSaveAction> CloudSaveRequestEvent;
		public event Action<SpectrumCloudSaveResult> CloudSaveResultEvent;
		
		public event Action<List<AchievementData>> RequestReportAchievementEvent;
		public event Action<List<LeaderboardData>> RequestReportLeaderboardEvent;
		
		public event Action<bool> ApplicationPausedEvent;
				
		public LoginState GoogleLoginState
		{
			get
			{
				return _googleLoginState;
			}	
			
			set
			{
				if( value != _googleLoginState )
				{
					_googleLoginState = value;
					
					if( GooglePlayLoginStateEvent != null )
						GooglePlayLoginStateEvent(value);
				}
			}
		}

		public SpectrumCloudSaveAction GoogleCloudSaveAction
		{
			get
			{
				return _googleCloudSaveAction;
			}	
			
			set
			{
				// Setting the value this class already holds does nothing, so writing back the
				// same action after a request is accepted fires no second request.
				if( value != _googleCloudSaveAction)
				{
					_googleCloudSaveAction = value;
										
					if( CloudSaveRequestEvent != null )
						CloudSaveRequestEvent(value);
				}
			}
		}
		
		public SpectrumCloudSaveResult GoogleCloudSaveResult
		{
			get
			{
				return _googleCloudSaveResult;
			}	
			
			set
			{
				if( value != _googleCloudSaveResult)
				{
					// Equal results in a row are not announced again: two Successes in a row raise
					// CloudSaveResultEvent only for the first.
					_googleCloudSaveResult = value;
					
					if( CloudSaveResultEvent != null )
						CloudSaveResultEvent(value);
				}
			}
		}	
		
		public LoginState GameCentreLoginState
		{
			get
			{
				return _gameCentreLoginState;
			}	
			
			set
			{
				if( value != _gameCentreLoginState )
				{
					_gameCentreLoginState = value;
					
					if( GameCentreLoginStateEvent != null )
						GameCentreLoginStateEvent(value);
				}
			}
		}
		
		public void RequestReportAchievements(List<AchievementData> achievements)
		{
			// Raised without a null check, so a handler must be attached first.
			// SpectrumSocialManager's constructor attaches one for this event and for the other
			// request events below.
			RequestReportAchievementEvent(achievements);
		}
		
		public void RequestReportLeaderboard(List<LeaderboardData> leaderboardData)
		{
			RequestReportLeaderboardEvent(leaderboardData);
		}
		
		public void OnApplicationPaused( bool pause)
		{
			ApplicationPausedEvent(pause);
		}
		
		public void RequestShowAchievementUI()
		{
			AchievementUIEvent();
		}		
	}
}
