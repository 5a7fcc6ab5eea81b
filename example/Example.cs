// Feeds a few documents into the default collection of a running node, then searches them.
// Usage: Example.exe <node host:port> [cluster]
using System;
using System.Collections;
using System.Threading;
using no.fast.ds.common;
using no.fast.ds.content;
using no.fast.ds.search;

class Example : IContentCallback
{
	private CountdownEvent pending = new CountdownEvent(2);

	public bool CompletedByProcessingCallbackEnabled { get { return true; } }
	public bool ReceivedByIndexingCallbackEnabled { get { return false; } }
	public bool PersistedByIndexingCallbackEnabled { get { return false; } }

	public void CompletedByProcessingEngine(string batchId, bool successful, string batchError, DocumentErrors errors)
	{
		Console.WriteLine("completed " + batchId + (successful ? "" : " with errors"));
		pending.Signal();
	}

	public void ReceivedByIndexingEngine(string batchId) {}
	public void PersistedByIndexingEngine(string batchId, bool successful, string batchError, DocumentErrors errors) {}

	static Document Doc(string id, string title, string category, int size)
	{
		Document doc = new Document(id, new StringElement("title", title));
		doc.AddElement(new StringElement("category", category));
		doc.AddElement(new IntegerElement("size", size));
		return doc;
	}

	static void Main(string[] args)
	{
		Initializer.Init(args[0]);
		IContentManagerFactory factory = Factory.CreateContentManagerFactory();
		Console.WriteLine("collections: " + string.Join(", ", new ArrayList(factory.GetCollections()).ToArray()));

		Example callback = new Example();
		IContentManager manager = factory.Create(factory.GetDefaultCollection(), callback);
		Console.WriteLine("added " + manager.AddContents(new ArrayList {
			Doc("ex1", "Harbour opens new ferry line", "travel", 2),
			Doc("ex2", "Ferry strike ends", "labour", 1),
			Doc("ex3", "Ferry timetable for winter", "travel", 3) }));
		Console.WriteLine("added " + manager.AddContent(new XMLDocument("ex4",
			"<documents><document><title>Old ferry restored</title><category>history</category></document></documents>")));
		callback.pending.Wait();
		Console.WriteLine("has ex2: " + manager.HasContent("ex2"));

		IFastSearchEngine engine = FastSearchEngineFactory.NewInstance().CreateSearchEngine(args.Length > 1 ? args[1] : "webcluster");
		IQueryFactory queries = QueryFactory.NewInstance();
		IQuery query = queries.CreateQuery("ferry");
		query.SearchParameters.Parameter = queries.CreateParameter(BaseParameter.NAVIGATION, true);
		IQueryResult result = engine.Search(query);
		Console.WriteLine("hits for 'ferry': " + result.DocCount);
		for (IEnumerator docs = result.Documents(); docs.MoveNext();) {
			IDocumentSummary doc = (IDocumentSummary)docs.Current;
			Console.WriteLine("  " + doc.GetSummaryField("docid").Summary + ": " + doc.GetSummaryField("title").Summary);
		}
		foreach (IModifier point in result.GetNavigator("categorynavigator").Modifiers())
			Console.WriteLine("category " + point.Name + ": " + point.Count);

		query = queries.CreateQuery("feryy");
		query.SearchParameters.Parameter = queries.CreateParameter(BaseParameter.SPELLCHECK, true);
		result = engine.Search(query);
		Console.WriteLine("'feryy' was searched as '" + result.GetQueryTransformations(false).SubmittedQuery + "': " + result.DocCount + " hits");
	}
}
