// Stand-in for the game server and the asset server: the command line start. Prints the base URL on the first line,
// then serves until "quit" is typed or the process is stopped (a closed standard input keeps it serving).
using System;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 0;
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				if (a == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
				else if (a.StartsWith("--port=")) port = int.Parse(a.Substring(7));
				else if (int.TryParse(a, out int p)) port = p;
			}
			using (var host = new GameServerHost())
			{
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
