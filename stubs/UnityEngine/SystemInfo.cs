// Stand-in for the Unity engine's SystemInfo, QualitySettings and AndroidJavaClass: fixed device facts. The device
// id is derived from the data folder, so it stays the same for one data folder.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(PlayerLoop.dataFolder))).ToLowerInvariant().Substring(0, 32);
		public static string deviceModel => "Stand-in Device";
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	/// <summary>Java classes are not available: calls return the default value.</summary>
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
		public void Dispose() { }
	}
}
