/*
 * Connects the social view model and the platform social manager in both directions. View-model
 * events become calls on the platform manager, and platform events (login result, cloud-save
 * result) are written back into view-model properties. Those properties raise events when they
 * change, so writes made here can come back into this class. A logout request, for instance,
 * arrives as a login-state change and is answered by setting LogoutSuccess, which arrives again
 * and matches no case. Initialize must run after construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Zenject;

namespace Teltafen.Spectrum
{
	public class SpectrumSocialManager : IDisposable, IInitializable
	{
		private ISocialPlatformManager _socialManager;
		private SpectrumSocialViewModel _socialViewModel;
	
		public SpectrumSocialManager(
			ISocialPlatformManager socialPlatformManager,
			SpectrumSocialViewModel socialViewModel )
		{
			_socialManager = socialPlatformManager;
			_socialViewModel = socialViewModel;

			// These view-model subscriptions are made in the constructor, but the login-state
			// subscriptions wait until Initialize.
			_socialViewModel.CloudSaveRequestEvent += OnCloudSaveRequest;
			_socialViewModel.ApplicationPausedEvent += OnApplicationPaused;
			_socialViewModel.RequestReportAchievementEvent += OnRequestReportAchievement;
			_socialViewModel.RequestReportLeaderboardEvent += OnRequestReportLeaderboard;
			
			_socialViewModel.AchievementUIEvent += ShowAchievements;
			
			if(_socialManager != null)
			{
				_socialManager.CloudActionCompletedEvent += OnCloudSaveResult;
				_socialManager.LoginSuccessEvent+= OnLoginSuccess;
			}
		}	
		
		public void Dispose() 
		{		
			if(_socialManager != null)
			{
				// Disposing the platform manager first unhooks it from its cloud-save manager;
				// this class's handlers are removed right after.
				_socialManager.Dispose();
				_socialManager.LoginSuccessEvent-= OnLoginSuccess;
				_socialManager.CloudActionCompletedEvent-= OnCloudSaveResult;
			}
			
			if(_socialViewModel != null)
			{
				_socialViewModel.AchievementUIEvent-= ShowAchievements;
				_socialViewModel.RequestReportLeaderboardEvent-= OnRequestReportLeaderboard;
				_socialViewModel.RequestReportAchievementEvent-= OnRequestReportAchievement;
				_socialViewModel.ApplicationPausedEvent-= OnApplicationPaused;
				_socialViewModel.CloudSaveRequestEvent -= OnCloudSaveRequest;
				_socialViewModel.GameCentreLoginStateEvent-= OnLoginState;
				_socialViewModel.GooglePlayLoginStateEvent-= OnLoginState;
			}
			
			_socialManager = null;
			_socialViewModel = null;
		}	
		
		public void Initialize()
		{
			_socialViewModel.GooglePlayLoginStateEvent+= OnLoginState;
			_socialViewModel.GameCentreLoginStateEvent+= OnLoginState;
			// The silent sign-in result comes back through OnLoginSuccess.
			_socialManager.SilentLogin();
		}

		// Actions from SocialView
		private void OnRequestReportAchievement(List<AchievementData> achievements)
		{
			_socialManager.ReportAchievements(achievements);
		}
		
		// Actions from SocialManager		
		private void OnCloudSaveResult(SpectrumCloudSaveResult result)
		{
			// The result is set before the action is cleared. Clearing the action raises
			// CloudSaveRequestEvent with None, which reaches OnCloudSaveRequest. The save manager
			// is already idle and returns None, equal to the stored value, so no further event
			// fires.
			_socialViewModel.GoogleCloudSaveResult = result;
			_socialViewModel.GoogleCloudSaveAction = SpectrumCloudSaveAction.None;
		}
		
		private void OnCloudSaveRequest(SpectrumCloudSaveAction action)
		{
			// Writes back what the save manager actually ran. If it was busy with an upload, a
			// download request becomes UploadToCloud here. That raises the event once more, gets
			// the same action back, and stops.
			_socialViewModel.GoogleCloudSaveAction = _socialManager.SavedGameCloudAction(action) ;
		}
						
		private void OnLoginSuccess( bool success)
		{		
			if( success)
			{
				// Setting the state raises GooglePlayLoginStateEvent, which reaches OnLoginState
				// and matches none of its cases.
				_socialViewModel.GoogleLoginState = LoginState.LoginSuccess;				
			}
			else
			{
				_socialViewModel.GoogleLoginState = LoginState.LoginFailure;
			}
		}
		
		/// <summary>
		/// Handles both Google Play and GameCentre login-state changes, and only the two request
		/// states act.
		/// </summary>
		private void OnLoginState(LoginState state)
		{
			switch(state)
			{
				case LoginState.LoginRequest:
					LoginSocialManager();
					break;
								
				case LoginState.LogoutRequest:
					LogoutSocialManager();
					break;
			}
		}
		
		private void LoginSocialManager()
		{
			_socialManager.Login();
		}
		
		private void LogoutSocialManager()
		{
			_socialManager.Logout();
			_socialViewModel.GoogleLoginState = LoginState.LogoutSuccess;
		}
		
		private void OnGameCentreLoginSuccess( bool success)
		{		
			// This is the correct method to call to determine that the conditions have been meet to allow opening of the Achievements and Leaderboard UI
			if( success)
			{
				_socialViewModel.GameCentreLoginState = LoginState.LoginSuccess;				
			}
			else
			{
				_socialViewModel.GameCentreLoginState = LoginState.LoginFailure;
			}
		}
		
		// Do we want to try to login if we're not authorized when we launch the reporting functionality
		private void OnApplicationPaused( bool pause)
		{									
			// Need to make sure that once they leave the Google Login App they are sure to have logged in 
			// successfully before they return
			if( !pause && ( _socialViewModel.GoogleLoginState == LoginState.LoginRequest ) )
			{
				_socialManager.ProcessBacklog();
				_socialViewModel.GoogleLoginState = LoginState.ReturnedFromLogin;				
			}
		}
					
		#region Leaderboard and Achievements
		
		public void ShowAchievements()
		{
			_socialManager.ShowAchievementUI();
		}
		
		private void ReportAchievements( List<AchievementData> achievements)
		{
			_socialManager.ReportAchievements(achievements);
		}
		
		public void OnRequestReportLeaderboard(List<LeaderboardData> data)
		{
			_socialManager.ReportLeaderboard(data);
		}
		#endregion
	}
}
