/*
 * These tests play the game end to end by running the host with command scripts and checking the
 * shown text. SolvePack and Tap expand compact tap lists into those commands. Several tests run
 * the host more than once on one data folder to check that ratings, pack stars and play time
 * persist. The merge test opens the player database directly, wiring its connection factory
 * through a DiContainer, to merge the file of another run.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using SQLite.Net.Interop;
using SQLite.Net.Platform.Generic;
using Teltafen.Spectrum;
using Xunit;
using Zenject;

namespace Spectrum.Tests
{
	/// <summary>
	/// Packs, levels, playing, completing a level, results and progress, through the host.
	/// </summary>
	public class PlayTests
	{
		/// <summary>
		/// Split by Options into two host arguments, this turns level locking off.
		/// </summary>
		private const string Unlocked = "--option;EnableLevelLocking=false";

		private static string[] Options(string options)
		{
			// Splitting on ';' lets one constant carry both the --option flag and its value.
			return options.Split(';');
		}

		[Fact]
		public void BrowsesPacks()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;call UIPacks.NextPacks;wait 1;show;call UIPacks.PreviousPacks;wait 1;show;press Prism;show;press Tutorial;show");

			// The second page holds only Rainbow; going back shows the four packs before it.
			Assert.Equal(new[] { "Rainbow" }, Names(HostRun.Shown(output, 0)));
			Assert.Equal(new[] { "Tutorial", "Sunrise", "Mirrors", "Prism" }, Names(HostRun.Shown(output, 1)));
			// Prism is locked in a new folder, as FinishingPacksUnlocksTheNext shows, so pressing
			// it keeps the packs panel.
			Assert.Contains("panel: 2 (Packs)", HostRun.Shown(output, 2));
			Assert.Contains("panel: 3 (Levels)", HostRun.Shown(output, 3));
		}

		private static string[] Names(string shown)
		{
			// The label before the colon of each line holding Name=, for example Sunrise from a
			// line like Sunrise: Name=Sunrise, Stars=0/6.
			return shown.Split('\n').Where(l => l.Contains("Name=")).Select(l => l.Trim().Split(':')[0]).ToArray();
		}

		[Fact]
		public void BrowsesLevels()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Tutorial;show;call UILevels.NextLevels;wait 1;show;press Level 10;show;call UILevels.GoToLastUnlocked;wait 1;show");

			string first = HostRun.Shown(output, 0);
			// The first page lists nine levels, and only level 1 is open.
			Assert.Equal(9, first.Split('\n').Count(l => l.Contains("Number=")));
			Assert.Contains("Level 1: Number=1, Rating=0, Unlocked=True", first);
			Assert.Contains("Level 9: Number=9, Rating=0, Unlocked=False", first);
			// Level 10 is on the next page.
			Assert.Contains("Level 10: Number=10, Rating=0, Unlocked=False", HostRun.Shown(output, 1));
			// Pressing the locked level 10 keeps the levels panel.
			Assert.Contains("panel: 3 (Levels)", HostRun.Shown(output, 2));
			// GoToLastUnlocked goes back to the page holding level 1, the only open level.
			Assert.Contains("Level 1: Number=1", HostRun.Shown(output, 3));
		}

		[Fact]
		public void PlacesAndRemovesBulbs()
		{
			// Tutorial level 4: N,N,N / N,B,N / N,N,RR
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Tutorial;press Level 4;show;tap 0 1;show;tap 0 1;show;set UIControls.BlueColor true;tap 1 0;tap 1 1;tap 2 2;show;"
				+ "call UIControls.ShowHelp;show;call UIControls.HideHelp;call ResetLevel;show", Options(Unlocked));

			Assert.Contains("tip: Light up every single available tile", HostRun.Shown(output, 0));
			string lit = HostRun.Shown(output, 1);
			// No colour was set before the tap, so the bulb is red, the default colour.
			Assert.Contains("bulbs: 1, colour: Red", lit);
			Assert.Contains("Tile 0,1 N: Red bulb Red pass", lit);
			Assert.Contains("Tile 0,2 N: Red pass", lit);
			Assert.Contains("Tile 2,1 N: dark", lit);
			// Tapping the same tile again removes the bulb and the light it gave.
			Assert.Contains("bulbs: 0", HostRun.Shown(output, 2));
			Assert.Contains("Tile 0,2 N: dark", HostRun.Shown(output, 2));
			// Of the three blue taps only the one on the N tile places a bulb; the B and RR tiles
			// take none, and 1,1 stays grey.
			string blue = HostRun.Shown(output, 3);
			Assert.Contains("bulbs: 1, colour: Blue", blue);
			Assert.Contains("Tile 1,0 N: Blue bulb Blue pass", blue);
			Assert.Contains("Tile 1,1 B: grey\n", blue);
			Assert.Contains("help shown", HostRun.Shown(output, 4));
			// ResetLevel clears the bulbs, sets the colour back to red and closes the help.
			string reset = HostRun.Shown(output, 5);
			Assert.Contains("bulbs: 0, colour: Red", reset);
			Assert.DoesNotContain("bulb ", reset.Replace("bulbs:", ""));
			Assert.DoesNotContain("help shown", reset);
		}

		[Fact]
		public void CompletesALevelAndShowsTheResult()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Tutorial;press Level 1;tap 1 1;show;wait 3;show;call GoToResults;show;call ExitResults;show;"
				+ "call GoToResults;call ResetLevel;show;call GoToResults;call NextLevel;show;call GoToLevels;show;call GoToPacks;show");

			// Show 0 comes straight after the solving tap.
			string solved = HostRun.Shown(output, 0);
			Assert.Contains("next shown", solved);
			Assert.Contains("confetti", solved);
			// The confetti's particles end after their lifetime, and the confetti with them.
			Assert.DoesNotContain("confetti", HostRun.Shown(output, 1));
			Assert.Contains("NGUI: PlaySound Clips3", output);
			string result = HostRun.Shown(output, 2);
			Assert.Contains("result: Perfect!\n  description: You got all 3 STARS!\n  stars: 3", result);
			// ExitResults goes back to the game panel.
			Assert.Contains("panel: 4 (Game)", HostRun.Shown(output, 3));
			// ResetLevel from results leaves an empty board.
			Assert.Contains("bulbs: 0", HostRun.Shown(output, 4));
			// NextLevel opens level 2, which shows its own tip.
			Assert.Contains("tip: Light from a light bulb can also travel horizontally", HostRun.Shown(output, 5));
			// Solving level 1 with one tap rates it 3 and opens level 2.
			Assert.Contains("Level 1: Number=1, Rating=3, Unlocked=True", HostRun.Shown(output, 6));
			Assert.Contains("Level 2: Number=2, Rating=0, Unlocked=True", HostRun.Shown(output, 6));
			// The pack total counts level 1's 3 of its 30 stars.
			Assert.Contains("Tutorial: Name=Tutorial, Stars=3/30", HostRun.Shown(output, 7));
		}

		/// <summary>
		/// Commands that solve a pack's levels in order, each with its best taps.
		/// </summary>
		private static string SolvePack(string pack, params string[] levels)
		{
			// Levels are pressed by position from 1. For example, ("Sunrise", "0 2 Blue,2 1 Red")
			// becomes: call GoToPacks; press Sunrise; press Level 1; set UIControls.BlueColor
			// true; tap 0 2; set UIControls.RedColor true; tap 2 1; call GoToLevels; wait 1.
			return "call GoToPacks;press " + pack + ";" + string.Join(";", levels.Select((taps, i) =>
				"press Level " + (i + 1) + ";" + string.Join(";", taps.Split(',').Select(Tap)) + ";call GoToLevels;wait 1"));
		}

		private static string Tap(string tap)
		{
			// Each tap is two numbers and a colour name, split on spaces after trimming; the
			// colour name picks the UIControls toggle set before the tap.
			string[] t = tap.Trim().Split(' ');
			return "set UIControls." + t[2] + "Color true;tap " + t[0] + " " + t[1];
		}

		[Fact]
		public void FinishingPacksUnlocksTheNext()
		{
			string output = HostRun.Run(HostRun.NewData(),
				SolvePack("Sunrise", "0 2 Blue,2 1 Red,3 3 Red", "0 0 Blue,0 3 Red,2 1 Blue,3 1 Red") + ";call GoToPacks;show;"
				+ SolvePack("Mirrors", "0 0 Red", "1 0 Green,1 3 Green,3 2 Blue", "0 0 Green,1 0 Blue,3 3 Blue") + ";call GoToPacks;show;call UIPacks.NextPacks;wait 1;show");

			// Finishing Sunrise opens Mirrors, while Prism stays locked.
			Assert.Contains("Mirrors: Name=Mirrors, Stars=0/9, Unlocked=True", HostRun.Shown(output, 0));
			Assert.Contains("Prism: Name=Prism, Stars=0/6, Unlocked=False", HostRun.Shown(output, 0));
			Assert.Contains("Mirrors: Name=Mirrors, Stars=9/9, Unlocked=True", HostRun.Shown(output, 1));
			// Finishing Mirrors with all 9 stars opens Prism.
			Assert.Contains("Prism: Name=Prism, Stars=0/6, Unlocked=True", HostRun.Shown(output, 1));
			// Rainbow, on the next page, is open too.
			Assert.Contains("Rainbow: Name=Rainbow, Stars=0/6, Unlocked=True", HostRun.Shown(output, 2));
		}

		[Fact]
		public void MirrorsTurnLightAndColoursMix()
		{
			// Mirrors level 1: N,N,MR / B,B,N / B,B,RR. Prism level 1 has a yellow circle at 3,3.
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Mirrors;press Level 1;tap 0 0;show;call GoToPacks;press Prism;press Level 1;"
				+ "set UIControls.GreenColor true;tap 1 3;show;set UIControls.RedColor true;tap 3 1;show",
				"--option", "EnablePackLocking=false");

			string mirror = HostRun.Shown(output, 0);
			Assert.Contains("tip: Mirrors change the direction of light beams", mirror);
			Assert.Contains("Tile 1,2 N: Red pass", mirror);
			Assert.Contains("Tile 2,2 RR: Red pass", mirror);
			Assert.Contains("next shown", mirror);
			// A green beam alone colours the yellow circle at 3,3 green without passing it.
			Assert.Contains("Tile 3,3 RRG: Green\n", HostRun.Shown(output, 1));
			// Adding red mixes with the green into yellow, and the circle passes.
			Assert.Contains("Tile 3,3 RRG: Yellow pass", HostRun.Shown(output, 2));
		}

		[Fact]
		public void KeepsProgressAndPlayTimeAcrossRuns()
		{
			string data = HostRun.NewData();
			// Solves level 2 with two taps, which rates 2, below the one-tap solve used later.
			string worse = "call GoToPacks;press Tutorial;press Level 2;tap 1 0;tap 0 1;call GoToLevels;wait 1";
			// focus false is sent last; the play time read right after this run is already above
			// zero.
			HostRun.Run(data, "call GoToPacks;press Tutorial;press Level 1;tap 1 1;call GoToLevels;wait 1;" + worse + ";focus false");
			TimeSpan paused = PlayTime(data);

			string second = HostRun.Run(data, "call GoToPacks;show;press Tutorial;show;press Level 2;tap 1 1;call GoToLevels;wait 1;show");
			TimeSpan completed = PlayTime(data);
			// Replaying the two-tap solve after the one-tap one keeps rating 3, so the best rating
			// is kept.
			string third = HostRun.Run(data, worse + ";show;call GoToPacks;show");

			Assert.True(paused > TimeSpan.Zero);
			Assert.True(completed > paused);
			// 5/30 is level 1's 3 plus level 2's 2 from the first run.
			Assert.Contains("Tutorial: Name=Tutorial, Stars=5/30, Unlocked=True", HostRun.Shown(second, 0));
			Assert.Contains("Mirrors: Name=Mirrors, Stars=0/9, Unlocked=False", HostRun.Shown(second, 0));
			Assert.Contains("Level 2: Number=2, Rating=2, Unlocked=True", HostRun.Shown(second, 1));
			Assert.Contains("Level 3: Number=3, Rating=0, Unlocked=True", HostRun.Shown(second, 1));
			Assert.Contains("Level 2: Number=2, Rating=3", HostRun.Shown(second, 2));
			Assert.Contains("Level 2: Number=2, Rating=3", HostRun.Shown(third, 0));
			// 6/30 once level 2 has risen to 3.
			Assert.Contains("Tutorial: Name=Tutorial, Stars=6/30", HostRun.Shown(third, 1));
		}

		[Fact]
		public void MergingADownloadedDatabaseKeepsTheHigherScoresAndAddsTheMissing()
		{
			string local = HostRun.NewData();
			string cloud = HostRun.NewData();
			string level1 = "call GoToPacks;press Tutorial;press Level 1;tap 1 1;call GoToLevels;wait 1;";
			HostRun.Run(local, level1 + "press Level 2;tap 1 1;call GoToLevels;wait 1");
			// The cloud run rates level 2 at 2 instead of 3, and also solves level 3, which the
			// local run never plays.
			HostRun.Run(cloud, level1 + "press Level 2;tap 1 0;tap 0 1;call GoToLevels;wait 1;press Level 3;tap 1 1");

			// The database built below reads the local folder's player file through this path.
			UnityEngine.Application.persistentDataPath = local;
			SpectrumPlayerDatabaseConstants constants = new SpectrumPlayerDatabaseConstants();
			DiContainer container = new DiContainer();
			// The container needs the SQLite platform and the database path bound so that
			// Instantiate can fill the connection factory's constructor.
			container.Bind<ISQLitePlatform>().ToSingle<SQLitePlatformGeneric>();
			container.Bind<string>().ToInstance(constants.GetPlayerDBPath());
			SpectrumPlayerDatabase database = new SpectrumPlayerDatabase(constants,
				container.Instantiate<SQLiteFactory<SQLite.Net.SQLiteConnection>>(), new SpectrumPackLockManager(new DebugFlags()));
			// Initialise is given the map data read by the map database.
			database.Initialise(new SpectrumMapDatabase(new SpectrumMapSimpleTextParser(new SpectrumMapDatabaseConstants())).GetMapIOData());

			// The profile is read once before, as the game controller does at the start.
			Assert.Equal(6, database.GetProfile().Score);

			// Merges the cloud file: level 2 keeps the local 3 over the cloud 2, and level 3 comes
			// in from the cloud.
			Assert.True(database.ResolveDatabaseMerge(File.ReadAllBytes(Path.Combine(cloud, "spectrum-db-player.db"))));
			// Pack 0's progress, ordered by level.
			Assert.Equal(new[] { 3, 3, 3 }, database.GetAllPlayerPackProgress(0).OrderBy(p => p.Level).Select(p => p.Score));
			Assert.Equal(9, database.GetPackDataByID(0).TotalProgress);
			PlayerProfileData profile = database.GetProfile();
			// The score rises from 6 to 9 with the added level.
			Assert.Equal(new[] { 9, 0, 2 }, new[] { profile.Score, profile.HighestPack, profile.HighestLevel });
			database.Dispose();
		}

		private static TimeSpan PlayTime(string data)
		{
			// Reads the stored total play time from the first profile row of the run's player
			// file; the connection is closed by the using block.
			using (SQLiteConnection db = new SQLiteConnection(Path.Combine(data, "spectrum-db-player.db")))
				return TimeSpan.Parse(db.Table<PlayerProfileData>().First().TotalTimePlayed);
		}

		[Fact]
		public void TheTutorialTipsEndAfterLevelFive()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Tutorial;press Level 5;show;tap 0 1;set UIControls.BlueColor true;tap 1 2;call GoToResults;call NextLevel;show", Options(Unlocked));

			// Show 0 is level 5, the last to show a tip.
			Assert.Contains("tip: Light both circles", HostRun.Shown(output, 0));
			// Level 6, reached by NextLevel, shows none.
			Assert.DoesNotContain("tip:", HostRun.Shown(output, 1));
		}

		[Fact]
		public void PageAndLevelStepsAreThrottled()
		{
			// Each step right after another without a wait is ignored: PreviousLevels straight
			// after NextLevels, and the second NextLevel.
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Tutorial;call UILevels.NextLevels;call UILevels.PreviousLevels;show;"
				+ "wait 1;call UILevels.PreviousLevels;press Level 1;call NextLevel;call NextLevel;show", Options(Unlocked));

			// Still on the second page, as the immediate PreviousLevels did nothing.
			Assert.Contains("Level 10: Number=10", HostRun.Shown(output, 0));
			// Level 2's tip, so only one NextLevel took effect.
			Assert.Contains("tip: Light from a light bulb can also travel horizontally", HostRun.Shown(output, 1));
		}
	}
}
