// Stand-in for the game server and the asset server: the command line start (--port N; --assets DIR, served under
// /DownloadData/; --settings FILE, the player's state: GameApi.Settings). Prints the base URL on the first line,
// then serves until "quit" is typed or the process is stopped (a closed standard input keeps it serving).
using System;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 0;
			string assets = null, settings = null;
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				if (a == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (a.StartsWith("--port=")) port = int.Parse(a.Substring(7));
				else if (a == "--assets" && i + 1 < args.Length) assets = args[++i];
				else if (a == "--settings" && i + 1 < args.Length) settings = args[++i];
				else if (int.TryParse(a, out int p)) port = p;
			}
			using (var host = new GameServerHost { AssetFolder = assets })
			{
				if (settings != null) host.Api.Settings(System.IO.File.ReadAllText(settings));
				host.ServeBlankArt();
				host.Log = Console.Error.WriteLine;
				host.Start(port);
				Console.WriteLine(host.BaseUrl);
				Console.Out.Flush();
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					if (line.Trim() == "quit") return 0;
				}
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
			return 0;
		}
	}
}
