// Stand-in for the Unity engine's Debug: log lines go to Debug.logHandler (by default printed to the console).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>Receives every log line; replace it to capture the log (the default prints to standard output).</summary>
		public static Action<LogType, string> logHandler = DefaultHandler;

		public static bool isDebugBuild { get; set; }

		static void DefaultHandler(LogType type, string message)
		{
			Console.Out.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
		}

		static void Write(LogType type, string message)
		{
			var h = logHandler;
			if (h != null) h(type, message);
		}

		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogException(Exception exception) => Write(LogType.Exception, exception?.ToString() ?? "Null");
		public static void Break() { }
	}
}
