using System;
using System.Configuration;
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

		[Fact]
		public void QueriesWithTheSameParametersAreEqual()
		{
			IQueryFactory factory = QueryFactory.NewInstance();
			Assert.Equal(factory.CreateQuery("hello"), factory.CreateQuery("hello"));
			Assert.NotEqual(factory.CreateQuery("hello"), factory.CreateQuery("world"));
		}

		[Fact]
		public void SettingsWithoutTheFactoryKeysGiveTheDefaultFactories()
		{
			AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
			setup.ConfigurationFile = "no such file.config";
			AppDomain domain = AppDomain.CreateDomain("nosettings", null, setup);
			try {
				domain.DoCallBack(CreateFactories);
				Assert.Equal("no.fast.ds.search.QueryFactory no.fast.ds.search.http.HttpSearchEngineFactory", domain.GetData("created"));
			} finally {
				AppDomain.Unload(domain);
			}
		}

		private static void CreateFactories()
		{
			AppDomain.CurrentDomain.SetData("created", QueryFactory.NewInstance(new AppSettingsReader()).GetType().FullName + " "
				+ FastSearchEngineFactory.NewInstance(new AppSettingsReader()).GetType().FullName);
		}
	}
}
