/*
 * Read-only view of a search result. It holds the originating query, hit, rank and timing figures,
 * and document summaries by index. Clusters and navigators are available by name or by
 * enumeration, and query transformations can be retrieved.
 */
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>Interface for handling the results from a BetaQueryConnection.</summary>
	public interface IQueryResult
	{
		int DocCount { get; }

		int Hits { get; }

		long MaxRank { get; }

		long TimeUsed { get; }

		string TimeUsedAsString { get; }

		IQuery OriginalQuery { get; }

		ICluster Cluster { get; }

		IDocumentSummary GetDocument(int index);

		IEnumerator Documents();

		/// <summary>
		/// The boolean argument selects which transformations are returned; HasBeenResubmitted
		/// reports whether the result came from a resubmitted query.
		/// </summary>
		IQueryTransformations GetQueryTransformations(bool resubmitted);
			
		bool HasBeenResubmitted();

		IEnumerator ClusterNames();
			
		IEnumerator Clusters();

		ICluster GetCluster(string name);


		ICollection NavigatorNames();
			
		ICollection Navigators();

		int NavigatorCount();

		INavigator GetNavigator(string name);
	}
}
