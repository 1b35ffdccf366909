// Stand-in for the Unity player's executable: boots the game and reads typed device commands from standard input
// (`frames N`, `tap NAME`, `dump`, `quit`); Debug.Log output goes to standard output.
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
				case "dump":
					Console.Write(PlayerHost.Dump());
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: frames N | tap NAME | dump | quit");
					break;
				}
			}
			return 0;
		}
	}
}
