/*
 * Wraps the Google Play Games platform for sign-in, cloud-save requests, achievements and
 * leaderboard scores. Login and SilentLogin configure the platform once, with saved games enabled,
 * before authenticating, and report the outcome through LoginSuccessEvent. Cloud-save requests go
 * to GooglePlayCloudSaveManager, and its completion event is forwarded unchanged. Achievements and
 * scores are queued and sent one at a time. The head of each queue is removed only after the
 * platform confirms it, so an unconfirmed item stays queued for ProcessBacklog to resend.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	public class GooglePlayManager : IDisposable, ISocialPlatformManager
	{
		/// <summary>
		/// Guards Activate so platform initialization runs once per manager instance.
		/// </summary>
		private bool hasActivated = false;
		
		// Credential Events
		public event Action<bool> LoginSuccessEvent;
		
		// Method to indicate we completed our requested
		public event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;
		private GooglePlayCloudSaveManager _saveManager;
		
		#region Leaderboard / Achievements
		
		/// <summary>
		/// Pending achievements. The head is the one being sent, and it stays in the queue until
		/// its report succeeds.
		/// </summary>
		private Queue<AchievementData> _achievementsToProcess = new Queue<AchievementData>();
		private Queue<LeaderboardData> _leaderboardsToProcess = new Queue<LeaderboardData>();
		
		#endregion
		
		public GooglePlayManager(GooglePlayCloudSaveManager saveManager)
		{			
			// recommended for debugging:
			PlayGamesPlatform.DebugLogEnabled = true;

			_saveManager = saveManager;
			_saveManager.CloudActionCompletedEvent+= OnCloudActionComplete;
		}
		
		public void Dispose()
		{
			_saveManager.CloudActionCompletedEvent-= OnCloudActionComplete;
		}

		/// <summary>
		/// Static, so one lock covers both queues across every instance. C# locks are re-entrant on
		/// the same thread, so the nested calls into ProcessAchievements and ProcessLeaderboards,
		/// made while the lock is held, do not deadlock.
		/// </summary>
		private static System.Object locker = new System.Object();

		public void SilentLogin()
		{
			if ( !PlayGamesPlatform.Instance.IsAuthenticated() )
			{
				TeltafenLog.Log("GooglePlayManager:SilentLogin");	
				
				Activate();
		    	// The second argument asks for silent authentication with no sign-in UI; Login
		    	// passes false instead.
		    	PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication, true);
			}
		}
		
		public void Login()
		{
			if ( !PlayGamesPlatform.Instance.IsAuthenticated() )
			{
				TeltafenLog.Log("GooglePlayManager:Login");	
				
				Activate();
		    	PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication, false);
			}
		}
	
		public void Activate()	
		{				
			if( !hasActivated )
			{
				PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
				// Saved games must be enabled here for the SavedGame calls in
				// GooglePlayCloudSaveManager to work. PlayGamesPlatform.Activate makes the
				// platform Social.Active, which those calls cast.
				PlayGamesClientConfiguration config = builder.EnableSavedGames().Build();
			
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.Activate();
				hasActivated = true;	
			}
		}
		
		public void Logout()
		{
			if ( PlayGamesPlatform.Instance.IsAuthenticated() )
        	{
         		PlayGamesPlatform.Instance.SignOut();
				// Clears any cloud action left in flight so a later request is not refused as
				// busy.
				_saveManager.Reset();
            } 
		}		
		
		private void OnCloudActionComplete(SpectrumCloudSaveResult result)
		{
			TeltafenLog.Log("GooglePlayManager:OnCloudActionComplete");
			
			// We just want to pass it through to SpectrumSocialManager already subscribed to us.
			if ( CloudActionCompletedEvent != null)
			{
				TeltafenLog.Log("GooglePlayManager : result = " + result);
				CloudActionCompletedEvent(result);
			}
		}
		
		private void ProcessAuthentication(bool success) {
           	
			TeltafenLog.Log("ProcessAuthentication");
			
			if (success) {
                TeltafenLog.Log("GooglePlay Authenticated");
                
            } else {
				
				TeltafenLog.Log("Failed to authenticate");

            }
			
            // if we have a subscriber
            if (LoginSuccessEvent != null)
            {
                // Raised for both success and failure; SpectrumSocialManager turns the value into
                // a LoginState.
                LoginSuccessEvent(success);
            }
		}
		

		#region Cloud
		public SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action)
		{
			return _saveManager.SavedGameCloudAction(action);
		}
		#endregion
		
		#region Leaderboards + Achievements
		public void ReportAchievements( List<AchievementData> achievements )
		{
			lock(locker)
    		{							
				if ( PlayGamesPlatform.Instance.IsAuthenticated() )
				{
					TeltafenLog.Log("GooglePlayManager:ReportAchievements");
					
					// A null or empty list changes nothing, and reports made while not
					// authenticated are dropped rather than queued.
					if( ( achievements != null ) && ( achievements.Count > 0 ) )
					{
						foreach( AchievementData data in achievements )
							_achievementsToProcess.Enqueue(data);						
						
						ProcessAchievements();
					}
				}
			}	
		}
		
		private void AchievementReportedCallback(bool success)
		{
			lock(locker)
    		{							
				if ( success )
				{
					TeltafenLog.Log("GooglePlayManager:AchievementReportedCallback");
					
					// A failed report leaves the item at the head, and nothing more is sent until
					// ProcessAchievements runs again. Example: with A, B and C queued, success for
					// A dequeues A and sends B. If B fails, B and C wait for ProcessBacklog.
					if ( _achievementsToProcess.Count > 0 )
					{
						_achievementsToProcess.Dequeue();
						ProcessAchievements();
					}
				}
			}
		}
		
		private void ProcessAchievements()
		{
			lock(locker)
    		{							
				if ( _achievementsToProcess.Count > 0 )
				{
					TeltafenLog.Log("ProcessAchievements");
					
					// Peek the Queue but don't remove the data
					AchievementData data = _achievementsToProcess.Peek();
					
					// Progress 100 marks the achievement fully unlocked.
					PlayGamesPlatform.Instance.ReportProgress(data.AchievementID,100,AchievementReportedCallback);
				}	
			}
		}	
		
		public void ReportLeaderboard(List<LeaderboardData> data)
		{
			lock(locker)
    		{							
				if ( PlayGamesPlatform.Instance.IsAuthenticated() )
				{
					TeltafenLog.Log("GooglePlayManager:ReportAchievements");
					
					if( ( data != null ) && ( data.Count > 0 ) )
					{
						foreach( LeaderboardData newData in data )
							_leaderboardsToProcess.Enqueue(newData);						
						
						ProcessLeaderboards();
					}
				}
			}
		}
		
		private void LeaderboardReportedCallback(bool success)
		{
			lock(locker)
    		{							
				if ( success )
				{
					TeltafenLog.Log("GooglePlayManager:AchievementReportedCallback");
					
					if ( _leaderboardsToProcess.Count > 0 )
					{
						_leaderboardsToProcess.Dequeue();
						ProcessLeaderboards();
					}
				}
			}
		}
		
		private void ProcessLeaderboards()
		{
			lock(locker)
    		{							
				if ( _leaderboardsToProcess.Count > 0 )
				{
					TeltafenLog.Log("ProcessAchievements");
					
					// Peek the Queue but don't remove the data
					LeaderboardData data = _leaderboardsToProcess.Peek();
					
					// Sends Amount to the leaderboard named by ID. The callback removes this entry
					// only on success.
					PlayGamesPlatform.Instance.ReportScore(data.Amount,data.ID,LeaderboardReportedCallback);
				}	
			}
		}
		#endregion
		
		public void ProcessBacklog()
		{
			ProcessAchievements();
			ProcessLeaderboards();
		}
		
		public void ShowAchievementUI()
		{
			if ( PlayGamesPlatform.Instance.IsAuthenticated() )
			{
				PlayGamesPlatform.Instance.ShowAchievementsUI();
			}
			else
			{
				// When not signed in, this starts an interactive login instead of showing the UI.
				Login();
			}
		}

		public void ResetAchievements()
		{

		}

		
	}
}
