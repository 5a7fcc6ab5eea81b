// Stand-in for the document message types of the middleware (no.fast.messages.documentmessages):
// documents, ids, batches, typed attributes and status reports, as plain objects that the
// stand-in session writes as XML for the stand-in node.
using System;
using System.Collections;
using System.Globalization;
using System.Xml.Linq;

namespace no.fast.messages.documentmessages
{
	public interface IDocumentId
	{
		string GetId();
	}

	public interface IDocument
	{
		IDocumentId GetDocId();
		IList GetDocumentAttributes();
		IList GetRoutingAttributes();
	}

	public interface IDocumentBatch
	{
		string GetBatchId();
		IList GetDocuments();
		IList GetRoutingAttributes();
	}

	public interface IDocumentIdBatch
	{
		string GetBatchId();
		IList GetDocIds();
	}

	public interface IDocumentError
	{
		IDocumentId GetId();
		string GetErrorMessage();
		string GetModule();
	}

	public interface IStatusUpdate
	{
		bool GetSuccessful();
		string GetBatchError();
		ArrayList GetErrors();
	}

	public interface IContentCallbackOptions {}

	public static class DocumentmessagesMessageFactory
	{
		public static IDocumentId CreateDocumentId(string id, string collection) { return new DocumentId(id, collection); }
		public static IDocument CreateDocument(IDocumentId id) { return new Document(id); }
		public static IDocumentBatch CreateDocumentBatch(string batchId) { return new DocumentBatch(batchId); }
		public static IDocumentIdBatch CreateDocumentIdBatch(string batchId) { return new DocumentBatch(batchId); }

		public static DocumentAttribute CreateStringAttribute(string name, string value) { return new DocumentAttribute(name, "string", value); }
		public static DocumentAttribute CreateIntegerAttribute(string name, int value) { return new DocumentAttribute(name, "integer", value); }
		public static DocumentAttribute CreateBoolAttribute(string name, bool value) { return new DocumentAttribute(name, "bool", value); }
		public static DocumentAttribute CreateFloatAttribute(string name, float value) { return new DocumentAttribute(name, "float", value); }
		public static DocumentAttribute CreateBytearrayAttribute(string name, byte[] value) { return new DocumentAttribute(name, "bytes", value); }
		public static DocumentAttribute CreateIntegerCollection(string name, ArrayList values) { return new DocumentAttribute(name, "integers", values); }
		public static DocumentAttribute CreateStringCollection(string name, ArrayList values) { return new DocumentAttribute(name, "strings", values); }

		public static IContentCallbackOptions CreateContentCallbackOptions(bool receivedByProcessing, bool completedByProcessing, bool receivedByIndexing, bool persistedByIndexing)
		{
			return new ContentCallbackOptions(receivedByProcessing, completedByProcessing, receivedByIndexing, persistedByIndexing);
		}
	}

	/// <summary>A typed attribute; collections hold their values in a list.</summary>
	public class DocumentAttribute
	{
		private string name;
		private string type;
		private object value;

		internal DocumentAttribute(string name, string type, object value)
		{
			this.name = name;
			this.type = type;
			this.value = value;
		}

		internal XElement ToXml(string tag)
		{
			XElement a = new XElement(tag, new XAttribute("name", name), new XAttribute("type", type));
			if (value is ICollection && !(value is byte[]))
				foreach (object v in (ICollection)value)
					a.Add(new XElement("value", Text(v)));
			else
				a.Add(new XElement("value", Text(value)));
			return a;
		}

		private static string Text(object v)
		{
			return v is byte[] ? Convert.ToBase64String((byte[])v) : Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}

	internal class DocumentId : IDocumentId
	{
		internal string Id;
		internal string Collection;

		internal DocumentId(string id, string collection)
		{
			Id = id;
			Collection = collection;
		}

		public string GetId() { return Id; }

		internal XElement ToXml()
		{
			return new XElement("document", new XAttribute("id", Id ?? ""), new XAttribute("collection", Collection ?? ""));
		}
	}

	internal class Document : IDocument
	{
		private IDocumentId id;
		private IList attributes = new ArrayList();
		private IList routing = new ArrayList();

		internal Document(IDocumentId id) { this.id = id; }

		public IDocumentId GetDocId() { return id; }
		public IList GetDocumentAttributes() { return attributes; }
		public IList GetRoutingAttributes() { return routing; }

		internal XElement ToXml()
		{
			XElement d = ((DocumentId)id).ToXml();
			foreach (DocumentAttribute a in attributes)
				d.Add(a.ToXml("attribute"));
			foreach (DocumentAttribute a in routing)
				d.Add(a.ToXml("routing"));
			return d;
		}
	}

	/// <summary>One batch type serves documents and document ids.</summary>
	internal class DocumentBatch : IDocumentBatch, IDocumentIdBatch
	{
		private string batchId;
		private IList items = new ArrayList();
		private IList routing = new ArrayList();

		internal DocumentBatch(string batchId) { this.batchId = batchId; }

		public string GetBatchId() { return batchId; }
		public IList GetDocuments() { return items; }
		public IList GetDocIds() { return items; }
		public IList GetRoutingAttributes() { return routing; }

		internal XElement ToXml(string operation)
		{
			XElement b = new XElement("batch", new XAttribute("operation", operation), new XAttribute("id", batchId));
			foreach (object item in items)
				b.Add(item is Document ? ((Document)item).ToXml() : ((DocumentId)item).ToXml());
			foreach (DocumentAttribute a in routing)
				b.Add(a.ToXml("routing"));
			return b;
		}
	}

	internal class DocumentError : IDocumentError
	{
		private IDocumentId id;
		private string message;
		private string module;

		internal DocumentError(XElement e)
		{
			id = new DocumentId((string)e.Attribute("id"), (string)e.Attribute("collection"));
			module = (string)e.Attribute("module");
			message = e.Value;
		}

		public IDocumentId GetId() { return id; }
		public string GetErrorMessage() { return message; }
		public string GetModule() { return module; }
	}

	/// <summary>Read from the node's answer to a batch: an error element for each failed document.</summary>
	internal class StatusUpdate : IStatusUpdate
	{
		private ArrayList errors = new ArrayList();

		internal StatusUpdate(XElement answer)
		{
			foreach (XElement e in answer.Elements("error"))
				errors.Add(new DocumentError(e));
		}

		public bool GetSuccessful() { return errors.Count == 0; }
		public string GetBatchError() { return ""; }
		public ArrayList GetErrors() { return errors; }
	}

	internal class ContentCallbackOptions : IContentCallbackOptions
	{
		internal bool ReceivedByProcessing, CompletedByProcessing, ReceivedByIndexing, PersistedByIndexing;

		internal ContentCallbackOptions(bool receivedByProcessing, bool completedByProcessing, bool receivedByIndexing, bool persistedByIndexing)
		{
			ReceivedByProcessing = receivedByProcessing;
			CompletedByProcessing = completedByProcessing;
			ReceivedByIndexing = receivedByIndexing;
			PersistedByIndexing = persistedByIndexing;
		}
	}
}
