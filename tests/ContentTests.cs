using System;
using System.Collections;
using System.Collections.Specialized;
using System.Threading;
using no.fast.ds.common;
using no.fast.ds.content;
using Xunit;

namespace Tests
{
	/// <summary>Records the reports; CompletedByProcessingEngine waits while Gate is shut.</summary>
	public class RecordingCallback : IContentCallback
	{
		public readonly ArrayList Reports = ArrayList.Synchronized(new ArrayList());
		public readonly ArrayList Errors = ArrayList.Synchronized(new ArrayList());
		public readonly ManualResetEvent Gate = new ManualResetEvent(true);
		public readonly ManualResetEvent Waiting = new ManualResetEvent(false);

		public bool CompletedByProcessingCallbackEnabled { get { return true; } }
		public bool ReceivedByIndexingCallbackEnabled { get { return true; } }
		public bool PersistedByIndexingCallbackEnabled { get { return true; } }

		public void CompletedByProcessingEngine(string batchId, bool successful, string batchError, DocumentErrors errors)
		{
			Waiting.Set();
			Gate.WaitOne();
			foreach (DocumentError error in errors)
				Errors.Add(error);
			Reports.Add("completed " + batchId + " " + successful);
		}

		public void ReceivedByIndexingEngine(string batchId)
		{
			Reports.Add("received " + batchId);
		}

		public void PersistedByIndexingEngine(string batchId, bool successful, string batchError, DocumentErrors errors)
		{
			Reports.Add("persisted " + batchId + " " + successful);
		}
	}

	public class ContentTests
	{
		private IContentManagerFactory factory;

		public ContentTests()
		{
			TestNode.Init();
			factory = Factory.CreateContentManagerFactory();
		}

		private static Document Doc(string id, string title)
		{
			return new Document(id, new StringElement("title", title));
		}

		[Fact]
		public void FactoryListsTheNodesCollections()
		{
			factory.RefreshCollections();
			Assert.Equal(new string[] { "news", "docs" }, new ArrayList(factory.GetCollections()).ToArray());
			Assert.Equal("news", factory.GetDefaultCollection());
			Assert.True(factory.HasCollection("docs"));
			Assert.False(factory.HasCollection("nosuch"));
			Assert.True(factory.IsDefaultCollection("news"));
			Assert.False(factory.IsDefaultCollection("docs"));
		}

		[Fact]
		public void EveryCreateGivesAManagerThatFeedsItsCollection()
		{
			RecordingCallback cb = new RecordingCallback();
			IContentManager[] managers = { factory.Create(), factory.Create("docs"), factory.Create("docs", cb),
				factory.Create("docs", 5, false), factory.Create("docs", cb, 5, true) };
			Assert.Equal("news", managers[0].GetCollection());
			for (int i = 0; i < managers.Length; i++) {
				string batchId = managers[i].AddContent(Doc("create" + i, "created"));
				Assert.True(TestNode.Eventually(() => TestNode.Log.ToString().Contains(batchId + ": create" + i + "@" + managers[i].GetCollection())));
			}
		}

		[Fact]
		public void DocumentsWithEveryElementTypeReachTheNode()
		{
			IContentManager manager = factory.Create("docs");
			Document doc = new Document("every");
			doc.AddElement(new StringElement("title", "Everything"));
			doc.AddElement(new IntegerElement("count", 7));
			doc.AddElement(new UnsignedIntegerElement("unsigned", 4000000000));
			doc.AddElement(new BoolElement("flag", true));
			doc.AddElement(new FloatElement("price", 2.5f));
			doc.AddElement(new DoubleElement("ratio", 0.25));
			doc.AddElement(new DateTimeElement("when", new DateTime(1970, 1, 2)));
			doc.AddElement(new BinaryElement("blob", new byte[] { 1, 2, 3 }));
			StringCol tags = new StringCol("tags");
			tags.AddValue("red");
			tags.AddValue("blue");
			doc.AddElement(tags);
			IntegerCol numbers = new IntegerCol("numbers");
			numbers.AddValue(1);
			numbers.AddValue(2);
			doc.AddElement(numbers);
			doc.SetRoutingAttribute("source", "web");
			XMLDocument xml = new XMLDocument("everyxml", "<documents><document><heading>From XML</heading></document></documents>");
			RoutingAttributes batchRouting = new RoutingAttributes();
			batchRouting.SetAttribute("lane", "fast");

			string batchId = manager.AddContents(new ArrayList { doc, xml }, batchRouting);

			string line = Array.Find(TestNode.Log.ToString().Split('\n'), l => l.StartsWith("add " + batchId + ":"));
			Assert.Contains("every@docs {title=Everything, count=7, unsigned=4000000000, flag=True, price=2.5, ratio=0.25, when=86400, blob=AQID, tags=[red, blue], numbers=[1, 2]} routing {source=web}", line);
			Assert.Contains("everyxml@docs {heading=From XML} routing {}", line);
			Assert.EndsWith("batch routing {lane=fast}", line.TrimEnd());
		}

