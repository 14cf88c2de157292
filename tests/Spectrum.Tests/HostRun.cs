using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Spectrum.Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Spectrum.Tests
{
	/// <summary>
	/// Runs the console host in this process as a user would: typed commands in, the screen out.
	/// Each run starts as a new process would: an empty scene and a new Play Games client.
	/// </summary>
	public static class HostRun
	{
		public static string NewData()
		{
			string dir = Path.Combine(Path.GetTempPath(), "spectrum-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string Run(string data, string commands, params string[] args)
		{
			NewProcess();
			Console.SetIn(new StringReader(commands.Replace(";", "\n")));
			return Capture(() => Program.Main(new[] { "--data", data }.Concat(args).ToArray()));
		}

		/// <summary>
		/// What a new process starts with: an empty scene, a new Play Games client, a network.
		/// </summary>
		public static void NewProcess()
		{
			EngineLoop.Reset();
			PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>
		/// What the action prints.
		/// </summary>
		public static string Capture(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		/// <summary>
		/// What the n-th (from 0; negative from the end) "show" printed.
		/// </summary>
		public static string Shown(string output, int n = -1)
		{
			string[] parts = output.Split("> show\n");
			return parts[n < 0 ? parts.Length + n : n + 1].Split("\n> ")[0];
		}
	}
}
