using System.Collections.Generic;
using System.Linq;
using Teltafen.Spectrum;
using Xunit;

namespace Spectrum.Tests
{
	/// <summary>
	/// The rules of the board, on tiles the game's tile factory makes from the maps' cell codes,
	/// and the rules of pack locks.
	/// </summary>
	public class RulesTests
	{
		private static string Play(string commands)
		{
			return HostRun.Run(HostRun.NewData(), commands, "--option", "EnableLevelLocking=false", "--option", "EnablePackLocking=false");
		}

		[Fact]
		public void LightRunsStraightUntilABlockedTileAndLitNormalTilesPass()
		{
			// Tutorial level 4: N,N,N / N,B,N / N,N,RR
			string board = HostRun.Shown(Play("call GoToPacks;press Tutorial;press Level 4;tap 1 0;show"));

			Assert.Contains("Tile 0,0 N: Red pass", board);
			Assert.Contains("Tile 2,0 N: Red pass", board);
			Assert.Contains("Tile 1,1 B: grey\n", board);
			Assert.Contains("Tile 1,2 N: dark\n", board);
		}

		[Fact]
		public void MirrorsTurnLightBothWays()
		{
			// Mirrors level 2: RG,N,N,N / N,ML,N,N / N,RG,N,MR / ML,B,N,RB
			string board = HostRun.Shown(Play("call GoToPacks;press Mirrors;press Level 2;tap 1 0;tap 2 0;show"));

			// Rightwards into the left mirror at 1,1 the light turns up to 0,1 and goes no further.
			Assert.Contains("Tile 0,1 N: Red pass", board);
			Assert.Contains("Tile 1,2 N: dark\n", board);
			// Rightwards into the right mirror at 2,3 it turns down to 3,3, a blue circle.
			Assert.Contains("Tile 3,3 RB: Red\n", board);
			Assert.Contains("Tile 1,3 N: dark\n", board);
		}

		[Fact]
		public void ColoursMixAndACircleWantsItsExactColour()
		{
			// Tutorial level 8: RB,N,N,N / B,E,N,E / RRB,N,N,B / N,N,RRB,N
			string output = Play("call GoToPacks;press Tutorial;press Level 8;tap 3 0;show;set UIControls.BlueColor true;tap 2 1;show");

			Assert.Contains("Tile 2,0 RRB: Red\n", HostRun.Shown(output, 0));
			Assert.Contains("Tile 2,0 RRB: Magenta pass", HostRun.Shown(output, 1));
		}

		[Fact]
		public void ALitEmptyTileFailsTheBoard()
		{
			// Sunrise level 1: RB,N,N,N / E,N,N,B / N,N,B,N / N,RR,N,N; its best taps light all but the
			// empty tile at 1,0, which a bulb at 3,0 lights too.
			string output = Play("call GoToPacks;press Sunrise;press Level 1;tap 3 0;tap 2 1;tap 3 3;set UIControls.BlueColor true;tap 0 2;show");

			string board = HostRun.Shown(output);
			Assert.Contains("Tile 1,0 E: Red\n", board);
			Assert.DoesNotContain("next shown", board);
		}

		[Fact]
		public void RatingsFollowTheMapsStarThresholds()
		{
			// Tutorial level 2 (3S 1, 2S 2) with two bulbs; level 4 (3S 2, 2S 3) with four.
			string output = Play("call GoToPacks;press Tutorial;press Level 2;tap 1 0;tap 0 1;call GoToResults;show;wait 1;"
				+ "call GoToLevels;press Level 4;tap 0 1;tap 1 0;tap 1 2;tap 2 1;call GoToResults;show");

			Assert.Contains("result: Awesome!\n  description: Use only 1 bulbs to get the next STAR!\n  stars: 2", HostRun.Shown(output, 0));
			Assert.Contains("result: Good Job!\n  description: Use only 3 bulbs to get the next STAR!\n  stars: 1", HostRun.Shown(output, 1));
		}

		[Fact]
		public void PackLocksOpenTheNextPackThenAllTheRest()
		{
			SpectrumPackLockManager locks = new SpectrumPackLockManager(new DebugFlags { EnablePackLocking = true });
			List<MapPackData> packs = Enumerable.Range(0, 5).Reverse().Select(i => new MapPackData(i, 3, 0, true)).ToList();

			Assert.Equal(new[] { 0, 1 }, locks.CheckInitialUnlock(packs).Select(p => p.ID));
			Assert.Equal(new[] { 2 }, locks.CheckLocks(1, packs).Select(p => p.ID));
			Assert.Equal(new[] { 3, 4 }, locks.CheckLocks(2, packs).Select(p => p.ID));
			Assert.Empty(locks.CheckLocks(3, packs));
			Assert.All(packs, p => Assert.False(p.IsLocked));

			List<MapPackData> open = new SpectrumPackLockManager(new DebugFlags()).CheckInitialUnlock(new List<MapPackData> { new MapPackData(7, 3, 0, true) });
			Assert.False(open.Single().IsLocked);
		}

		[Fact]
		public void CellCodesGiveTheirTiles()
		{
			Assert.Equal(SpectrumTileType.Normal, new SpectrumTileData(0, 0, "N").TileType);
			Assert.Equal(SpectrumTileType.Empty, new SpectrumTileData(0, 0, "E").TileType);
			Assert.Equal(SpectrumTileType.Blocked, new SpectrumTileData(0, 0, "B").TileType);
			SpectrumTileData circle = new SpectrumTileData(2, 3, "RRG");
			Assert.Equal(SpectrumTileType.Required, circle.TileType);
			Assert.Equal(SpectrumColor.Yellow, circle.RequiredColor);
			Assert.Equal("Tile 2,3 RRG", circle.ToString());
			Assert.Equal(SpectrumMirrorType.Left, new SpectrumTileData(0, 0, "ML").MirrorType);
			Assert.Equal(SpectrumMirrorType.Right, new SpectrumTileData(0, 0, "MR").MirrorType);
		}
	}
}
