// Stand-in for the content distributor client (no.fast.dsinterfaces.documentprocessing): sessions
// send their batches to the stand-in node, and the node's answer comes back to the session's
// callback servant on another thread, in the order the batches were sent.
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Xml.Linq;
using no.fast.messages.documentmessages;
using no.fast.middleware;

namespace no.fast.dsinterfaces.documentprocessing
{
	public interface IContentCallback
	{
		void ReceivedByProcessingEngine(string batchId);
		void CompletedByProcessingEngine(string batchId, IStatusUpdate status);
		void ReceivedByIndexingEngine(string batchId);
		void PersistedByIndexingEngine(string batchId, IStatusUpdate status);
	}

	public abstract class AbstractContentCallbackServant : IContentCallback
	{
		public abstract void ReceivedByProcessingEngine(string batchId);
		public abstract void CompletedByProcessingEngine(string batchId, IStatusUpdate status);
		public abstract void ReceivedByIndexingEngine(string batchId);
		public abstract void PersistedByIndexingEngine(string batchId, IStatusUpdate status);
	}

	/// <summary>Only servants that are activated receive callbacks.</summary>
	public class ContentCallbackServantHandle
	{
		private static ArrayList active = ArrayList.Synchronized(new ArrayList());
		private AbstractContentCallbackServant servant;

		public static ContentCallbackServantHandle Create(AbstractContentCallbackServant servant)
		{
			ContentCallbackServantHandle handle = new ContentCallbackServantHandle();
			handle.servant = servant;
			return handle;
		}

		public void Activate() { active.Add(servant); }
		public void Deactivate() { active.Remove(servant); }
		internal static bool IsActive(IContentCallback servant) { return active.Contains(servant); }
	}

	public interface ISessionFactory
	{
		ISession CreateSession(IContentCallback callback, IContentCallbackOptions options, int priority);
		void DestroySession(string sessionId);
		bool IsAvailable();
	}

	public interface ISession
	{
		string GetSessionId();
		void AddDocuments(IDocumentBatch batch);
		void UpdateDocuments(IDocumentBatch batch);
		void RemoveDocuments(IDocumentIdBatch batch);
	}

	public static class SessionFactoryFactory
	{
		public static ISessionFactory CreateSessionFactory(string name)
		{
			NodeClient.Call("resolve?name=" + Uri.EscapeDataString(name), null);
			return new SessionFactory();
		}
	}

	internal class SessionFactory : ISessionFactory
	{
		public ISession CreateSession(IContentCallback callback, IContentCallbackOptions options, int priority)
		{
			return new Session(NodeClient.Call("session", "").Trim(), callback, (ContentCallbackOptions)options);
		}

		public void DestroySession(string sessionId)
		{
			NodeClient.Call("destroy?session=" + sessionId, "");
		}

		public bool IsAvailable()
		{
			int status;
			NodeClient.Call("ping", null, out status);
			return status == 200;
		}
	}

	internal class Session : ISession
	{
		private string id;
		private IContentCallback callback;
		private ContentCallbackOptions options;
		private Task reports = Task.FromResult(0);

		internal Session(string id, IContentCallback callback, ContentCallbackOptions options)
		{
			this.id = id;
			this.callback = callback;
			this.options = options;
		}

		public string GetSessionId() { return id; }
		public void AddDocuments(IDocumentBatch batch) { Send(((DocumentBatch)batch).ToXml("add"), batch.GetBatchId()); }
		public void UpdateDocuments(IDocumentBatch batch) { Send(((DocumentBatch)batch).ToXml("update"), batch.GetBatchId()); }
		public void RemoveDocuments(IDocumentIdBatch batch) { Send(((DocumentBatch)batch).ToXml("remove"), batch.GetBatchId()); }

		private void Send(XElement batch, string batchId)
		{
			int status;
			string text = NodeClient.Call("batch?session=" + id, batch.ToString(), out status);
			if (status == 404)
				throw new ConfigurationError(text);
			if (status == 400)
				throw new BatchFormatError(text);
			if (status != 200)
				throw new MiddlewareException(text);
			IStatusUpdate update = new StatusUpdate(XElement.Parse(text));
			lock (this)
				reports = reports.ContinueWith(t => Report(batchId, update));
		}

		private void Report(string batchId, IStatusUpdate update)
		{
			if (!ContentCallbackServantHandle.IsActive(callback))
				return;
			if (options.ReceivedByProcessing)
				callback.ReceivedByProcessingEngine(batchId);
			if (options.CompletedByProcessing)
				callback.CompletedByProcessingEngine(batchId, update);
			if (options.ReceivedByIndexing)
				callback.ReceivedByIndexingEngine(batchId);
			if (options.PersistedByIndexing)
				callback.PersistedByIndexingEngine(batchId, update);
		}
	}

	public class ServiceUnavailable : Exception
	{
		public ServiceUnavailable(string message) : base(message) {}
	}

	public class BatchFormatError : Exception
	{
		public BatchFormatError(string message) : base(message) {}
	}

	public class ConfigurationError : Exception
	{
		public ConfigurationError(string message) : base(message) {}
	}
}
