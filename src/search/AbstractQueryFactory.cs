namespace no.fast.ds.search
{
	/// <summary>Handles common query preparation operations.</summary>
	/// <remarks>Handles common query preparation operations.</remarks>
	public abstract class AbstractQueryFactory : IQueryFactory
	{
		/// <summary>Creates a query.</summary>
		/// <remarks>Creates a query.</remarks>
		/// <param name="query">the query string</param>
		/// <returns>a prepared query</returns>
		public virtual IQuery CreateQuery(string query)
		{
			return new Query(query);
		}

		/// <summary>Creates a query object based on series of parameters.</summary>
		/// <remarks>Creates a query object based on series of parameters.</remarks>
		/// <param name="parameters">a collection of search parameters</param>
		/// <returns>the prepared query object</returns>
		public virtual IQuery CreateQuery(ISearchParameters parameters)
		{
			return new Query(parameters);
		}

		/// <summary>Creates a query object based on series of parameters.</summary>
		/// <remarks>Creates a query object based on series of parameters.</remarks>
		/// <param name="query">the (nondisjoint) query string</param>
		/// <param name="parameters">a collection of search parameters</param>
		/// <returns>the prepared query object</returns>
		public virtual IQuery CreateQuery(string query, ISearchParameters parameters)
		{
			return new Query(query, parameters);
		}

		/// <summary>Creates a collection of search parameters.</summary>
		/// <remarks>Creates a collection of search parameters.</remarks>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters()
		{
			return new SearchParameters();
		}

		/// <summary>Clones the specified parameter collection.</summary>
		/// <remarks>Clones the specified parameter collection.</remarks>
		/// <param name="parameters">the collection to be cloned</param>
		/// <returns>a copy of the given search parameters</returns>
		/// <seealso cref="no.fast.ds.search.SearchParameters.SearchParameters(SearchParameters)"></seealso>
		public virtual ISearchParameters CloneParameters(ISearchParameters parameters)
		{
			return new SearchParameters(parameters);
		}

		/// <summary>Creates a new collection of search parameters.</summary>
		/// <remarks>Creates a new collection of search parameters.</remarks>
		/// <param name="parameter1">a parameter</param>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters(ISearchParameter parameter1)
		{
			return new SearchParameters(parameter1);
		}

		/// <summary>Creates a new collection of search parameters.</summary>
		/// <remarks>Creates a new collection of search parameters.</remarks>
		/// <param name="parameter1">a parameter</param>
		/// <param name="parameter2">another parameter</param>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters(ISearchParameter parameter1, ISearchParameter parameter2)
		{
			return new SearchParameters(parameter1, parameter2);
		}

		/// <summary>Creates a new collection of search parameters.</summary>
		/// <remarks>Creates a new collection of search parameters.</remarks>
		/// <param name="parameter1">a parameter</param>
		/// <param name="parameter2">another parameter</param>
		/// <param name="parameter3">yet another parameter</param>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters(ISearchParameter parameter1,
                                     ISearchParameter parameter2,
                                     ISearchParameter parameter3)
		{
			return new SearchParameters(parameter1, parameter2, parameter3);
		}

		/// <summary>Creates a new collection of search parameters.</summary>
		/// <remarks>Creates a new collection of search parameters.</remarks>
		/// <param name="parameter1">a parameter</param>
		/// <param name="parameter2">another parameter</param>
		/// <param name="parameter3">yet another parameter</param>
		/// <param name="parameter4">the last parameter</param>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters(ISearchParameter parameter1,
                                     ISearchParameter parameter2,
                                     ISearchParameter parameter3,
                                     ISearchParameter parameter4)
		{
			return new SearchParameters(parameter1, parameter2, parameter3, parameter4);
		}

		/// <summary>Creates a search parameter for setting the search parameter.</summary>
		/// <remarks>Creates a search parameter for setting the search parameter.</remarks>
		/// <param name="type">search parameter value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(SearchType type)
		{
			// Shortcut that sets the SEARCH_TYPE parameter from the type's ValueString.
			return CreateParameter(BaseParameter.SEARCH_TYPE, type.ValueString);
		}

		/// <summary>Creates a new collection of search parameters.</summary>
		/// <remarks>Creates a new collection of search parameters.</remarks>
		/// <param name="parameters">a collection of parameters</param>
		/// <returns>a parameter collection</returns>
		public virtual ISearchParameters CreateParameters(ISearchParameter[] parameters)
		{
			return new SearchParameters(parameters);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="name">parameter type</param>
		/// <param name="val">parameter value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(string name, string val)
		{
			return new SearchParameter(name, val);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="name">parameter type</param>
		/// <param name="val">parameter value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(string name, int val)
		{
			return new SearchParameter(name, val);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="name">Parameter type</param>
		/// <param name="val">Parameter boolean value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(string name, bool val)
		{
			return new SearchParameter(name, val);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="param">a search parameter type</param>
		/// <param name="val">parameter search value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(BaseParameter param, int val)
		{
			// A null param is rejected with a message that names this factory and the value.
			if (param == null)
            {
				throw new System.NullReferenceException(this + " could not create parameter with value " + val + " for null BaseParameter!");
			}
			return new SearchParameter(param, val);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="param">a search parameter type</param>
		/// <param name="val">parameter search value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(BaseParameter param, string val)
		{
			if (param == null)
            {
				throw new System.NullReferenceException(this + " could not create parameter with value " + val + " for null BaseParameter!");
			}
			return new SearchParameter(param, val);
		}

		/// <summary>Creates a search parameter.</summary>
		/// <remarks>Creates a search parameter.</remarks>
		/// <param name="param">a search parameter type</param>
		/// <param name="val">parameter search value</param>
		/// <returns>a search parameter</returns>
		public virtual ISearchParameter CreateParameter(BaseParameter param, bool val)
		{
			if (param == null)
            {
				throw new System.NullReferenceException(this + " could not create parameter with value " + val + " for null BaseParameter!");
			}
			return new SearchParameter(param, val);
		}

		/// <summary>Represents the query factory as a string.</summary>
		/// <remarks>Represents the query factory as a string.</remarks>
		/// <returns>
		/// string form
		/// </returns>
		public override string ToString()
		{
			// Example: an HttpQueryFactory gives "no.fast.ds.search.http.HttpQueryFactory[]".
			return (this.GetType().FullName + "[]");
		}
	}
}
