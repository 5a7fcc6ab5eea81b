/*
 * Runs the search client library end to end against the shared test node. The constructor feeds
 * the twelve documents into two collections once per run. Each test then builds an engine on the
 * node URL and checks counts, ranking, paging, navigation, clustering, spell checking, failures,
 * HTTPS and parallel queries. xUnit makes a new instance for each test, so the static fed flag is
 * what keeps the feed from repeating. Query bundles text and parameters into one IQuery, and Ids
 * flattens any document enumerator into its docid values, which most assertions compare as ordered
 * arrays.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using no.fast.ds.content;
using no.fast.ds.search;
using no.fast.ds.search.http;
using Xunit;

namespace Tests
{
	public class SearchTests
	{
		// id, title, body, category, size; every document holds the word "report".
		private static readonly string[][] Documents = {
			new[] { "n01", "Football final tonight", "report on the football final", "sport", "3" },
			new[] { "n02", "Election results", "report on the election", "politics", "5" },
			new[] { "n03", "Football transfer news", "report football football", "sport", "1" },
			new[] { "n04", "Science prize", "report of a prize in science", "science", "2" },
			new[] { "n05", "Tennis open", "report tennis open final", "sport", "4" },
			new[] { "n06", "Parliament vote", "report parliament", "politics", "3" },
			new[] { "n07", "Space probe", "report space science", "science", "5" },
			new[] { "n08", "Zürich derby", "report football derby", "sport", "2" },
			new[] { "d01", "Budget paper", "report budget", "politics", "1" },
			new[] { "d02", "Climate paper", "report climate science", "science", "4" },
			new[] { "d03", "Stadium plan", "report stadium football", "sport", "5" },
			new[] { "d04", "Health paper", "report health", "science", "3" },
		};
		/// <summary>
		/// Static so that it outlives each per-test instance; the check-then-set relies on the
		/// tests running one at a time.
		/// </summary>
		private static bool fed;

		private IFastSearchEngine engine;
		private IQueryFactory queries = QueryFactory.NewInstance();

		public SearchTests()
		{
			// Init points the library's process-wide initialization at the node before the content
			// manager factory is created.
			if (!fed) {
				TestNode.Init();
				IContentManagerFactory factory = Factory.CreateContentManagerFactory();
				foreach (string[] d in Documents) {
					Document doc = new Document(d[0]);
					doc.AddElement(new StringElement("title", d[1]));
					doc.AddElement(new StringElement("body", d[2]));
					doc.AddElement(new StringElement("category", d[3]));
					// Stored as an integer element so that the size navigator comes back as an
					// INTEGER navigator with range values like [3;3].
					doc.AddElement(new IntegerElement("size", int.Parse(d[4])));
					// The id prefix picks the collection: the eight n ids go to news and the four
					// d ids go to docs, giving the docs:4 and news:8 category counts.
					factory.Create(d[0].StartsWith("n") ? "news" : "docs").AddContent(doc);
				}
				// Set only after every document has been added, so a throwing AddContent leaves it
				// false and the next test instance feeds again.
				fed = true;
			}
			engine = FastSearchEngineFactory.NewInstance().CreateSearchEngine(TestNode.Url);
		}

		/// <summary>
		/// The Parameter setter is called once per parameter, in the order given; with no
		/// parameters the query carries only its text.
		/// </summary>
		private IQuery Query(string text, params ISearchParameter[] parameters)
		{
			IQuery query = queries.CreateQuery(text);
			foreach (ISearchParameter parameter in parameters)
				query.SearchParameters.Parameter = parameter;
			return query;
		}

		/// <summary>
		/// Reads from the enumerator's current position to its end without resetting, so an
		/// enumerator that has already been walked yields an empty array.
		/// </summary>
		private static string[] Ids(IEnumerator documents)
		{
			ArrayList ids = new ArrayList();
			while (documents.MoveNext())
				ids.Add(((IDocumentSummary)documents.Current).GetSummaryField("docid").Summary);
			return (string[])ids.ToArray(typeof(string));
		}

		[Fact]
		public void EveryFactoryAndEngineFindsTheDocuments()
		{
			TestNode.Init();
			// Three factories, each asked for an engine in three ways, give nine engines that must
			// all return the same result.
			IFastSearchEngineFactory[] factories = { FastSearchEngineFactory.NewInstance(),
				FastSearchEngineFactory.NewInstance("no.fast.ds.search.http.HttpSearchEngineFactory"),
				FastSearchEngineFactory.NewInstance(TestNode.Settings) };
			foreach (IFastSearchEngineFactory factory in factories) {
				foreach (IFastSearchEngine found in new[] { factory.CreateSearchEngine(TestNode.Url),
					factory.CreateSearchEngine("localhost", TestNode.Port), factory.CreateSearchEngine("webcluster") }) {
					IQueryResult result = found.Search("football");
					Assert.Equal(4, result.DocCount);
					Assert.Equal(4, result.Hits);
					Assert.True(result.TimeUsed >= 0);
					// GetDocument is 1-based: index 1 is n03, the first id below, whose body holds
					// football twice.
					Assert.Equal("Football transfer news", result.GetDocument(1).GetSummaryField("title").Summary);
					Assert.Equal(new[] { "n03", "n01", "d03", "n08" }, Ids(result.Documents()));
				}
			}
		}

		[Fact]
		public void SearchTypesPickTheMatches()
		{
			IQueryFactory http = new HttpQueryFactory();
			IQueryFactory configured = QueryFactory.NewInstance(TestNode.Settings);
			// Without a search type every word must match; report is in every document, so only
			// the four football documents count.
			Assert.Equal(4, engine.Search(http.CreateQuery("football report")).DocCount);
			IQuery phrase = configured.CreateQuery("report football");
			phrase.SearchParameters.Parameter = configured.CreateParameter(SearchType.SEARCH_EXACT_PHRASE);
			// Exact phrase "report football" fits n03 ("report football football") and n08
			// ("report football derby"). It does not fit d03 ("report stadium football") or n01
			// ("report on the football final").
			Assert.Equal(new[] { "n03", "n08" }, Ids(engine.Search(phrase).Documents()));
			// With any words, n05 matches tennis and n02 matches election; each has one match, and
			// the order is by id.
			Assert.Equal(new[] { "n02", "n05" }, Ids(engine.Search(Query("tennis election", queries.CreateParameter(SearchType.SEARCH_ANY_WORDS))).Documents()));
		}

		[Fact]
		public void DocumentsPastTheFirstPageAreFetchedOnDemand()
		{
			// hits=5 limits the first page while DocCount still reports all 12 matches.
			IQueryResult result = engine.Search(Query("report", queries.CreateParameter("hits", "5")));
			Assert.Equal(12, result.DocCount);
			Assert.Equal(5, result.Hits);
			// Index 10 lies past the five fetched hits. In the id order below the tenth entry is
			// n06, so reaching it needs a further fetch.
			Assert.Equal("n06", result.GetDocument(10).GetSummaryField("docid").Summary);
			Assert.Equal(new[] { "d01", "d02", "d03", "d04", "n01", "n02", "n03", "n04", "n05", "n06", "n07", "n08" }, Ids(result.Documents()));
			IEnumerator documents = result.Documents();
			Assert.Equal(12, Ids(documents).Length);
			// Reset must restart the enumeration from the first document; otherwise the second Ids
			// call would return an empty array.
			documents.Reset();
			Assert.Equal(12, Ids(documents).Length);
		}

		[Fact]
		public void ResultWithoutHitsYieldsNoDocuments()
		{
			IQueryResult result = engine.Search("nowhere");
			Assert.Equal(0, result.DocCount);
			Assert.Empty(Ids(result.Documents()));
		}

		[Fact]
		public void EncodingParameterPicksTheDecoding()
		{
			IQueryResult result = engine.Search(Query("zürich", queries.CreateParameter(BaseParameter.ENCODING, "iso-8859-1")));
			Assert.Equal("Zürich derby", result.GetDocument(1).GetSummaryField("title").Summary);
		}

		[Fact]
		public void NavigatorsCountTheMatches()
		{
			IQueryResult result = engine.Search(Query("report", queries.CreateParameter(BaseParameter.NAVIGATION, true)));
			INavigator category = result.GetNavigator("categorynavigator");
			// Modifiers come in count order: sport 5, science 4, politics 3.
			Assert.Equal(new object[] { "sport", "science", "politics" }, new ArrayList(category.ModifierNames()).ToArray());
			Assert.Equal(5, category.GetModifier("sport").Count);
			INavigator size = result.GetNavigator("sizenavigator");
			Assert.Same(NavigatorType.INTEGER, size.Type);
			// Modifier name 3 maps to the closed range [3;3], which covers n01, n06 and d04.
			Assert.Equal("[3;3]", size.GetModifier("3").Value);
			Assert.Equal(3, size.GetModifier("3").Count);
		}

		[Fact]
		public void NavigatedQueryReturnsOnlyTheDocumentsThatFit()
		{
			IQuery original = Query("report", queries.CreateParameter(BaseParameter.NAVIGATION, true));
			IQueryResult result = engine.Search(original);
			INavigator category = result.GetNavigator("categorynavigator");
			INavigator size = result.GetNavigator("sizenavigator");
			Navigation navigation = new Navigation();
			IAdjustmentGroup categories = navigation.Add(category);
			categories.Add(ModifyMode.INCLUDE, category.GetModifier("sport"));
			// With no mode the second modifier joins the same group, and the group becomes an OR
			// in the filter below.
			categories.Add(category.GetModifier("science"));
			navigation.Add(size).Add(ModifyMode.INCLUDE_ABOVE, size.GetModifier("3"));
			// Adding the same navigator again opens a second group, which renders as its own
			// -category:science term.
			navigation.Add(category).Add(ModifyMode.EXCLUDE, category.GetModifier("science"));

			IQuery navigated = navigation.CreateNavigatedQuery(original);
			Assert.Equal("+(category:sport category:science) +size:[3;] -category:science", navigated.GetStringParameter("rpf_navigation:filterterm"));
			// Sport documents with size of at least 3 are n01 (3), n05 (4) and d03 (5); n03 (1)
			// and n08 (2) drop out.
			Assert.Equal(new[] { "d03", "n01", "n05" }, Ids(engine.Search(navigated).Documents()));
		}

		[Fact]
		public void NavigationFindsGroupsByTheLiveNavigator()
		{
			IQuery query = Query("report", queries.CreateParameter(BaseParameter.NAVIGATION, true));
			INavigator category = engine.Search(query).GetNavigator("categorynavigator");
			Navigation navigation = new Navigation();
			IAdjustmentGroup group = navigation.Add(category);
			group.Add(ModifyMode.INCLUDE, category.GetModifier("sport"));
			// The group already holds sport as INCLUDE, so the conflicting EXCLUDE is rejected and
			// the size stays 1.
			Assert.ThrowsAny<ArgumentException>(() => group.Add(ModifyMode.EXCLUDE, category.GetModifier("sport")));
			Assert.Equal(1, group.Size());
			Assert.True(category.Detach().GetModifier("sport").IsDetached());
			Assert.Equal(1, navigation.Size(category));
			Assert.Same(group, navigation.GetGroup(category, 0));
			// A navigator object from a second search still finds the group, so the lookup does
			// not hinge on object identity.
			Assert.Equal(1, navigation.Size(engine.Search(query).GetNavigator("categorynavigator")));
			navigation.Remove(category);
			Assert.Equal(0, navigation.Size());
			navigation.Add(category);
			// Removal by navigator name clears the group just as removal by the navigator object
			// did.
			navigation.Remove("categorynavigator");
			Assert.Equal(0, navigation.Size());
		}

		[Fact]
		public void ClusterTreeHoldsEachNodesDocuments()
		{
			// Clustering builds one node per category, three in all.
			IQueryResult result = engine.Search(Query("report", queries.CreateParameter(BaseParameter.CLUSTERING, true)));
			ICluster cluster = result.Cluster;
			Assert.Equal(3, cluster.NodeCount());
			IClusterNode sport = cluster.GetNode("sport");
			Assert.Equal(5, sport.TotalDocumentCount());
			// Within a node the documents come back in id order, not in the ranking order of the
			// plain football search.
			Assert.Equal(new[] { "d03", "n01", "n03", "n05", "n08" }, Ids(sport.Documents()));
			Assert.Equal(new[] { "d01", "n02", "n06" }, Ids(cluster.GetNode("politics").Documents()));
		}

		[Fact]
		public void SpellCheckModifiesTheQuery()
		{
			// The misspelled footbal is corrected, so both the submitted query and the match count
			// become those of football.
			IQueryResult result = engine.Search(Query("footbal", queries.CreateParameter(BaseParameter.SPELLCHECK, true)));
			IQueryTransformations transformations = result.GetQueryTransformations(false);
			Assert.Equal("football", transformations.GetModification(Constants.QT_SPELLCHECK).Query);
			Assert.Equal("football", transformations.SubmittedQuery);
			Assert.Equal(4, result.DocCount);
			transformations = engine.Search(Query("football", queries.CreateParameter(BaseParameter.SPELLCHECK, true))).GetQueryTransformations(false);
			Assert.Equal("football", transformations.SubmittedQuery);
			// A query that needs no correction records no spell check modification at all.
			Assert.Null(transformations.GetModification(Constants.QT_SPELLCHECK));
		}

		[Fact]
		public void CategoriesCountTheMatchesInEachCollection()
		{
			QueryResult result = (QueryResult)engine.Search("report");
			ArrayList categories = new ArrayList();
			for (IEnumerator e = result.Categories(); e.MoveNext();)
				categories.Add(((ICategory)e.Current).Name + ":" + ((ICategory)e.Current).Count);
			// Categories are listed with docs before news, and each count is the number of matches
			// in that collection.
			Assert.Equal(new object[] { "docs:4", "news:8" }, categories.ToArray());
		}

		[Fact]
		public void FailuresGiveSearchEngineException()
		{
			// Empty query text is refused by the node, and the error code appears in the exception
			// message.
			Assert.Contains("1001", Assert.Throws<SearchEngineException>(() => engine.Search("")).Message);
			Assert.Throws<SearchEngineException>(() => engine.Search(Query("report", queries.CreateParameter(BaseParameter.RESULT_VIEW, "nosuchview"))));
			// FreePort has already released its port, so nothing listens there and the search
			// fails to connect.
			IFastSearchEngine stopped = FastSearchEngineFactory.NewInstance().CreateSearchEngine("localhost", TestNode.FreePort());
			Assert.Throws<SearchEngineException>(() => stopped.Search("report"));
		}

		[Fact]
		public void HttpsThroughTheFrontEndFindsWhatHttpFinds()
		{
			// The script sits four levels above the output directory. It takes the front-end port
			// followed by the node port.
			string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/https.sh"));
			int port = TestNode.FreePort();
			ProcessStartInfo start = new ProcessStartInfo("sh", script + " " + port + " " + TestNode.Port);
			start.UseShellExecute = false;
			Process frontEnd = Process.Start(start);
			try {
				// Polls for up to ten seconds until a TCP connect to the front end succeeds.
				Assert.True(TestNode.Eventually(() => { try { new TcpClient("localhost", port).Close(); return true; } catch (SocketException) { return false; } }));
				IFastSearchEngine https = FastSearchEngineFactory.NewInstance().CreateSearchEngine("https://localhost:" + port + "/cgi-bin/search",
					Path.Combine(Path.GetDirectoryName(script), "https/client.cer"));
				Assert.Equal(Ids(engine.Search("football").Documents()), Ids(https.Search("football").Documents()));
			} finally {
				// socat forks a process for each connection: they end first, then the listener.
				Process.Start("pkill", "-P " + frontEnd.Id).WaitForExit();
				frontEnd.Kill();
			}
		}

		[Fact]
		public void ParallelHandlerRunsQueriesAndHandsBackEachResult()
		{
			ParallelSearchHandler handler = ParallelSearchHandlerFactory.CreateParallelSearchHandler(TestNode.Url, 2);
			long football = handler.AddQuery(queries.CreateQuery("football"));
			long tennis = handler.AddQuery(queries.CreateQuery("tennis"));
			long election = handler.AddQuery(queries.CreateQuery("election"));
			// A duplicate id in the list still lets WaitForAll succeed.
			Assert.True(handler.WaitForAll(new[] { football, tennis, football }, 10000));
			// WaitForAny returns an index into the array it was given; 0 is the election query.
			Assert.Equal(0, handler.WaitForAny(new[] { election }, 10000));
			Assert.True(handler.WaitForQuery(election, 10000));
			bool error;
			ErrorType type;
			Assert.Equal(4, handler.GetResult(football, out error, out type).DocCount);
			Assert.False(error);
			Assert.Equal("n05", handler.GetResult(tennis, out error, out type).GetDocument(1).GetSummaryField("docid").Summary);
			Assert.Equal("n02", handler.GetResult(election, out error, out type).GetDocument(1).GetSummaryField("docid").Summary);
			// A result is handed back only once, so a second GetResult for football yields null
			// and sets the error flag.
			Assert.Null(handler.GetResult(football, out error, out type));
			Assert.True(error);
			Assert.Same(ErrorType.NO_SUCH_RESULT, type);
		}

		[Fact]
		public void FullQueueGivesParallelExceptionAndFlushEmptiesIt()
		{
			ParallelSearchHandler handler = ParallelSearchHandlerFactory.CreateParallelSearchHandler(TestNode.Url, 2);
			IQuery query = queries.CreateQuery("report");
			// The same query is enqueued again and again until the queue overflows and AddQuery
			// throws.
			Assert.Throws<ParallelException>(() => { for (int i = 0; i < 100000; i++) handler.AddQuery(query); });
			handler.Flush();
			// Flush drops every queued query, including those still waiting after the overflow.
			Assert.Equal(0, handler.QueriesQueued);
		}
	}
}
