/*
 * Runs Google Play saved-game uploads and downloads as chains of asynchronous callbacks, driven by
 * one Action field that records which operation is in flight. SavedGameCloudAction starts a chain
 * only when Action is None. An upload goes slot picker, open, DoSave, CommitUpdate,
 * OnSavedGameWritten. A download or merge goes slot picker, open, ReadBinaryData,
 * OnSaveGameLoaded, which hands the bytes to SpectrumDatabase. The callbacks branch on Action
 * rather than on their arguments, so Action must not change until the chain ends, when it returns
 * to None and CloudActionCompletedEvent reports the result. Each step casts Social.Active to
 * PlayGamesPlatform, so the platform must be activated first.
 */
using System;
using System.IO;
using UnityEngine;
using Teltafen.Spectrum;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace Teltafen.Spectrum
{
	// SavedGameCloudAction is set to none and then pulled when an action is required (Authentication/UploadToCloud/...
	public class GooglePlayCloudSaveManager 
	{
		private ISpectrumPlayerDatabaseConstants _playerDBConstants;
		private SpectrumDatabase _database;

		/// <summary>
		/// Current operation, where None means idle. Reset and the completion and failure callbacks
		/// set it back to None so that new requests are accepted again.
		/// </summary>
		SpectrumCloudSaveAction Action;
		
		// Method to indicate we completed our requested
		public event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;
		
		public GooglePlayCloudSaveManager( ISpectrumPlayerDatabaseConstants playerDBconstants, SpectrumDatabase database ) {
			_playerDBConstants = playerDBconstants;	
			_database = database;
			
			Action = SpectrumCloudSaveAction.None;
        }
		
		public void Reset()
		{
			Action = SpectrumCloudSaveAction.None;
		}
		
		// Kicks off Cloud Actions
		public SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action)
		{
			// A request made while another is running starts nothing and returns the busy action.
			// For example, asking for DownloadFromCloud during an upload returns UploadToCloud. A
			// request for None when idle matches no case and returns None.
			if ( Action == SpectrumCloudSaveAction.None)
			{				
				Action = action;
			
				switch(action)
				{
					case SpectrumCloudSaveAction.UploadToCloud:
						UploadToCloud();
						break;
					
					case SpectrumCloudSaveAction.DownloadFromCloud:
					case SpectrumCloudSaveAction.Merge:
						
						LoadFromCloud();
						break;					
				}
			}
				
			// SpectrumSocialManager stores this value back into the view model's
			// GoogleCloudSaveAction.
			return Action;
		}
		
		#region Upload To Cloud
		
		//Kicks off UploadToCloud for Google Play Implementation
		private void UploadToCloud()
		{				
				PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
			    // The picker shows up to 5 slots, and the two true flags allow creating a new slot
			    // and deleting slots. OnSaveGameSlotSelected supplies a name when the chosen
			    // slot's filename is empty.
			    platform.SavedGame.ShowSelectSavedGameUI("Save game progress",
			                                             5,
			                                             true,
			                                             true,
			                                             OnSaveGameSlotSelected);					
		}
		
		//Delegate for Opening Access to Google Play saved Slots
		void OnSaveGameSlotSelected(SelectUIStatus status, ISavedGameMetadata game)
		{			
			Debug.Log("opening saved game:  " + game);
			
			if(status == SelectUIStatus.SavedGameSelected)
			{
				Debug.Log("SelectUIStatus.SavedGameSelected");
				
				string slotName = game.Filename;
				
				switch(Action)
				{
				
					case SpectrumCloudSaveAction.UploadToCloud:

						Debug.Log("UploadToCloud");
						
						// An empty or null filename gets a name made of "save" followed by the
						// 64-bit value of DateTime.Now.ToBinary(), so the name comes from the
						// current local time.
						if( (slotName== null) || (slotName.Length==0) )
						{						
							slotName = "save" + DateTime.Now.ToBinary();
							Debug.Log(slotName);
						}

						Debug.Log(slotName);

					    PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
					    // UseUnmerged has the library resolve any pending conflict automatically.
					    // The result arrives at OnSavedGameOpened, which sees UploadToCloud and
					    // calls DoSave.
					    platform.SavedGame.OpenWithAutomaticConflictResolution(slotName,
					                                                           DataSource.ReadCacheOrNetwork,
					                                                           ConflictResolutionStrategy.UseUnmerged,
					                                                           OnSavedGameOpened);
						break;
						
					case SpectrumCloudSaveAction.DownloadFromCloud:
					case SpectrumCloudSaveAction.Merge:
						
						platform = (PlayGamesPlatform) Social.Active;
					    platform.SavedGame.OpenWithAutomaticConflictResolution(slotName,
					                                                           DataSource.ReadCacheOrNetwork,
					                                                           ConflictResolutionStrategy.UseOriginal,
					                                                           OnSavedGameOpened);
						break;
				}
			}
			else
			{
				// A cancelled picker or an error ends the chain here. Action returns to None
				// before the event fires, so a handler can start another request at once.
				Debug.LogWarning ("Error selecting save game: " + status); 
				Action = SpectrumCloudSaveAction.None;
				CloudActionCompletedEvent(SpectrumCloudSaveResult.Failure);
			}
			
		}
		
		//Delegate for processing the callback from Opening Access
		public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
			Debug.Log ("OnSavedGameOpened");
			
		    if (status == SavedGameRequestStatus.Success) {
				
				// Reached only after a successful open. Action decides whether the opened slot is
				// written or read.
				switch(Action)
				{
					case SpectrumCloudSaveAction.UploadToCloud:
						DoSave(game);
				        break;
						
					case SpectrumCloudSaveAction.DownloadFromCloud:
					case SpectrumCloudSaveAction.Merge:
						
						PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
						// The read result goes to OnSaveGameLoaded, which still needs Action to
						// choose between replacing and merging.
						platform.SavedGame.ReadBinaryData(game,OnSaveGameLoaded);
						break;
				}
				
		    } 
			else
			{
		        // handle error
		        Debug.LogWarning ("Error opening game: " + status);
				Action = SpectrumCloudSaveAction.None;
				if ( CloudActionCompletedEvent != null)
				{
					CloudActionCompletedEvent(SpectrumCloudSaveResult.Failure);
				}
		    }
		}
		
		//Save a new GooglePlay SaveSlot with the contents of the Spectrum.db
        private void DoSave(ISavedGameMetadata game) {
        		        
            Debug.Log ("Saving to " + game);
			
			// The whole player database file becomes the slot's contents. It is read from the path
			// given by the player DB constants.
			byte[] data = File.ReadAllBytes(_playerDBConstants.GetPlayerDBPath());
			
			if ( data == null)
			{
				OnSavedGameWritten(SavedGameRequestStatus.BadInputError,null);
			}

			TimeSpan totalTime;
			// If TotalTimePlayed does not parse, TryParse leaves totalTime as TimeSpan.Zero. The
			// slot then records zero played time and the save goes ahead.
			TimeSpan.TryParse(_database.GetProfile().TotalTimePlayed,out totalTime);
			
			// The description is stamped with the local save time, and the played time comes from
			// the profile.
			SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
													.WithUpdatedDescription("Saved Game at " + DateTime.Now)
				 .WithUpdatedPlayedTime(totalTime).Build();
						
			PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
			platform.SavedGame.CommitUpdate(game,
			                                updatedMetadata,
			                                data,
			                                OnSavedGameWritten);
        }
		
		//Final step of UploadToCloud...
		public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
			// Cleared before the event is raised, as in the other terminal callbacks, so a handler
			// sees the manager idle.
			Action = SpectrumCloudSaveAction.None;
        	if (status == SavedGameRequestStatus.Success) 
			{				
            	Debug.Log ("File Saved");
				CloudActionCompletedEvent(SpectrumCloudSaveResult.Success);
       		} else 
			{
           	 	Debug.Log ("Save Failed");
				CloudActionCompletedEvent(SpectrumCloudSaveResult.Failure);			
       		}
       
		}
		
		#endregion
		
		#region Download From Cloud
		
		//Kicks off DownloadFromCloud and Merge 
		public void LoadFromCloud() {
		   
           	Debug.Log("Loading game progress from the cloud.");
		 
			PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
		    // Load version of the picker: up to 4 slots, and creating a new slot is disabled
		    // (false), so only an existing save can be chosen. Deleting is still allowed.
		    platform.SavedGame.ShowSelectSavedGameUI("Select saved game to load",
		                                             4,
		                                             false,
		                                             true,
		                                             OnLoadGameSlotSelected);
		}
		
    	//Called after the Load selection (Same fucntion used for Save is not reuasable 
		void OnLoadGameSlotSelected(SelectUIStatus status, ISavedGameMetadata game)
		{
			Debug.Log("opening saved game:  " + game);
			if(status == SelectUIStatus.SavedGameSelected)
			{
				string slotName = game.Filename;
				
				// Step 3: Load saved game file using OpenWithAutomaticConflictResolution
				//         It will pick up any pending conflicts and merge all 
				//         the data into the saved game object.
				
				PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
				// Both DownloadFromCloud and Merge open the chosen slot here and continue in
				// OnSavedGameOpened.
				platform.SavedGame.OpenWithAutomaticConflictResolution(slotName,
				                                                       DataSource.ReadCacheOrNetwork,
				                                                       ConflictResolutionStrategy.UseUnmerged,
				                                                       OnSavedGameOpened);
			}
			else
			{
				Debug.LogWarning ("Error selecting save game: " + status); 
				Action = SpectrumCloudSaveAction.None;
				CloudActionCompletedEvent(SpectrumCloudSaveResult.Failure);
			}

		}
		
		//Final Step of Load from CLoud.  
		public void OnSaveGameLoaded(SavedGameRequestStatus status, byte[] data) {

			Debug.Log("GooglePlayCloudSaveManager:OnSavedGameDataRead");

			// Starts as Success, so a successful read with null or empty data leaves the database
			// untouched and still reports Success.
			SpectrumCloudSaveResult result = SpectrumCloudSaveResult.Success;
			
		    if (status == SavedGameRequestStatus.Success) {
				
				Debug.Log("cloud load sucess");
				
		        // handle reading or writing of saved game.
				if( (data  != null) && (data.Length > 0) )
				{
				
					// DownloadFromCloud passes the cloud bytes to ReplaceDatabase, and Merge
					// passes them to ResolveDatabaseMerge.
					switch(Action)
					{
					    case SpectrumCloudSaveAction.DownloadFromCloud:
							 _database.ReplaceDatabase(data);
							break;
							
						case SpectrumCloudSaveAction.Merge:
							 _database.ResolveDatabaseMerge(data);
							break;
					}								
				}								
		    } 
			else
			{
		        // handle error
				Debug.Log("cloud Load failed");
				result = SpectrumCloudSaveResult.Failure;
		    }
			
			// Reset on every outcome of the read so the manager accepts the next request.
			Action = SpectrumCloudSaveAction.None;
			if ( CloudActionCompletedEvent != null)
			{
				Debug.Log("GooglePlayCloudSaveManager:CloudActionCompletedEvent");
				CloudActionCompletedEvent(result);
			}			
		}
		
		#endregion		
	}
}
