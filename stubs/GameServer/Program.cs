// The game-server stand-in as a program: serves on 127.0.0.1 at the port given as the first
// argument, or by IDOL_SERVER_PORT, until it is stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			string port = args.Length > 0 ? args [0] : Environment.GetEnvironmentVariable ("IDOL_SERVER_PORT");
			using (Server server = Server.Start (port == null ? 0 : int.Parse (port))) {
				Console.WriteLine ("game server stand-in on " + server.url);
				Thread.Sleep (Timeout.Infinite);
			}
		}
	}
}
