/*
 * Base for search engine factories: subclasses supply the three CreateSearchEngine overloads, and
 * engines get their query factory from NewDefaultQueryFactory, a new QueryFactory on each call
 * unless a subclass overrides it.
 */
using no.fast.ds.common.corba;

namespace no.fast.ds.search
{
	public abstract class AbstractFastSearchEngineFactory : IFastSearchEngineFactory
	{
		public abstract IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl);
		public abstract IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl, string certificateFile);
		public abstract IFastSearchEngine CreateSearchEngine(string host, int port);

		public virtual IQueryFactory NewDefaultQueryFactory()
		{
			return new QueryFactory();
		}
		
		 public override string ToString() 
		 {
			 // For example, an HttpSearchEngineFactory prints as
			 // "no.fast.ds.search.http.HttpSearchEngineFactory[]".
			 return this.GetType().FullName + "[]";
		 }
	}
}
