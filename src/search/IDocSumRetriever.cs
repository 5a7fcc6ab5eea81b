using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// Defines a document summary retrieval interface
	/// </summary>
	public interface IDocSumRetriever
	{
		/// <summary>Retrieves a List of documents summaries, i.e. the contents of
		/// a result set.
		/// </summary>
		/// <param name="query"></param>
		/// <param name="offset">Offset of first sample document</param>
		/// <param name="count">Maximum number of documents to retrieve</param>
		/// <returns>A List of DocumentSummary objects</returns>
		IList RetrieveDocSums(IQuery query, int offset, int count);
	}
}
