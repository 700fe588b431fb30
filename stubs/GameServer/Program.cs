// Stand-in for the game's server and its CDN: `GameServer <tcp port> <http port>` (0 = any free port) runs it until killed.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			GameServerHost host = new GameServerHost();
			GameServerHost.Log = Console.Out;
			host.Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? int.Parse(args[1]) : 0);
			Console.WriteLine("tcp " + host.TcpPort);
			Console.WriteLine("http " + host.HttpPort);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
