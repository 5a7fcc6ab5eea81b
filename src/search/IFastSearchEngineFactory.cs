using System;

namespace no.fast.ds.search
{
	/// <summary>
	/// A FastSearchEngine is an abstraction at a higher level than for instance
	/// SearchParameters. Methods in FastSearchEngine use this lower level objects
	/// extensively.
	/// </summary>
	/// <remarks>
	/// Previously known as QueryConnection
	/// </remarks>
	public interface IFastSearchEngineFactory
	{
		/// <summary>
		/// Connect to the cluster named by the clusterNameOrDirectUrl argument.
		/// </summary>
		/// <param name="clusterNameOrDirectUrl">Name of the cluster to connect or a direct url</param>
		/// <returns>A FastSearchEngine object</returns>
		/// <remarks>Previously known as createSearchEngine(String clusterNameOrDirectUrl)</remarks>
		IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl);
			
		/// <summary>
		/// Connect to the cluster named by the clusterNameOrDirectUrl argument, using the optional
		/// certificate to connect to the search server.
		/// </summary>
		/// <param name="clusterNameOrDirectUrl">Name of the cluster to connect or a direct url</param>
		/// <param name="certificateFile">Pathname of the certificate file</param>
		/// <returns>A FastSearchEngine object</returns>
		/// <remarks>Previously known as createSearchEngine(String clusterNameOrDirectUrl, String certificateFile)</remarks>
		IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl, string certificateFile);

		/// <summary>
		/// Connect to the cluster named by the host and port arguments. The cluster and schema objects
		/// are created dynamically by asking the search server queried for their data
		/// structures.
		/// </summary>
		/// <param name="host">Host to direct contact.</param>
		/// <param name="port">Port to direct contact.</param>
		/// <returns>A FastSearchEngine object</returns>
		/// <remarks>Previously known as createSearchEngine(String host, int port)</remarks>
		IFastSearchEngine CreateSearchEngine(string host, int port);
	}
}
