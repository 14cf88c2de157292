/*
 * Starts the game through HostRun and checks the first screens: the menu and packs with default
 * options, and the first two Tutorial levels on iOS with InjectTiles on. It then tests the map
 * text parser: Parse writes map text, with ';' standing for line breaks, to a new file under
 * Resources and loads it through SpectrumMapDatabase with TextConstants pointing at that asset. In
 * the map text, "/p" lines name a pack, "ID" lines give a map's id, height (HT), width (WD) and
 * star thresholds, the cell rows follow, and "-" separates maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Teltafen.Spectrum;
using Xunit;

namespace Spectrum.Tests
{
	public class StartTests
	{
		[Fact]
		public void OpensOnTheMenuWithTheFirstTwoPacksUnlocked()
		{
			string output = HostRun.Run(HostRun.NewData(), "show;call GoToPacks;show");

			// Removes bracketed six-digit hex tags from the menu text, so that the title matches
			// as two plain words.
			string menu = Regex.Replace(HostRun.Shown(output, 0), @"\[[0-9A-F]{6}\]", "");
			Assert.Matches(@"panel: 1 \(Menu\)\n  title: \w+ \| \w+\n", menu);
			string[] packs = HostRun.Shown(output, 1).Split('\n').Where(l => l.Contains("Stars=")).ToArray();
			Assert.Equal(4, packs.Length);
			Assert.All(packs, p => Assert.Matches(@"Stars=0/\d+", p));
			// Only the first two packs start unlocked and the other two start locked.
			Assert.Equal(new[] { true, true, false, false }, packs.Select(p => p.Contains("Unlocked=True")));
			Assert.DoesNotContain("error", output);
		}

		[Fact]
		public void StartsOnIosWithInjectedTiles()
		{
			string output = HostRun.Run(HostRun.NewData(), "show;call GoToPacks;press Tutorial;press Level 1;show;"
				+ "tap 1 1;call GoToLevels;wait 1;press Level 2;show;tap 1 1;show",
				"--platform", "ios", "--option", "InjectTiles=true");

			Assert.Contains("GameCenter: signed in", output);
			Assert.Contains("panel: 1 (Menu)", HostRun.Shown(output, 0));
			Assert.Contains("Tile 1,1 N: dark", HostRun.Shown(output, 1));
			// Level 2: B,N,B / N,N,RR / B,B,B, and only its nine tiles.
			string second = HostRun.Shown(output, 2);
			// Exactly nine tile lines show that no tiles from level 1 are left on level 2's board.
			Assert.Equal(9, second.Split('\n').Count(l => l.Contains("Tile ")));
			Assert.Contains("Tile 1,2 RR: dark", second);
			Assert.Contains("Tile 1,2 RR: Red pass", HostRun.Shown(output));
			Assert.DoesNotContain("error", output);
		}

		/// <summary>
		/// The parser as the map database uses it, on map text the test writes.
		/// </summary>
		private static Dictionary<string, Dictionary<int, SpectrumMap>> Parse(string text)
		{
			// A GUID in the asset name gives each Parse call its own file, so calls cannot read
			// each other's text.
			string name = "Test/maps-" + Guid.NewGuid().ToString("N");
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text.Replace(";", "\n"));
			return new SpectrumMapDatabase(new SpectrumMapSimpleTextParser(new TextConstants(name))).GetMapIOData().PackDictionary;
		}

		private class TextConstants : SpectrumMapDatabaseConstants, ISpectrumMapDatabaseConstants
		{
			private readonly string _asset;

			public TextConstants(string asset)
			{
				_asset = asset;
			}

			/// <summary>
			/// The class implements the interface again, so calls made through
			/// ISpectrumMapDatabaseConstants reach this method and not the base one it hides.
			/// </summary>
			public new string GetMapDatabaseAsset()
			{
				return _asset;
			}
		}

		[Fact]
		public void AWrongWidthMarkerMakesASquareMap()
		{
			// XX stands where WD should be, so the width comes out equal to the height of 2, and
			// the 3-cell rows are read only up to 2 cells.
			SpectrumMap map = Parse("/pA;ID,0,HT,2,XX,3,3S,1,2S,2;N,N,N;N,N,N")["A"][0];

			Assert.Equal(2, map.Width);
			Assert.Equal("N", map.Data[1, 1]);
		}

		[Fact]
		public void AnIdLineWithoutItsHeightMakesNoMapAndItsRowsAreSkipped()
		{
			// Map 0's ID line has no HT, so map 0 is not made and its N,N row is skipped; only map
			// 1 is kept.
			Dictionary<int, SpectrumMap> pack = Parse("/pA;ID,0;N,N;-;ID,1,HT,1,WD,2,3S,1,2S,1;E,B")["A"];

			Assert.Equal(new[] { 1 }, pack.Keys);
			Assert.Equal("E", pack[1].Data[0, 0]);
		}

		[Fact]
		public void MapsAreKeptAtTheSeparatorTheNextHeaderAndTheEnd()
		{
			Dictionary<string, Dictionary<int, SpectrumMap>> packs =
				Parse("/pA;ID,0,HT,1,WD,1,3S,1,2S,1;N;-;ID,1,HT,1,WD,1,3S,1,2S,1;B;/pB;ID,0,HT,1,WD,1,3S,1,2S,1;E");

			Assert.Equal("N", packs["A"][0].Data[0, 0]);
			Assert.Equal("B", packs["A"][1].Data[0, 0]);
			Assert.Equal("E", packs["B"][0].Data[0, 0]);

			// No separator between two maps, two lines after a map's rows, one map before a header.
			packs = Parse("/pA;ID,0,HT,1,WD,1,3S,1,2S,1;N;ID,1,HT,1,WD,1,3S,1,2S,1;B;-;-;/pB;ID,0,HT,1,WD,1,3S,1,2S,1;E;/pC");

			// The keys are sorted before comparing so that the check does not depend on the
			// dictionary's order.
			Assert.Equal(new[] { 0, 1 }, packs["A"].Keys.OrderBy(k => k));
			Assert.Equal("E", packs["B"][0].Data[0, 0]);
		}
	}
}
