// Stand-in for the configuration service client (no.fast.dsinterfaces.configservice and
// no.fast.messages.configservice): every lookup is answered by the stand-in node from node.xml.
using System;
using System.Collections;
using no.fast.messages.configservice;
using no.fast.middleware;

namespace no.fast.dsinterfaces.configservice
{
	public interface IConfig
	{
		IStringSequence GetCollectionList();
		IStringSequence GetClusters();
		IStringSequence GetClusterCollections(string cluster);
		IHost GetContentDistributor();
		IHostSequence GetActiveModuleList(string type);
		string GetCollectionCluster(string collection);
		IHost GetClusterSearchDispatcher(string cluster);
	}

	public static class ConfigFactory
	{
		public static IConfig CreateConfig(string name)
		{
			int status;
			string text = NodeClient.Call("resolve?name=" + Uri.EscapeDataString(name), null, out status);
			if (status == 0)
				throw new FatalException(text);
			if (status != 200)
				throw new ResolveException(text);
			return new Config();
		}
	}

	internal class Config : IConfig
	{
		/// <summary>Asks the node; a refusal or a lost node gives a middleware SystemException.</summary>
		private static string Ask(string query, string name)
		{
			int status;
			string text = NodeClient.Call("config?q=" + query + "&name=" + Uri.EscapeDataString(name), null, out status);
			if (status != 200)
				throw new no.fast.middleware.SystemException(text);
			return text;
		}

		public IStringSequence GetCollectionList() { return new Sequence(Ask("collections", "")); }
		public IStringSequence GetClusters() { return new Sequence(Ask("clusters", "")); }
		public IStringSequence GetClusterCollections(string cluster) { return new Sequence(Ask("clustercollections", cluster)); }
		public IHost GetContentDistributor() { return new Host(Ask("contentdistributor", "")); }
		public IHostSequence GetActiveModuleList(string type) { return new Sequence(Ask("modules", type)); }
		public string GetCollectionCluster(string collection) { return Ask("collectioncluster", collection).Trim(); }
		public IHost GetClusterSearchDispatcher(string cluster) { return new Host(Ask("searchdispatcher", cluster)); }
	}

	/// <summary>The node's answer, one string or host:port a line.</summary>
	internal class Sequence : IStringSequence, IHostSequence
	{
		private string[] lines;

		public Sequence(string text) { lines = NodeClient.Lines(text); }

		public ArrayList GetStrings() { return new ArrayList(lines); }

		public ArrayList GetHosts()
		{
			ArrayList hosts = new ArrayList();
			foreach (string line in lines)
				hosts.Add(new Host(line));
			return hosts;
		}
	}

	internal class Host : IHost
	{
		private string name;
		private int port;

		public Host(string hostPort)
		{
			int colon = hostPort.LastIndexOf(':');
			name = hostPort.Substring(0, colon);
			port = Int32.Parse(hostPort.Substring(colon + 1));
		}

		public string GetName() { return name; }
		public int GetPort() { return port; }
	}
}

namespace no.fast.messages.configservice
{
	public interface IStringSequence
	{
		ArrayList GetStrings();
	}

	public interface IHost
	{
		string GetName();
		int GetPort();
	}

	public interface IHostSequence
	{
		ArrayList GetHosts();
	}
}
