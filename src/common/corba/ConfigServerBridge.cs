/*
 * Answers configuration questions (collections, clusters, content distributor, active modules,
 * search dispatchers) from the remote configuration service registered as fds/configservice. Every
 * query first uses the cached IConfig. On a middleware SystemException it resolves the service
 * again, which also replaces the cache, and retries once. A second failure is wrapped in
 * ConfigServerException or ConfigException, depending on the query. Construction needs
 * Initializer.Init to have run, because it resolves the service at once.
 */
using System;
using System.Collections.Specialized;
using no.fast.ds.common;
using no.fast.dsinterfaces.configservice;
using no.fast.messages.configservice;
using no.fast.middleware;
using SystemException = no.fast.middleware.SystemException;

namespace no.fast.ds.common.corba
{
	internal class ConfigServerBridge : IConfigServerBridge {
		private IConfig config;
		public ConfigServerBridge()
		{
			// Throws ConfigException when Initializer.Init has not been called, before any remote
			// lookup is tried.
			Initializer.VerifyInitialized();
			ResolveConfig();
		}

		/// <summary>
		/// Sets the shared config field as well as returning it, so after one successful retry
		/// later queries start from the new reference. Its own failures surface as ConfigException,
		/// which the retry handlers below do not catch.
		/// </summary>
		private IConfig ResolveConfig()
		{
			string path = "fds/configservice";
			try {
				config = ConfigFactory.CreateConfig(path);
				return config;
			} catch (ResolveException e) {
				throw new ConfigException("Could not resolve configuration service with name '" + path + "'", e);
			} catch (FatalException e) {
				throw new ConfigException("Could not reach name service.", e);
			}
		}

		public StringCollection GetCollections()
		{
			IStringSequence rec = null;
			try {
				rec = config.GetCollectionList();
			} catch (SystemException e) {
				// A NO_PERMISSION cause, which the inline note ties to a non-super user, fails at
				// once and skips the retry that other system errors get.
				if (e.InnerException is CORBA.NO_PERMISSION) // Not Super user
					throw new ConfigServerException("Could not get collections", e);
				try {
					rec = ResolveConfig().GetCollectionList();
				} catch (SystemException e2) {
					throw new ConfigServerException("Could not get collections", e2);
				}
			}
			
			return ToStringCollection(rec.GetStrings());
		}

		public StringCollection GetClusters()
		{
			IStringSequence rec = null;
			try {
				rec = config.GetClusters();
			} catch (SystemException) {
				try {
					rec = ResolveConfig().GetClusters();
				} catch (SystemException e2) {
					throw new ConfigServerException("Could not get clusters", e2);
				}
			}

			return ToStringCollection(rec.GetStrings());
		}
		
		public StringCollection GetCollections(string clusterName)
		{
			IStringSequence rec = null;
			try {
				rec = config.GetClusterCollections(clusterName);
			} catch (SystemException) {
				try {
					rec = ResolveConfig().GetClusterCollections(clusterName);
				} catch (SystemException e2) {
					throw new ConfigServerException("Could not get collections for cluster '" + clusterName + "' ", e2);
				}
			}
			return ToStringCollection(rec.GetStrings());
		}
		
		public HostPortPair GetContentDistributor()
		{
			IHost host = null;
			try {
				host = config.GetContentDistributor();
			} catch (SystemException) {
				try {
					host = ResolveConfig().GetContentDistributor();
				} catch (SystemException) {
					// Unlike the other queries, no cause is attached to this exception.
					throw new ConfigException("Could not get content distributor");					
				}
			}
			return new HostPortPair(host.GetName(), host.GetPort());
		}

		public HostPortList GetActiveModuleList(string type)
		{
			IHostSequence rec = null;
			try {
				rec = config.GetActiveModuleList(type);
			} catch (SystemException) {
				try {
					rec = ResolveConfig().GetActiveModuleList(type);
				} catch (SystemException e2) {
					throw new ConfigException("Could not get active module list for module type '" + type + "'", e2);
				}
			}

			// Builds one HostPortPair per reported host, in the order the service returns them; an
			// empty sequence gives an empty list.
			HostPortList list = new HostPortList();
			foreach (IHost host in rec.GetHosts()) {
				list.List.Add(new HostPortPair(host.GetName(), host.GetPort()));
			}
			return list;
		}

		public string GetClusterForCollection(string collection)
		{
			string cluster = null;
			try {
				cluster = config.GetCollectionCluster(collection);
				// An empty or missing cluster name throws ConfigException. That exception is not a
				// SystemException, so it leaves the method directly without the retry.
				if (cluster == null || cluster.Length == 0)
					throw new ConfigException("No cluster for collection '" + collection + "'");
			} catch (SystemException) {
				try {
					cluster = ResolveConfig().GetCollectionCluster(collection);
					if (cluster == null || cluster.Length == 0)
						throw new ConfigException("No cluster for collection '" + collection + "'");
				} catch (SystemException e2) {
					throw new ConfigServerException("Could not get cluster for collection '" + collection + "': ", e2);
				}
			}
			return cluster;
		}

		public HostPortPair GetSearchDispatcher(string clusterName)
		{
			IHost host = null;
			try {
				host = config.GetClusterSearchDispatcher(clusterName);
			} catch (SystemException) {
				try {
					host = ResolveConfig().GetClusterSearchDispatcher(clusterName);
				} catch (SystemException e2) {
					throw new ConfigException("Could not get search dispatcher for cluster" + clusterName + "' .", e2);
				}
			}
			return new HostPortPair(host.GetName(), host.GetPort());
		}

		/// <summary>
		/// Copies the list by casting each element to string, so the sequence must hold only
		/// strings.
		/// </summary>
		private StringCollection ToStringCollection(System.Collections.ArrayList list)
		{
			StringCollection sc = new StringCollection();
			foreach (string s in list) {
				sc.Add(s);
			}
			return sc;
		}
	}
}
