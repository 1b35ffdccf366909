// Stand-in for the Unity player's executable: boots the game and reads typed device commands from standard input
// (`frames N`, `tap NAME`, `click UNIQUE LOCAL [VALUE]`, `screens`, `dump`, `quit`); Debug.Log output goes to standard output.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-player");
			PlayerHost host = PlayerHost.Boot(data);
			host.Frames(1);
			string line;
			while ((line = Console.ReadLine()) != null) {
				string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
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
				case "screens":
					for (int i = 0; i < SystemManager.getScreenCount(); i++) Console.WriteLine("screen " + SystemManager.getScreenName(i));
					break;
				case "dump":
					Console.Write(PlayerHost.Dump());
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: frames N | tap NAME | click UNIQUE LOCAL [VALUE] | screens | dump | quit");
					break;
				}
			}
			return 0;
		}
	}
}
