// Stand-in for the Unity engine's Resources and AssetBundle. Prefabs and other engine data are not available, so a
// load gives a blank placeholder of the asked type (a GameObject placeholder for prefabs, named after the last path
// segment). A TextAsset is read from the resources folder (PlayerLoop.resourcesFolder, env GAME_RESOURCES):
// the file "<path>" or "<path>.*"; when there is none it is empty.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => Load(path, null);

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string name = Path.GetFileName(path);
			byte[] data = ReadFile(path);
			if (systemTypeInstance == null) systemTypeInstance = data != null ? typeof(TextAsset) : typeof(GameObject);
			return Placeholder(name, systemTypeInstance, data);
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_done = true };

		internal static Object Placeholder(string name, Type type, byte[] data)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return GameObject.CreatePlaceholder(name, null, true);
			if (type == typeof(TextAsset)) return new TextAsset(name, data);
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			try
			{
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			catch (MissingMethodException) { return null; }
		}

		static byte[] ReadFile(string path)
		{
			string root = PlayerLoop.resourcesFolder;
			if (string.IsNullOrEmpty(root)) return null;
			string full = Path.Combine(root, path);
			try
			{
				if (File.Exists(full)) return File.ReadAllBytes(full);
				string dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir)) return null;
				string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
				if (files.Length == 0) return null;
				Array.Sort(files, StringComparer.Ordinal);
				return File.ReadAllBytes(files[0]);
			}
			catch (IOException) { return null; }
		}
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		/// <summary>Stand-in hook: a bundle whose main asset is a blank placeholder of the given type (a prefab by default).</summary>
		public static AssetBundle CreatePlaceholder(string assetName, Type assetType = null) =>
			new AssetBundle { name = assetName, mainAsset = Resources.Placeholder(assetName, assetType ?? typeof(GameObject), null) };

		/// <summary>The bundle data can't be read here: a placeholder bundle with a blank prefab as main asset.</summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => CreatePlaceholder("");

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && mainAsset != null) DestroyImmediate(mainAsset);
		}
	}
}
