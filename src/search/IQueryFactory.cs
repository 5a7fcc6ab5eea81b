using System;

namespace no.fast.ds.search
{
	/// <summary>
	/// Factory for creating Queries and SearchParameters
	/// </summary>
	public interface IQueryFactory
	{
		/// <summary>
		/// Create a Query instance with the specified query string. Default
		/// values are used for search parameters, but "special search types" such
		/// as similarity search that require a certain type of search parameter
		/// (in this case a document id) are taken into account. The resultant Query
		/// can then be passed to {@link FastSearchEngine#search(Query)}.
		/// </summary>
		IQuery CreateQuery(string query);
			
		/// <summary>
		/// Create a Query object with the specified query string and search
		/// parameters. The resultant Query can then be passed to
		/// {@link FastSearchEngine#search(Query)}.
		/// </summary>
		IQuery CreateQuery(string query, ISearchParameters parameters);

		/// <summary>
		/// Create a Query Object. The resultant Query can then be passed to
		/// {@link FastSearchEngine#search(Query)}.
		/// </summary>
		/// <param name="parameters">the search parameters AND the query string
		/// specifying the query</param>
		IQuery CreateQuery(ISearchParameters parameters);

		/// <summary>
		/// Creates a SearchParameters instance with no parameters set
		/// </summary>
		ISearchParameters CreateParameters();

		/// <summary>
		/// Creates a copy of the q searchparameters instance that has no references
		/// to that object.
		/// </summary>
		ISearchParameters CloneParameters(ISearchParameters parameters);
			

		/// <summary>
		/// Creates a SearchParameters instance with a single parameter
		/// </summary>
		ISearchParameters CreateParameters(ISearchParameter parameter1);
			
		/// <summary>
		/// Creates a SearchParameters instance with two parameters
		/// </summary>
		ISearchParameters CreateParameters(ISearchParameter parameter1, 
			ISearchParameter parameter2);
			
		/// <summary>
		/// Creates a SearchParameters instance with three parameters
		/// </summary>
		ISearchParameters CreateParameters(ISearchParameter parameter1, 
			ISearchParameter parameter2,
			ISearchParameter parameter3);
			
		/// <summary>
		/// Creates a SearchParameters instance with four parameters
		/// </summary>
		ISearchParameters CreateParameters(ISearchParameter parameter1, 
			ISearchParameter parameter2,
			ISearchParameter parameter3, 
			ISearchParameter parameter4);
			
		/// <summary>
		/// Creates a SearchParameters instance with parameters in the array "parameters".
		/// WARNING: This method does not check the array for mandatory default
		/// parameters.  This can be achieved by passing the array as an argument to
		/// method <code>checkDefaultParameters(ISearchParameters, &lt;clusterName&gt;)</code>
		/// Returned result is then stored as an argument to <code>parameters</code>.
		/// </summary>
		ISearchParameters CreateParameters(ISearchParameter[] parameters);

		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with an integer value.
		/// </summary>
		ISearchParameter CreateParameter(string name, int val);
			
		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with an integer value.
		/// </summary>
		ISearchParameter CreateParameter(BaseParameter param, int val);

		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with a string value.
		/// </summary>
		ISearchParameter CreateParameter(string name, string val);
			
		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with a string value.
		/// </summary>
		ISearchParameter CreateParameter(BaseParameter param, string val);

		/// <summary>
		/// Creates a SearchParameters instance with a single parameter of "special search
		/// type"; i.e. &lt;param name="anchor"&gt; with a single parameter inside named "type"
		/// </summary>
		ISearchParameter CreateParameter(SearchType type);

		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with a boolean value.
		/// </summary>
		ISearchParameter CreateParameter(string name, bool val);
			
		/// <summary>
		/// Creates a SearchParameters instance with a single parameter with a boolean value.
		/// </summary>
		ISearchParameter CreateParameter(BaseParameter param, bool val);
	}
}
