// Stand-in for the Unity engine's Application: data paths under the folder set by the start
// (PlayerLoop.SetDataFolder), platform, scene loading (scenes are engine data: a load gives a blank placeholder
// root named as asked), Quit (recorded for the start), OpenURL (recorded only). HasProLicense() answers false.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static string persistentDataPath => PlayerLoop.DataPath("persistent");
		public static string temporaryCachePath => PlayerLoop.DataPath("cache");
		public static string streamingAssetsPath => PlayerLoop.DataPath("StreamingAssets");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor => false;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 30;

		/// <summary>Licence check stays in force: this build has no Pro licence.</summary>
		public static bool HasProLicense() => false;

		/// <summary>URLs the game asked to open (nothing is opened).</summary>
		public static readonly List<string> openedUrls = new List<string>();
		public static void OpenURL(string url) { lock (openedUrls) openedUrls.Add(url); }

		public static bool isQuitRequested { get; internal set; }
		public static void Quit() { isQuitRequested = true; }

		public static string loadedLevelName { get; private set; } = "";

		/// <summary>Replaces the scene: roots not kept by DontDestroyOnLoad are destroyed, then a placeholder root is made.</summary>
		public static void LoadLevel(string name)
		{
			foreach (var root in PlayerLoop.s_roots.ToArray())
				if (!root.m_dontDestroyOnLoad) Object.DestroyImmediate(root);
			LoadLevelAdditive(name);
		}

		public static void LoadLevelAdditive(string name)
		{
			PlayerLoop.placeholderFind = true;
			loadedLevelName = name;
			GameObject.CreatePlaceholder(name, null, false);
		}

		/// <summary>Completes on the next frame.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => PlayerLoop.AddAsync(() => LoadLevelAdditive(name));
		public static AsyncOperation LoadLevelAsync(string name) => PlayerLoop.AddAsync(() => LoadLevel(name));

		internal static void EnsureDir(string path) { if (!Directory.Exists(path)) Directory.CreateDirectory(path); }
	}
}