		[Fact]
		public void UpdatesAndRemovalsReachTheNode()
		{
			IContentManager manager = factory.Create("docs");
			manager.AddContents(new ArrayList { Doc("upd1", "first"), Doc("upd2", "first") });
			string update = manager.UpdateContent(new Document("upd1", new IntegerElement("count", 2)));
			string updates = manager.UpdateContents(new ArrayList { Doc("upd2", "second") }, new RoutingAttributes());
			string removal = manager.RemoveContent("upd1");
			StringCollection ids = new StringCollection();
			ids.Add("upd2");
			string removals = manager.RemoveContents(ids);

			string log = TestNode.Log.ToString();
			Assert.Contains("update " + update + ": upd1@docs {count=2}", log);
			Assert.Contains("update " + updates + ": upd2@docs {title=second}", log);
			Assert.Contains("remove " + removal + ": upd1@docs batch routing", log);
			Assert.Contains("remove " + removals + ": upd2@docs batch routing", log);
		}

		[Fact]
		public void CallbackGetsThreeReportsAndTheBrokenXmlDocument()
		{
			RecordingCallback cb = new RecordingCallback();
			IContentManager manager = factory.Create("docs", cb);
			string good = manager.AddContent(Doc("called", "fine"));
			string bad = manager.AddContent(new XMLDocument("brokenxml", "<documents><document><title>unclosed</document>"));

			Assert.True(TestNode.Eventually(() => cb.Reports.Count == 6));
			Assert.Equal(new object[] { "completed " + good + " True", "received " + good, "persisted " + good + " True",
				"completed " + bad + " False", "received " + bad, "persisted " + bad + " False" }, cb.Reports.ToArray());
			DocumentError error = (DocumentError)Assert.Single(cb.Errors);
			Assert.Equal("brokenxml", error.Id);
			Assert.NotEmpty(error.Error);
		}

		[Fact]
		public void HasContentOnlyForFedIds()
		{
			IContentManager manager = factory.Create("docs");
			manager.AddContent(Doc("present", "here"));
			Assert.True(manager.HasContent("present"));
			Assert.False(manager.HasContent("neverfed"));
		}

		/// <summary>
		/// The first batch's report is held in the callback, so the reports of the next batches
		/// queue behind it and they stay in flight.
		/// </summary>
		private string FeedWhileInFlight(bool ignoreUpdateSequence, string id)
		{
			RecordingCallback cb = new RecordingCallback();
			cb.Gate.Reset();
			IContentManager manager = factory.Create("docs", cb, 0, ignoreUpdateSequence);
			manager.AddContent(Doc(id + "hold", "held"));
			Assert.True(cb.Waiting.WaitOne(10000));
			manager.AddContent(Doc(id, "firstversion"));
			string second = manager.UpdateContent(Doc(id, "secondversion"));
			string logged = TestNode.Log.ToString();
			cb.Gate.Set();
			Assert.True(TestNode.Eventually(() => TestNode.Log.ToString().Contains("update " + second + ":")));
			return logged;
		}

		[Fact]
		public void OrderedModeHoldsABatchUntilTheOneSharingItsDocumentCompletes()
		{
			Assert.DoesNotContain("ordered@docs {title=secondversion}", FeedWhileInFlight(false, "ordered"));
		}

		[Fact]
		public void UnorderedModeSendsAtOnce()
		{
			Assert.Contains("unordered@docs {title=secondversion}", FeedWhileInFlight(true, "unordered"));
		}

		[Fact]
		public void RefusedBatchesGiveContentManagerException()
		{
			Assert.Throws<ContentManagerException>(() => factory.Create("nosuch").AddContent(Doc("lost", "lost")));
			Assert.Throws<ContentManagerException>(() => factory.Create("docs").AddContent(Doc("", "no id")));
		}

		[Fact]
		public void InitSslWithoutTheCertificateFails()
		{
			Assert.Throws<no.fast.middleware.MiddlewareException>(() => Initializer.InitSSL("no such certificate"));
		}

		[Fact]
		public void FactoryFailsWithTheLibrarysExceptionWhenNothingListens()
		{
			Initializer.Init("localhost:" + TestNode.FreePort());
			try {
				Assert.Throws<ConfigException>(() => Factory.CreateContentManagerFactory());
			} finally {
				TestNode.Init();
			}
		}

		[Fact]
		public void FactoryBeforeInitGivesConfigException()
		{
			// A new application domain has the library's static state as it is before any Init.
			AppDomain domain = AppDomain.CreateDomain("beforeinit", null, AppDomain.CurrentDomain.SetupInformation);
			try {
				domain.DoCallBack(CreateFactory);
				Assert.Equal(typeof(ConfigException).FullName, domain.GetData("thrown"));
			} finally {
				AppDomain.Unload(domain);
			}
		}

		private static void CreateFactory()
		{
			try {
				Factory.CreateContentManagerFactory();
			} catch (Exception e) {
				AppDomain.CurrentDomain.SetData("thrown", e.GetType().FullName);
			}
		}
	}
}
