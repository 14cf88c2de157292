/*
 * Drives the game through HostRun with command scripts on the default Android platform and on iOS,
 * then checks the lines the host prints for PlayGames, GameCenter and iCloud calls and the dumps
 * each "show" command prints, picked by position with HostRun.Shown. Cloud saves land as files
 * under the data folder's cloud/gpg or cloud/icloud folder, so tests can count them or copy them
 * between data folders. The later tests build the social classes directly through
 * SignedInGooglePlay or a SpectrumGameCenterManager and read their output through HostRun.Capture.
 * Tests that change process-wide statics such as Application.internetReachability or
 * IOSNativeSettings put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teltafen.Spectrum;
using UnityEngine;
using Xunit;

namespace Spectrum.Tests
{
	/// <summary>
	/// Sign-in, achievements, leaderboards and cloud saves on Android (Google Play) and iOS (Game
	/// Center, iCloud), through the host; then the rules of the social classes as the game joins them.
	/// </summary>
	public class SocialTests
	{
		/// <summary>
		/// Opens Tutorial level 1 and taps 1,1; later asserts expect this one play to give 3 stars
		/// and the achievements achievement.levels.1 and achievement.stars.3.
		/// </summary>
		private const string Level1 = "call GoToPacks;press Tutorial;press Level 1;tap 1 1;wait 1;";

		[Fact]
		public void SignsInToGooglePlay()
		{
			// The two toggles sign out and then back in, with a show after each, giving shows 1
			// and 2.
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToFiles;show;call UIFiles.ToggleGooglePlay;show;call UIFiles.ToggleGooglePlay;show");

			// The silent sign-in is printed before the output of the first command.
			Assert.StartsWith("PlayGames: signed in (silent)\n", output);
			Assert.Contains("google play: connected\n  upload, download, merge: enabled", HostRun.Shown(output, 0));
			Assert.Contains("google play: Connect\n  upload, download, merge: disabled", HostRun.Shown(output, 1));
			Assert.Contains("google play: connected\n  upload, download, merge: enabled", HostRun.Shown(output, 2));
		}

		[Fact]
		public void SavesGamesToGooglePlay()
		{
			string data = HostRun.NewData();
			// Shows in order: download with nothing uploaded (0), the upload prompt (1), its
			// result (2), Ready after Ok (3), Ready after a cancelled download (4), packs after a
			// reset (5), packs after downloading again (6).
			string output = HostRun.Run(data, "call GoToFiles;call UIFiles.Download;call UIFiles.Confirm;show;call UIFiles.Ok;" + Level1
				+ "call GoToFiles;call UIFiles.Upload;show;call UIFiles.Confirm;show;call UIFiles.Ok;show;call UIFiles.Download;call UIFiles.Cancel;show;"
				+ "call GoToSettings;call UISettings.ShowReset;wait 1;call UISettings.ConfirmReset;wait 1;call GoToPacks;wait 1;show;"
				+ "call GoToFiles;call UIFiles.Download;call UIFiles.Confirm;call UIFiles.Ok;call GoToPacks;wait 1;show");

			Assert.Contains("message: Couldn't complete request. Please try again later.", HostRun.Shown(output, 0));
			Assert.Contains("message: Are you sure you want to upload your current progress to the cloud?", HostRun.Shown(output, 1));
			Assert.Contains("status: Result\n  message: Request completed!", HostRun.Shown(output, 2));
			// A single upload leaves exactly one file in the Google Play cloud folder.
			Assert.Single(Directory.GetFiles(Path.Combine(data, "cloud", "gpg")));
			Assert.Contains("status: Ready", HostRun.Shown(output, 3));
			Assert.Contains("status: Ready", HostRun.Shown(output, 4));
			// Between the cancel and the settings screen no PlayGames call is made, so cancelling
			// a download sends no request.
			Assert.DoesNotContain("PlayGames", output.Split("> call UIFiles.Cancel\n")[1].Split("> call GoToSettings")[0]);
			Assert.Contains("Tutorial: Name=Tutorial, Stars=0/30", HostRun.Shown(output, 5));
			Assert.Contains("Tutorial: Name=Tutorial, Stars=3/30", HostRun.Shown(output, 6));
		}

		[Fact]
		public void MergeKeepsTheHigherScores()
		{
			string cloud = HostRun.NewData();
			string local = HostRun.NewData();
			string unlocked = "call GoToPacks;press Tutorial;press Level 2;";
			// Both runs turn level locking off so that Level 2 and Level 3 can be opened out of
			// order; this run uploads its progress.
			HostRun.Run(cloud, unlocked + "tap 1 1;wait 1;call GoToLevels;wait 1;press Level 1;tap 1 1;wait 1;call GoToFiles;call UIFiles.Upload;call UIFiles.Confirm",
				"--option", "EnableLevelLocking=false");
			// This run keeps its progress local only and plays the same levels with different
			// taps, reaching 5 stars before the merge.
			HostRun.Run(local, unlocked + "tap 1 0;tap 0 1;wait 1;call GoToLevels;wait 1;press Level 3;tap 1 1", "--option", "EnableLevelLocking=false");
			// Copying the other run's upload into this data folder makes it this run's cloud save,
			// so the merge combines the two runs' progress and the total rises from 5 to 9 stars.
			Directory.CreateDirectory(Path.Combine(local, "cloud", "gpg"));
			foreach (string file in Directory.GetFiles(Path.Combine(cloud, "cloud", "gpg")))
				File.Copy(file, Path.Combine(local, "cloud", "gpg", Path.GetFileName(file)));

			string output = HostRun.Run(local, "call GoToPacks;wait 1;show;call GoToFiles;call UIFiles.Merge;call UIFiles.Confirm;show;call UIFiles.Ok;call GoToPacks;wait 1;show");

			Assert.Contains("Tutorial: Name=Tutorial, Stars=5/30", HostRun.Shown(output, 0));
			Assert.Contains("message: Request completed!", HostRun.Shown(output, 1));
			Assert.Contains("Tutorial: Name=Tutorial, Stars=9/30", HostRun.Shown(output, 2));
		}

		[Fact]
		public void ReportsAchievementsAndLeaderboardsToGooglePlay()
		{
			string data = HostRun.NewData();
			// Eighteen blue taps and one red tap on tile 1,1 lead to the report of
			// achievement.bulbs.10 together with the first level's achievements.
			string output = HostRun.Run(data, "call GoToPacks;press Tutorial;press Level 1;set UIControls.BlueColor true;"
				+ string.Concat(Enumerable.Repeat("tap 1 1;", 18)) + "set UIControls.RedColor true;tap 1 1;wait 1;call GoToTrophy");
			// An empty script on the same data folder only launches again, so the equality check
			// below covers everything printed at start-up: sign-in, then the saved progress
			// reported again in a different order.
			string again = HostRun.Run(data, "");

			// On a first launch with no progress, a score of 0 is reported to both leaderboards
			// right after sign-in.
			Assert.StartsWith("PlayGames: signed in (silent)\nPlayGames: ReportScore 0 to leaderboard.stars\nPlayGames: ReportScore 0 to leaderboard.levels\n", output);
			Assert.Contains("> tap 1 1\nNGUI: PlaySound ClipOn volume 0.8\nPlayGames: ReportProgress 100 to achievement.bulbs.10\n"
				+ "PlayGames: ReportProgress 100 to achievement.levels.1\nPlayGames: ReportProgress 100 to achievement.stars.3\n"
				+ "PlayGames: ReportScore 1 to leaderboard.levels\nPlayGames: ReportScore 3 to leaderboard.stars\n", output);
			Assert.Contains("PlayGames: ShowAchievementsUI achievements: achievement.bulbs.10 100, achievement.levels.1 100, achievement.stars.3 100"
				+ " | leaderboards: leaderboard.levels 1, leaderboard.stars 3", output);
			Assert.Equal("PlayGames: signed in (silent)\nPlayGames: ReportProgress 100 to achievement.levels.1\nPlayGames: ReportProgress 100 to achievement.bulbs.10\n"
				+ "PlayGames: ReportProgress 100 to achievement.stars.3\nPlayGames: ReportScore 3 to leaderboard.stars\nPlayGames: ReportScore 1 to leaderboard.levels\n", again);
		}

		[Fact]
		public void UsesGameCenterAndICloudOnIos()
		{
			string data = HostRun.NewData();
			// The upload status reads Processing at first and Ready after waiting 2.1; the asserts
			// expect no setData line and a request for the save key that finds no data, while the
			// stars stay at 3.
			string output = HostRun.Run(data, Level1 + "call GoToTrophy;call GoToFiles;call UIFiles.Upload;call UIFiles.Confirm;show;wait 2.1;show;"
				+ "call UIFiles.Download;call UIFiles.Confirm;wait 2.1;show;call GoToPacks;wait 1;show", "--platform", "ios");
			string other = HostRun.NewData();
			Directory.CreateDirectory(Path.Combine(other, "cloud", "icloud"));
			// Putting this run's player database under the save name in another folder's iCloud
			// folder lets the second run download it and show the same 3 stars.
			File.Copy(Path.Combine(data, "spectrum-db-player.db"), Path.Combine(other, "cloud", "icloud", GameCentreiCloudConstants.SaveGameName));
			string downloaded = HostRun.Run(other, "call GoToFiles;call UIFiles.Download;call UIFiles.Confirm;wait 2.1;call GoToPacks;wait 1;show", "--platform", "ios");

			Assert.StartsWith("iCloud: init\nGameCenter: signed in\n", output);
			Assert.Contains("GameCenter: SubmitAchievement 100% to achievement.levels.1\nGameCenter: SubmitAchievement 100% to achievement.stars.3\n"
				+ "GameCenter: ReportScore 1 to leaderboard.levels\nGameCenter: ReportScore 3 to leaderboard.stars\n", output);
			// Game Center's records are static in the test process, so other tests' achievements may show too.
			string trophies = output.Split("GameCenter: ShowAchievements ")[1].Split('\n')[0];
			Assert.Contains("achievement.levels.1 100%", trophies);
			Assert.Contains("achievement.stars.3 100%", trophies);
			Assert.EndsWith("| leaderboards: leaderboard.levels 1, leaderboard.stars 3", trophies);
			Assert.Contains("status: Processing", HostRun.Shown(output, 0));
			Assert.Contains("status: Ready", HostRun.Shown(output, 1));
			Assert.DoesNotContain("iCloud: setData", output);
			Assert.Contains("iCloud: requestDataForKey " + GameCentreiCloudConstants.SaveGameName + " (no data)", output);
			Assert.Contains("status: Ready", HostRun.Shown(output, 2));
			Assert.Contains("Tutorial: Name=Tutorial, Stars=3/30", HostRun.Shown(output, 3));
			Assert.Contains("Tutorial: Name=Tutorial, Stars=3/30", HostRun.Shown(downloaded));
		}

		[Fact]
		public void SendsCachedScoresWhenGameCenterSignsIn()
		{
			// Caching is turned on and the network is made unreachable, so the manager's reports
			// are kept rather than sent.
			Application.persistentDataPath = HostRun.NewData();
			IOSNativeSettings.Instance.UseGCRequestCaching = true;
			Application.internetReachability = NetworkReachability.NotReachable;
			SpectrumGameCenterManager manager = null;
			try
			{
				string offline = HostRun.Capture(() =>
				{
					manager = new SpectrumGameCenterManager();
					manager.ReportLeaderboard(new List<LeaderboardData> { new LeaderboardData("leaderboard.stars", 7), new LeaderboardData("leaderboard.levels", 3) });
				});
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				// GameCenterManager.Init runs again once the network is reachable, and the cached
				// scores go out in the order they were reported.
				string online = HostRun.Capture(GameCenterManager.Init);

				Assert.DoesNotContain("ReportScore", offline);
				Assert.Contains("GameCenter: ReportScore 7 to leaderboard.stars\nGameCenter: ReportScore 3 to leaderboard.levels\n", online);
			}
			finally
			{
				// The manager is disposed and the statics are put back, so later tests in the same
				// process do not see caching or an offline network.
				manager?.Dispose();
				IOSNativeSettings.Instance.UseGCRequestCaching = false;
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		[Fact]
		public void RunsOneCloudActionAtATime()
		{
			SpectrumSocialViewModel model = SignedInGooglePlay();

			// A Load is left pending, so the following upload request is ignored: the action stays
			// Load and nothing is printed.
			model.GoogleCloudSaveAction = SpectrumCloudSaveAction.Load;
			string output = HostRun.Capture(() => model.GoogleCloudSaveAction = SpectrumCloudSaveAction.UploadToCloud);

			Assert.Equal(SpectrumCloudSaveAction.Load, model.GoogleCloudSaveAction);
			Assert.Equal("", output);
		}

		[Fact]
		public void LogoutClearsThePendingCloudAction()
		{
			SpectrumSocialViewModel model = SignedInGooglePlay();

			model.GoogleCloudSaveAction = SpectrumCloudSaveAction.Load;
			string output = HostRun.Capture(() =>
			{
				// The logout request clears the pending Load, so the download that follows is
				// accepted and shows its selection prompt; the result still reads Failure.
				model.GoogleLoginState = LoginState.LogoutRequest;
				model.GoogleCloudSaveAction = SpectrumCloudSaveAction.DownloadFromCloud;
			});

			Assert.Contains("PlayGames: \"Select saved game to load\"", output);
			Assert.Equal(SpectrumCloudSaveResult.Failure, model.GoogleCloudSaveResult);
		}

		[Fact]
		public void SendsReportsOneAtATimeAndKeepsAFailedOne()
		{
			SpectrumSocialViewModel model = SignedInGooglePlay();
			try
			{
				Application.internetReachability = NetworkReachability.NotReachable;
				// While offline only the first score is tried, and that attempt fails; the second
				// score waits behind it.
				string offline = HostRun.Capture(() => model.RequestReportLeaderboard(new List<LeaderboardData> { new LeaderboardData("leaderboard.stars", 5), new LeaderboardData("leaderboard.levels", 2) }));
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				// Once online, the failed score is sent first, then the one that waited, then the
				// new one.
				string online = HostRun.Capture(() => model.RequestReportLeaderboard(new List<LeaderboardData> { new LeaderboardData("leaderboard.stars", 6) }));

				Assert.Equal("PlayGames: ReportScore 5 to leaderboard.stars failed (offline)\n", offline);
				Assert.Equal("PlayGames: ReportScore 5 to leaderboard.stars\nPlayGames: ReportScore 2 to leaderboard.levels\nPlayGames: ReportScore 6 to leaderboard.stars\n", online);
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		[Fact]
		public void LoginStateEventsFireOnlyOnAChange()
		{
			SpectrumSocialViewModel model = new SpectrumSocialViewModel();
			List<LoginState> google = new List<LoginState>();
			List<LoginState> gameCentre = new List<LoginState>();
			model.GooglePlayLoginStateEvent += google.Add;
			model.GameCentreLoginStateEvent += gameCentre.Add;

			// Setting the same state twice fires the event only once, and each platform's state
			// has its own event.
			model.GoogleLoginState = LoginState.LoginSuccess;
			model.GoogleLoginState = LoginState.LoginSuccess;
			model.GoogleLoginState = LoginState.LogoutSuccess;
			model.GameCentreLoginState = LoginState.LoginSuccess;
			model.GameCentreLoginState = LoginState.LoginSuccess;

			Assert.Equal(new[] { LoginState.LoginSuccess, LoginState.LogoutSuccess }, google);
			Assert.Equal(new[] { LoginState.LoginSuccess }, gameCentre);
		}

		/// <summary>
		/// The Android social classes joined as the installer joins them, signed in silently, in a new
		/// data folder with no saved game.
		/// </summary>
		private static SpectrumSocialViewModel SignedInGooglePlay()
		{
			HostRun.NewProcess();
			Application.persistentDataPath = HostRun.NewData();
			SpectrumSocialViewModel model = new SpectrumSocialViewModel();
			SpectrumSocialManager social = new SpectrumSocialManager(new GooglePlayManager(new GooglePlayCloudSaveManager(null, null)), model);
			// Initialize runs inside Capture, so its sign-in lines do not reach the calling test's
			// captured output.
			HostRun.Capture(social.Initialize);
			return model;
		}
	}
}
