using no.fast.ds.search;
using Xunit;

namespace Tests
{
	public class QueryTests
	{
		[Fact]
		public void QueryMadeWithoutParametersReadsBackTheOnesGiven()
		{
			IQueryFactory factory = QueryFactory.NewInstance();
			IQuery query = factory.CreateQuery(factory.CreateParameters());
			Assert.Equal(0, query.SearchParameters.ParameterCount);
			query.SearchParameters.Parameter = factory.CreateParameter(BaseParameter.QUERY, "hello");
			query.SearchParameters.Parameter = factory.CreateParameter(SearchType.SEARCH_ANY_WORDS);
			Assert.Equal("hello", query.QueryString);
			Assert.Equal("any", query.SearchParameters.SearchType);
		}
	}
}
