using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

		/// <summary>The static state of the game and the stand-ins, read while the game is still up (so that every type
		/// the run touched is initialized), to be set back after it as a new app process would have it.</summary>
		static List<(Type type, FieldInfo[] fields, object[] values)> TouchStatics()
		{
			var list = new List<(Type, FieldInfo[], object[])>();
			foreach (Assembly assembly in new[] { typeof(RootMain).Assembly, typeof(PlayerLoop).Assembly })
				foreach (Type type in assembly.GetTypes()) {
					if (type.ContainsGenericParameters) continue;
					FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral).ToArray();
					if (fields.Length == 0) continue;
					try { list.Add((type, fields, fields.Select(f => f.GetValue(null)).ToArray())); }
					catch (TypeInitializationException) { }
				}
			return list;
		}

		/// <summary>Zeroes the statics and runs each type's static initializer again; a type whose initializer needs the
		/// running game keeps its values. The stand-ins' own read-only tables stay (PlayerLoop.Reset clears the engine).</summary>
		static void ResetStatics(List<(Type type, FieldInfo[] fields, object[] values)> statics)
		{
			foreach (var (type, fields, values) in statics) {
				bool keepInitializer = type.Assembly == typeof(PlayerLoop).Assembly && fields.Any(f => f.IsInitOnly);
				try {
					foreach (FieldInfo field in fields)
						if (!field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					// reflection won't run a type initializer twice: call it through its function pointer
					if (!keepInitializer && type.TypeInitializer != null)
						unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
				} catch (Exception) {
					for (int i = 0; i < fields.Length; i++) if (!fields[i].IsInitOnly) fields[i].SetValue(null, values[i]);
				}
			}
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
			{
				string screens = string.Join(", ", Enumerable.Range(0, SystemManager.getScreenCount()).Select(SystemManager.getScreenName));
				Assert.Fail(what + " did not happen; screens: " + screens + "; requests: " + string.Join(" ", Server.Requests.TakeLast(8)) +
					"; log tail:\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 40))));
			}
		}

		public void Dispose()
		{
			var statics = TouchStatics();
			// The app quits as on a device: OnApplicationQuit, then every object goes with its OnDisable/OnDestroy.
			PlayerLoop.SendApplicationQuit();
			foreach (GameObject root in PlayerLoop.GetRootObjects()) UnityEngine.Object.DestroyImmediate(root);
			PlayerLoop.Reset();
			Server.Dispose();
			ResetStatics(statics);
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		/// <summary>The app quits and starts again as a new process would, in the same data folder, against the same server.</summary>
		public void Reboot()
		{
			var statics = TouchStatics();
			PlayerLoop.SendApplicationQuit();
			foreach (GameObject root in PlayerLoop.GetRootObjects()) UnityEngine.Object.DestroyImmediate(root);
			PlayerLoop.Reset();
			ResetStatics(statics);
			PlayerLoop.gameServer = Server.BaseUrl;
			UnityEngine.Debug.logHandler = (type, text) => { lock (Log) Log.Add(type + ": " + text); };
			PlayerHost.Boot(m_folder);
		}
	}
}
