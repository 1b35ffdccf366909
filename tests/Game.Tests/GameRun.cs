using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>One run of the real program: the server stand-in on 127.0.0.1 and the Player's boot scene, in-process.</summary>
	public sealed class GameRun : IDisposable
	{
		public readonly GameServerHost Server;
		public readonly PlayerHost Host;
		public readonly List<string> Log = new List<string>();
		readonly string m_folder;

		public GameRun(Action<GameServerHost> setup = null)
		{
			Server = new GameServerHost();
			setup?.Invoke(Server);
			Server.Start(0);
			PlayerLoop.gameServer = Server.BaseUrl;
			m_folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			UnityEngine.Debug.logHandler = (type, text) => { lock (Log) Log.Add(type + ": " + text); };
			Host = PlayerHost.Boot(m_folder);
		}

		public T Screen<T>() where T : BaseScreen => SystemManager.getScreen(SystemManager.getScreenId<T>()) as T;

		public bool Alive<T>() where T : BaseScreen => Screen<T>() != null;

		/// <summary>Exceptions the scripts threw (the engine catches and logs them, as Unity does).</summary>
		public List<string> Exceptions { get { lock (Log) return Log.Where(l => l.StartsWith("Exception")).ToList(); } }

		public bool Called(string action) => Server.Requests.Any(r => r.IndexOf(action, StringComparison.OrdinalIgnoreCase) >= 0);

		/// <summary>Runs frames until the condition holds, failing the test with the log's tail when it doesn't.</summary>
		public void Until(Func<bool> condition, int maxFrames, string what)
		{
			if (!Host.RunUntil(condition, maxFrames))
				Assert.Fail(what + " did not happen; log tail:\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 40))));
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			PlayerLoop.gameServer = null;
			Server.Dispose();
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}
	}
}
