using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using no.fast.ds.content;
using no.fast.ds.content.corba;
using no.fast.dsinterfaces.documentprocessing;
using no.fast.messages.documentmessages;
using no.fast.util;
using no.fast.ds.search;
using Document = no.fast.ds.content.Document;

namespace Tests
{
	using Xunit;

	/// <summary>
	/// A session factory and session that record the ids of the batches sent, and refuse the
	/// batches whose id starts with "bad".
	/// </summary>
	internal class RecordingSessions : ISessionFactoryHandler, ISessionFactory, ISession
	{
		public readonly ArrayList Sent = new ArrayList();

		public ISessionFactory GetSessionFactory() { return this; }
		public ISession CreateSession(no.fast.dsinterfaces.documentprocessing.IContentCallback callback, IContentCallbackOptions options, int priority) { return this; }
		public void DestroySession(string sessionId) {}
		public bool IsAvailable() { return true; }
		public string GetSessionId() { return "1"; }
		public void AddDocuments(IDocumentBatch batch) { if (batch.GetBatchId().StartsWith("bad")) throw new ConfigurationError("refused"); Sent.Add(batch.GetBatchId()); }
		public void UpdateDocuments(IDocumentBatch batch) { Sent.Add(batch.GetBatchId()); }
		public void RemoveDocuments(IDocumentIdBatch batch) { Sent.Add(batch.GetBatchId()); }
	}

	public class RuleTests
	{
		private static IDocumentBatch Batch(string batchId, params string[] ids)
		{
			IDocumentBatch batch = DocumentmessagesMessageFactory.CreateDocumentBatch(batchId);
			foreach (string id in ids)
				batch.GetDocuments().Add(DocumentmessagesMessageFactory.CreateDocument(DocumentmessagesMessageFactory.CreateDocumentId(id, "docs")));
			return batch;
		}

		private static IDocumentIdBatch IdBatch(string batchId, params string[] ids)
		{
			IDocumentIdBatch batch = DocumentmessagesMessageFactory.CreateDocumentIdBatch(batchId);
			foreach (string id in ids)
				batch.GetDocIds().Add(DocumentmessagesMessageFactory.CreateDocumentId(id, "docs"));
			return batch;
		}

		[Fact]
		public void SerializingDispatcherHoldsABatchUntilEveryBatchSharingItsDocumentsCompletes()
		{
			RecordingSessions sessions = new RecordingSessions();
			SerializingDispatcher dispatcher = new SerializingDispatcher(sessions, new NoCallback(), 0);
			dispatcher.Add(Batch("b1", "a"));
			dispatcher.Add(Batch("b2", "a", "b"));
			dispatcher.Update(Batch("b3", "b"));
			dispatcher.Remove(IdBatch("b4", "c", "c"));
			Assert.Equal(new object[] { "b1", "b4" }, sessions.Sent.ToArray());
			dispatcher.Completed("unknown");
			dispatcher.Completed("b1");
			Assert.Equal(new object[] { "b1", "b4", "b2" }, sessions.Sent.ToArray());
			dispatcher.Completed("b2");
			Assert.Equal(new object[] { "b1", "b4", "b2", "b3" }, sessions.Sent.ToArray());
			dispatcher.Completed("b3");
			dispatcher.Completed("b4");
			dispatcher.Remove(IdBatch("b5", "a", "b", "c"));
			Assert.Equal("b5", sessions.Sent[4]);
		}

		[Fact]
		public void SerializingDispatcherReportsABatchItCannotSendAndReleasesItsDocuments()
		{
			RecordingSessions sessions = new RecordingSessions();
			RecordingCallback cb = new RecordingCallback();
			SerializingDispatcher dispatcher = new SerializingDispatcher(sessions, cb, 0);
			dispatcher.Add(Batch("b1", "a"));
			dispatcher.Add(Batch("bad2", "a"));
			dispatcher.Update(Batch("b3", "a"));
			dispatcher.Completed("b1");
			Assert.Equal(new object[] { "completed bad2 False" }, cb.Reports.ToArray());
			Assert.Equal(new object[] { "b1", "b3" }, sessions.Sent.ToArray());
			Assert.Throws<ContentManagerException>(() => dispatcher.Add(Batch("bad4", "b")));
			dispatcher.Add(Batch("b5", "b"));
			Assert.Equal(new object[] { "b1", "b3", "b5" }, sessions.Sent.ToArray());
		}

