using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using no.fast.ds.common;
using StandInNode;
using Xunit;

// The tests share one node and the library's process-wide initialization, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>One stand-in node for the whole run, on a free port, printing to Log.</summary>
	public static class TestNode
	{
		/// <summary>
		/// Read before anything calls System.Web: on Mono that replaces the configuration system,
		/// and the application settings read later are empty.
		/// </summary>
		public static readonly AppSettingsReader Settings = new AppSettingsReader();
		public static readonly int Port = FreePort();
		public static readonly StringWriter Log = new StringWriter();

		static TestNode()
		{
			new NodeServer(Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "node.xml"), Log).Start();
		}

		public static string Url
		{
			get { return "http://localhost:" + Port + "/cgi-bin/search"; }
		}

		public static void Init()
		{
			Initializer.Init("localhost:" + Port);
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Waits up to ten seconds for the condition.</summary>
		public static bool Eventually(Func<bool> condition)
		{
			for (int i = 0; i < 200 && !condition(); i++)
				Thread.Sleep(50);
			return condition();
		}
	}
}
