/*
 * Base for search engines. Subclasses supply fetching and searching. The query-side Process fills
 * in defaults only for parameters not already set, and clustering defaults apply only when
 * clustering is present and enabled. The result-side Process links the result to its query and to
 * this engine, then sets up clusters unless members are ignored. RetrieveDocSums runs
 * FetchDocuments and returns its DocSums.
 */
using System;
using System.Collections;

namespace no.fast.ds.search
{
	public abstract class AbstractFastSearchEngine : IFastSearchEngine, IDocSumRetriever
	{
		public abstract IQueryResult FetchDocuments(IQuery query, int offset, int length);

		public abstract IQueryResult Search(string query);

		public abstract IQueryResult Search(IQuery query);

		public virtual void Process(IQueryFactory fact, IQuery query)
		{
			ISearchParameters p = query.SearchParameters;
			if (!p.HasParameter(BaseParameter.RESULT_VIEW))
				p.Parameter = fact.CreateParameter(BaseParameter.RESULT_VIEW, "search");
			if (p.HasParameter(BaseParameter.CLUSTERING) && p.IsClusteringEnabled())
			{
				if (!p.HasParameter(BaseParameter.CLU_ROOT))
					p.Parameter = fact.CreateParameter(BaseParameter.CLU_ROOT, "*");
				// Override-hits defaults to true unless the ignore-members parameter is present
				// and true.
				if (!p.HasParameter(BaseParameter.CLU_IGNOREMEMBERS) || !p.IgnoreClusterMembers()) {
					if (!p.HasParameter(BaseParameter.CLU_OVERRIDEHITS))
						p.Parameter = fact.CreateParameter(BaseParameter.CLU_OVERRIDEHITS, true);
				}
			}
		}

		public virtual void Process(IQueryFactory fact, IQuery origin, IQueryResult result)
		{
			// The casts require the concrete QueryResult and Query types; any other implementation
			// throws InvalidCastException here.
			QueryResult res = (QueryResult)result;
			Query q = (Query)origin;
			res.OriginalQuery = q;
			res.Retriever = this;
			res.Source = this;
			res.DoneConstructing();
			try {
				if (q.SearchParameters.IgnoreClusterMembers())
					return;
			}
			catch (ParameterException) { }; // Ignored: cluster members are then not ignored
			res.InitializeClusters();
		}

		public virtual IResultParser NewDefaultResultParser(String encoding)
		{ 
			// A null encoding falls back to the parser's default constructor.
			return encoding == null ? new TextResultParser() : new TextResultParser(encoding);
		}

		public virtual IResultParser NewDefaultResultParser()
		{
			return new TextResultParser();
		}

		public virtual IList RetrieveDocSums(IQuery query, int offset, int length)
		{
			IQueryResult result = FetchDocuments(query, offset, length);
			return ((QueryResult)result).DocSums;
		}

		public override string ToString()
		{
			return (GetType().FullName + "[]");
		}
	}
}