		[Fact]
		public void EnumTypesResolveToTheSharedInstances()
		{
			Assert.Equal(new object[] { ModifyMode.INCLUDE, ModifyMode.INCLUDE_BELOW, ModifyMode.INCLUDE_ABOVE, ModifyMode.EXCLUDE, ModifyMode.EXCLUDE_BELOW, ModifyMode.EXCLUDE_ABOVE },
				ModifyMode.VALUES.ToArray());
			Assert.Same(ModifyMode.EXCLUDE_ABOVE, ModifyMode.getOppositeMode("INCLUDE_ABOVE"));
			Assert.Same(ErrorType.NO_SUCH_RESULT, ErrorType.NO_SUCH_RESULT.ReadResolve());
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, QueryFactory.NewInstance().CreateParameter("hits", 5));
			stream.Position = 0;
			Assert.Equal(5, ((ISearchParameter)formatter.Deserialize(stream)).IntValue);
		}

		[Fact]
		public void ListHashRemovesKeysAndValuesWithTheirEntries()
		{
			ListHash map = new ListHash(true);
			map.Add("k", "v");
			map.Add("k", "w");
			map.Add("j", "v");
			Assert.Equal(new object[] { "w" }, new ArrayList(map.RemoveKey("k")).ToArray());
			Assert.False(map.ContainsKey("k"));
			Assert.Equal(new object[] { "j" }, new ArrayList(map.RemoveValue("v")).ToArray());
			Assert.False(map.ContainsValue("v"));
			Assert.True(map.IsEmpty());
		}

		[Fact]
		public void CheetahBuilderMapsEachElementType()
		{
			Document doc = new Document("mapped");
			doc.AddElement(new StringElement("s", "text"));
			doc.AddElement(new IntegerElement("i", -3));
			doc.AddElement(new UnsignedIntegerElement("u", 4000000000));
			doc.AddElement(new BoolElement("b", false));
			doc.AddElement(new FloatElement("f", 1.5f));
			doc.AddElement(new DoubleElement("d", 1e300));
			doc.AddElement(new DateTimeElement("t", new DateTime(1970, 1, 1, 0, 1, 5)));
			doc.AddElement(new BinaryElement("x", new byte[] { 255 }));
			doc.AddElement(new IntegerCol("ic", new ArrayList { 4, 5 }));
			StringCol strings = new StringCol("sc");
			strings.AddValue("v");
			doc.AddElement(strings);
			doc.SetRoutingAttribute("r", "route");
			CheetahBuilder builder = new CheetahBuilder("docs");
			builder.Visit(new XMLDocument("before", "<documents/>"));
			doc.Accept(builder);

			XElement mapped = ((no.fast.messages.documentmessages.Document)builder.CheetahDoc).ToXml();
			Assert.Equal("<document id=\"mapped\" collection=\"docs\">"
				+ "<attribute name=\"s\" type=\"string\"><value>text</value></attribute>"
				+ "<attribute name=\"i\" type=\"integer\"><value>-3</value></attribute>"
				+ "<attribute name=\"u\" type=\"string\"><value>4000000000</value></attribute>"
				+ "<attribute name=\"b\" type=\"bool\"><value>False</value></attribute>"
				+ "<attribute name=\"f\" type=\"float\"><value>1.5</value></attribute>"
				+ "<attribute name=\"d\" type=\"float\"><value>Infinity</value></attribute>"
				+ "<attribute name=\"t\" type=\"integer\"><value>65</value></attribute>"
				+ "<attribute name=\"x\" type=\"bytes\"><value>/w==</value></attribute>"
				+ "<attribute name=\"ic\" type=\"integers\"><value>4</value><value>5</value></attribute>"
				+ "<attribute name=\"sc\" type=\"strings\"><value>v</value></attribute>"
				+ "<routing name=\"r\" type=\"string\"><value>route</value></routing></document>", mapped.ToString(SaveOptions.DisableFormatting));
		}

		[Fact]
		public void DocumentKeepsOneElementForEachName()
		{
			Document doc = new Document("rules", new StringElement("title", "old"));
			doc.AddElement(new StringElement("title", "new"));
			Assert.Equal(1, doc.Elems.Count);
			Assert.Equal("new", doc.GetElement("title").ToString());
			Assert.Null(doc.RemoveElement("missing"));
			Assert.Equal("new", doc.RemoveElement("title").ToString());
			Assert.False(doc.HasElement("title"));
			Assert.Throws<DocumentException>(() => doc.GetElement("title"));
			Assert.Throws<DocumentException>(() => new UnsignedIntegerElement("n", -1));
			Assert.Throws<DocumentException>(() => new UnsignedIntegerElement("n", 4294967296));
		}
	}
}
