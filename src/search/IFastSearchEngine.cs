namespace no.fast.ds.search
{
	/// <summary>Defines the basic methods operating on a single
	/// cluster of document collections.
	/// <br></br>
	/// A FastSearchEngine is an abstraction at a higher level than
	/// for instance <see cref="SearchParameters">SearchParameters</see>. 
	/// Methods in this class use this lower level objects extensively.
	/// </summary>
	public interface IFastSearchEngine
	{
		/// <summary>Calls query_factory.createQuery and base_search with
		/// the result and default pager arguments.
		/// </summary>
		IQueryResult Search(string query);
			
		/// <summary>Calls query_parser.parse on query with returned
		/// QueryFactory object, and calls base_search on the result.
		/// </summary>
		IQueryResult Search(IQuery query);
	}
}
