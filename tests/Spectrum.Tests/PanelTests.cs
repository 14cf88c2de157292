/*
 * Each test drives the console host through HostRun with a semicolon-separated command script,
 * then checks the printed text, mostly the section after each show, picked by its index from 0.
 * Some tests pass one data folder to two runs to check that settings and progress persist.
 * DebugKeysAndTraceReachTheEventBus builds the scene itself, so it can register a bus handler
 * before any key is sent, and feeds it one command at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spectrum.Host;
using Teltafen;
using Teltafen.Spectrum;
using UnityEngine;
using Xunit;

namespace Spectrum.Tests
{
	/// <summary>
	/// Settings, credits, the back key, the menu title, the debug panel and the dummy panel scene.
	/// </summary>
	public class PanelTests
	{
		[Fact]
		public void SettingsToggleMusicAndEffects()
		{
			// The same folder goes to the second run below, so the settings saved in this run are
			// what that run reads back.
			string data = HostRun.NewData();
			string output = HostRun.Run(data,
				"call GoToSettings;show;set UISettings.Music false;set UISettings.Effects false;"
				+ "call GoToPacks;press Tutorial;press Level 1;tap 1 1;call GoToSettings;show;call ExitSettings;show");

			// Show 0 is the settings panel before any change, where both sound settings start on.
			Assert.Contains("music: True, effects: True, reset allowed: True", HostRun.Shown(output, 0));
			// Turning music off prints the audio stop straight after the echo of the set command.
			Assert.Contains("> set UISettings.Music false\nAudioSource: Stop Music\n", output);
			// With effects off, nothing from the tap in the level onward plays an NGUI sound.
			Assert.DoesNotContain("NGUI: PlaySound", output.Substring(output.IndexOf("> tap 1 1")));
			// Show 1 is settings opened in the middle of a level, where resetting is not offered.
			Assert.Contains("reset allowed: False", HostRun.Shown(output, 1));
			// ExitSettings from there returns to the game panel, number 4, not to the menu.
			Assert.Contains("panel: 4 (Game)", HostRun.Shown(output, 2));

			// A new run on the same folder reads both settings back as off, and no music starts.
			string again = HostRun.Run(data, "call GoToSettings;show");
			Assert.Contains("music: False, effects: False", HostRun.Shown(again));
			Assert.DoesNotContain("Play Music", again);
		}

		[Fact]
		public void ResetsProgressOnlyAfterConfirm()
		{
			// Both Sunrise levels solved: Sunrise has its stars and Mirrors is unlocked.
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToPacks;press Sunrise;press Level 1;set UIControls.BlueColor true;tap 0 2;set UIControls.RedColor true;tap 2 1;tap 3 3;wait 1;"
				+ "call GoToLevels;wait 1;press Level 2;set UIControls.BlueColor true;tap 0 0;tap 2 1;set UIControls.RedColor true;tap 0 3;tap 3 1;wait 1;"
				+ "call GoToMenu;call GoToSettings;call UISettings.ShowReset;wait 1;call UISettings.CancelReset;wait 1;call ExitSettings;call GoToPacks;show;"
				+ "call GoToMenu;call GoToSettings;call UISettings.ShowReset;call UISettings.ConfirmReset;wait 1;call ExitSettings;call GoToPacks;show;"
				+ "press Sunrise;show;press Level 1;set UIControls.BlueColor true;tap 0 2;set UIControls.RedColor true;tap 2 1;tap 3 3");

			// Show 0 comes after the cancelled reset, so the solved progress is still there.
			string kept = HostRun.Shown(output, 0);
			Assert.Contains("Sunrise: Name=Sunrise, Stars=6/6, Unlocked=True", kept);
			Assert.Contains("Mirrors: Name=Mirrors, Stars=0/9, Unlocked=True", kept);
			// Show 1 comes after the confirmed reset: stars drop to zero and the packs after
			// Sunrise lock again.
			string reset = HostRun.Shown(output, 1);
			Assert.Contains("Sunrise: Name=Sunrise, Stars=0/6, Unlocked=True", reset);
			Assert.Contains("Mirrors: Name=Mirrors, Stars=0/9, Unlocked=False", reset);
			Assert.Contains("Prism: Name=Prism, Stars=0/6, Unlocked=False", reset);
			// Show 2 lists Sunrise's levels after the reset, where only level 1 is open.
			Assert.Contains("Level 1: Number=1, Rating=0, Unlocked=True", HostRun.Shown(output, 2));
			Assert.Contains("Level 2: Number=2, Rating=0, Unlocked=False", HostRun.Shown(output, 2));
			// Seven bulbs before the reset and three after it: the count starts again, short of ten.
			Assert.DoesNotContain("achievement.bulbs", output);
		}

		[Fact]
		public void MissingSettingDefaultsToOn()
		{
			string data = HostRun.NewData();
			Application.persistentDataPath = data;
			// Only the music key is stored, as 0; with no effects key stored, the assertion
			// expects effects to read as on.
			PlayerPrefs.SetInt("Spectrum_Settings_Music", 0);

			string output = HostRun.Run(data, "call GoToSettings;show");

			Assert.Contains("music: False, effects: True", HostRun.Shown(output));
		}

		[Fact]
		public void CreditsOpenLinks()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"call GoToCredits;show;call UICredits.GoToTwitter;call UICredits.GoToFacebook;call UICredits.GoToHomepage;call UICredits.GoToEmail");

			// Credits is panel 7.
			Assert.Contains("panel: 7 (Credits)", HostRun.Shown(output));
			Assert.Contains("Application: OpenURL https://example.com/twitter\n", output);
			Assert.Contains("Application: OpenURL https://example.com/facebook\n", output);
			Assert.Contains("Application: OpenURL https://example.com/\n", output);
			// The mail link is matched by pattern: the subject is an encoded reply prefix and two
			// words, and the body is percent-encoded.
			Assert.Matches(@"Application: OpenURL mailto:support@example\.com\?subject=RE%3A%20\w+%20\w+&body=Enter%20your%20message%20here\.\n", output);
		}

		[Fact]
		public void BackKeyOnEachPanel()
		{
			string output = HostRun.Run(HostRun.NewData(),
				"key Escape;show;call GoToPacks;press Tutorial;key Escape;show;key Escape;show;"
				+ "call GoToPacks;press Tutorial;press Level 1;call UIControls.ShowHelp;key Escape;show;tap 1 1;wait 1;call GoToResults;key Escape;show;key Escape;show;"
				+ "call GoToMenu;call GoToSettings;key Escape;show;call GoToCredits;key Escape;show");

			// Escape on the menu plays the exit sound and sends the Android activity to the back
			// instead of changing panel.
			Assert.Contains("> key Escape\nNGUI: PlaySound AudioClipExit volume 0.8\nAndroid: com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(true)\n", output);
			// In order: menu stays; levels go back to packs; packs to menu; the game with help
			// open stays in the game; results go back to the game; the game goes to levels;
			// settings and credits both go to the menu.
			string[] panels = { "1 (Menu)", "2 (Packs)", "1 (Menu)", "4 (Game)", "4 (Game)", "3 (Levels)", "1 (Menu)", "1 (Menu)" };
			for (int i = 0; i < panels.Length; i++)
				Assert.Contains("panel: " + panels[i], HostRun.Shown(output, i));
			// In the game with help open, Escape closes the help and keeps the panel.
			Assert.DoesNotContain("help shown", HostRun.Shown(output, 3));

			// Files: the back key waits while a request runs (the iOS request takes 2 s).
			string files = HostRun.Run(HostRun.NewData(),
				"call GoToFiles;call UIFiles.Upload;call UIFiles.Confirm;key Escape;show;wait 3;key Escape;show", "--platform", "ios");
			// While the upload is still processing, Escape leaves the files panel open.
			Assert.Contains("status: Processing", HostRun.Shown(files, 0));
			Assert.Contains("panel: 8 (Files)", HostRun.Shown(files, 0));
			// After the three-second wait the request has ended, and Escape returns to the menu.
			Assert.Contains("panel: 1 (Menu)", HostRun.Shown(files, 1));
		}

		[Fact]
		public void MenuTitleSweepsColours()
		{
			// Two shows of the menu title, six seconds apart, which the assertions below expect to
			// differ.
			string output = HostRun.Run(HostRun.NewData(), "show;wait 6;show");

			string[] titles = { Title(HostRun.Shown(output, 0)), Title(HostRun.Shown(output, 1)) };
			foreach (string title in titles)
				Assert.Matches(@"^(\[[0-9A-F]{6}\][A-Z]){8} \| (\[[0-9A-F]{6}\][A-Z]){6}$", title);
			Assert.NotEqual(titles[0], titles[1]);
		}

		private static string Title(string shown)
		{
			// Single throws unless exactly one line starts with the title label; the text after
			// the label is returned.
			return shown.Split('\n').Single(l => l.StartsWith("  title: ")).Substring("  title: ".Length);
		}

		[Fact]
		public void DebugPanelShowsAndLogs()
		{
			// BackQuote opens the debug panel, BtnClear empties its log, BtnHide closes it, and
			// five touches open it again.
			string output = HostRun.Run(HostRun.NewData(),
				"show;key BackQuote;press BtnA;press BtnB;press BtnC;show;press BtnClear;show;press BtnHide;show;touches 5;show");

			// Show 0 comes before BackQuote, so the panel is still hidden.
			Assert.DoesNotContain("debug panel shown", HostRun.Shown(output, 0));
			Assert.Contains("debug panel shown, log:\n    Button A pressed\n    Button B pressed\n    Button C pressed", HostRun.Shown(output, 1));
			// After BtnClear the panel stays shown but its log is empty.
			Assert.DoesNotContain("pressed", HostRun.Shown(output, 2));
			Assert.Contains("debug panel shown", HostRun.Shown(output, 2));
			Assert.DoesNotContain("debug panel shown", HostRun.Shown(output, 3));
			Assert.Contains("debug panel shown", HostRun.Shown(output, 4));
		}

		[Fact]
		public void DebugKeysAndTraceReachTheEventBus()
		{
			// Without HostRun.Run, the new-process reset, the platform and the data path are set
			// here by hand before the scene is built.
			HostRun.NewProcess();
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = HostRun.NewData();
			// Built with debug enabled, so the debug controller exists in this scene.
			Scene scene = Scene.Build(new InstallerOptions { EnableDebug = true }, new DebugFlags());

			// The bus keeps every handler, so this one takes only the debug controller's events.
			List<DebugOptions> seen = new List<DebugOptions>();
			GameEvents.Register<SpectrumDebugEventArgs>((sender, args) =>
			{
				if (sender is SpectrumDebugController)
					seen.Add(args.Option);
			});

			string output = HostRun.Capture(() =>
			{
				// Program.Run applies one command line to the already built scene, so the handler
				// above sees every event these keys raise.
				foreach (string line in new[] { "key BackQuote", "key Alpha1", "key Alpha2", "key Alpha3", "key Alpha4", "key Alpha5" })
					Program.Run(scene, line);
				// The test itself is the sender, so the handler above skips this trace, while the
				// panel's log still records the message.
				SpectrumDebugEventArgs.Trace(this, "Traced by a test");
				Program.Run(scene, "show");
				EngineLoop.Broadcast("OnApplicationQuit", null);
			});

			// Six keys yield five events from the controller, in this order.
			Assert.Equal(new[] { DebugOptions.Trace, DebugOptions.TargetSymbol, DebugOptions.LightSymbol, DebugOptions.ColorScheme, DebugOptions.Result }, seen);
			Assert.Contains("debug panel shown, log:\n    Traced by a test\n", output);
		}

		[Fact]
		public void DummySceneSwitchesPanels()
		{
			// --dummy runs the dummy panel scene, in which Alpha1 to Alpha3 switch panels.
			string output = HostRun.Run(HostRun.NewData(), "show;key Alpha1;show;key Alpha2;show;key Alpha3;show", "--dummy");

			string[] panels = { "1 (Menu)", "3 (Levels)", "4 (Game)", "5 (Results)" };
			for (int i = 0; i < panels.Length; i++)
				Assert.Equal("panel: " + panels[i], HostRun.Shown(output, i).TrimEnd());
		}
	}
}
