using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleRoyale.Tests
{
	/// <summary>
	/// Starts the program as the start program does, with its own data folder, and drives it by
	/// the start program's commands. Restart keeps the folder, as a new start on the same device.
	/// </summary>
	public sealed class Player : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "br-" + Guid.NewGuid().ToString("N"));

		public Player()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
			Start();
		}

		public void Start()
		{
			EnginePlayer.Reset();
			UnityEngine.Purchasing.FakeStore.Reset();
			UnityPlayer.Program.Start();
		}

		public void Restart()
		{
			Start();
		}

		/// <summary>Starts and passes the licence consent as a user does, then waits for the menu.</summary>
		public Player Accepted()
		{
			Run("wait 2");
			Run("click UIMain/licenseAccept/accept");
			Run("wait 2");
			return this;
		}

		public void Run(params string[] lines)
		{
			foreach (string line in lines)
			{
				UnityPlayer.Program.Run(line);
			}
		}

		public string Show()
		{
			return UnityPlayer.Program.Show();
		}

		public void Dispose()
		{
			EnginePlayer.Reset();
			Directory.Delete(folder, true);
		}
	}
}
