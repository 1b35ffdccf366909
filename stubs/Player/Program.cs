// Stand-in for the Unity player's executable: boots the game, runs frames at the target frame rate, and reads typed
// device commands from standard input between frames (`frames N`, `tap NAME [N]`, `click UNIQUE LOCAL [VALUE]`, `dialog N`,
// `type NAME TEXT`, `flick NAME`, `hold NAME N`, `drag NAME VALUE`, `touch NAME`, `webview [PATH]`, `screens`, `dump`, `quit`); Debug.Log
// output goes to standard output. It stops at `quit`, at the end of its input, or as the app does when the game calls
// Application.Quit.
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
				while (!Application.isQuitRequested && commands.TryTake(out string line))
					if (!Run(host, line)) return 0;
				if (Application.isQuitRequested) {
					// the app quits as on a device: OnApplicationQuit to every script
					PlayerLoop.SendApplicationQuit();
					return 0;
				}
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
				// tap NAME N: the Nth of several objects so named (dump numbers them)
				int last = words.Length > 1 ? words[1].LastIndexOf(' ') : -1;
				bool tapped = last > 0 && int.TryParse(words[1].Substring(last + 1), out int nth) ? host.Tap(words[1].Substring(0, last).Trim(), nth) : words.Length > 1 && host.Tap(words[1]);
				if (!tapped) Console.WriteLine("no button " + (words.Length > 1 ? words[1] : ""));
				break;
			case "click":
				string[] ids = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
				if (ids.Length >= 2 && int.TryParse(ids[0], out int unique) && int.TryParse(ids[1], out int local))
					host.Click(unique, local, ids.Length > 2 && int.TryParse(ids[2], out int value) ? value : 0);
				else Console.WriteLine("click UNIQUE LOCAL [VALUE]");
				break;
			case "dialog":
				if (words.Length < 2 || !int.TryParse(words[1], out int button) || !host.ClickDialogButton(button)) Console.WriteLine("no dialog button " + (words.Length > 1 ? words[1] : ""));
				break;
			case "type":
				string[] input = words.Length > 1 ? words[1].Split(' ', 2) : new string[0];
				if (input.Length < 1 || !host.Type(input[0], input.Length > 1 ? input[1] : "")) Console.WriteLine("no input " + (input.Length > 0 ? input[0] : ""));
				break;
			case "flick":
				if (words.Length < 2 || !host.Flick(words[1])) Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
				break;
			case "hold":
				string[] hold = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
				if (hold.Length < 2 || !int.TryParse(hold[1], out int held)) Console.WriteLine("hold NAME N");
				else if (!host.Hold(hold[0], held)) Console.WriteLine("no object " + hold[0]);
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
				// the open web page follows a link back to the game, such as /jump/4; with none, its own close button
				if (words.Length > 1) { WebView.Navigate(words[1]); host.Frames(1); }
				else host.CloseWebView();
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
				Console.WriteLine("commands: frames N | tap NAME [N] | click UNIQUE LOCAL [VALUE] | dialog N | type NAME TEXT | flick NAME | hold NAME N | drag NAME VALUE | touch NAME | webview [PATH] | screens | dump | quit");
				break;
			}
			return true;
		}
	}
}
