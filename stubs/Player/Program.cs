// Stand-in for the Unity player's executable: boots the game, runs frames at the target frame rate, and reads typed
// device commands from standard input between frames (`frames N`, `tap NAME`, `click UNIQUE LOCAL [VALUE]`, `flick NAME`,
// `drag NAME VALUE`, `touch NAME`, `webview [PATH]`, `screens`, `dump`, `quit`); Debug.Log output goes to standard
// output. It stops at `quit` or at the end of its input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
			PlayerHost host = PlayerHost.Boot(data);
			BlockingCollection<string> commands = new BlockingCollection<string>();
			Thread reader = new Thread(() => {
				string read;
				while ((read = Console.ReadLine()) != null) commands.Add(read);
				commands.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			double next = 0;
			while (true) {
				while (commands.TryTake(out string line))
					if (!Run(host, line)) return 0;
				if (commands.IsCompleted) return 0;
				int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
				host.Frames(1);
				next += 1000.0 / fps;
				double wait = next - clock.Elapsed.TotalMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
				else next = clock.Elapsed.TotalMilliseconds;
			}
		}

		static bool Run(PlayerHost host, string line)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			switch (words[0]) {
			case "frames":
				host.Frames(words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1);
				break;
			case "tap":
				if (words.Length < 2 || !host.Tap(words[1])) Console.WriteLine("no button " + (words.Length > 1 ? words[1] : ""));
				break;
			case "click":
				string[] ids = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
				if (ids.Length >= 2 && int.TryParse(ids[0], out int unique) && int.TryParse(ids[1], out int local))
					host.Click(unique, local, ids.Length > 2 && int.TryParse(ids[2], out int value) ? value : 0);
				else Console.WriteLine("click UNIQUE LOCAL [VALUE]");
				break;
			case "flick":
				if (words.Length < 2 || !host.Flick(words[1])) Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
				break;
			case "drag":
				string[] drag = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
				if (drag.Length < 2 || !float.TryParse(drag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float to)) Console.WriteLine("drag NAME VALUE");
				else if (!host.Drag(drag[0], to)) Console.WriteLine("no slider " + drag[0]);
				break;
			case "touch":
				if (words.Length < 2 || !host.Touch(words[1])) Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
				break;
			case "webview":
				// the open web page follows a link back to the game, such as /close
				WebView.Navigate(words.Length > 1 ? words[1] : "/close");
				host.Frames(1);
				break;
			case "screens":
				for (int i = 0; i < SystemManager.getScreenCount(); i++) Console.WriteLine("screen " + SystemManager.getScreenName(i));
				break;
			case "dump":
				Console.Write(PlayerHost.Dump());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: frames N | tap NAME | click UNIQUE LOCAL [VALUE] | flick NAME | drag NAME VALUE | touch NAME | webview [PATH] | screens | dump | quit");
				break;
			}
			return true;
		}
	}
}
