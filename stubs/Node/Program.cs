// Stand-in back-end node: one process that plays the name and configuration service, the content
// distributor with its processing and indexing, the status service and the search server.
using System;
using System.Threading;

namespace StandInNode
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2) {
				Console.Error.WriteLine("usage: Node.exe <port> <settings.xml>");
				return 2;
			}
			NodeServer node = new NodeServer(int.Parse(args[0]), args[1], Console.Out);
			node.Start();
			Console.WriteLine("node listening on port " + args[0] + " with settings " + args[1]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
