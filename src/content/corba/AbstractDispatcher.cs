/*
 * Base for dispatchers that send document batches to the content distributor through a remote
 * session. Construction activates a callback servant for the caller's IContentCallback, then
 * creates a session that uses that callback. The session factory is fetched from an
 * ISessionFactoryHandler each time it is needed. Subclasses choose ordering through Serialize and
 * implement Add, Update, Remove and Completed on top of SendAdd, SendUpdate and SendRemove, which
 * recreate the session and retry once after a middleware error.
 */
using System;
using no.fast.dsinterfaces.documentprocessing;
using no.fast.messages.documentmessages;
using no.fast.middleware;
using no.fast.ds.common;
using System.Diagnostics;
using System.Text;

namespace no.fast.ds.content.corba
{
	internal abstract class AbstractDispatcher : IDispatcher {

		private ISessionFactoryHandler sfh;
		private ISession session;
		private int priority;
		private string sessionId;
		private long batchIdCounter;
		private no.fast.dsinterfaces.documentprocessing.IContentCallback contentCallback;
		private ContentCallbackServantHandle callbackHandle;
		private IContentCallbackOptions callbackOptions;

		public AbstractDispatcher(ISessionFactoryHandler sfh, IContentCallback cb, int priority) {
			this.sfh = sfh;
			this.priority = priority;
			this.contentCallback = null;
			this.callbackOptions = null;
			this.batchIdCounter = 0;
			try {
				CallbackServant callback = SetupCallback(cb);
				// Links the servant back to this dispatcher so that processing-completion
				// notifications reach Completed.
				callback.Dispatcher = this;
			} catch(ContentManagerException e) {
				callbackHandle.Deactivate();
				throw e;
			}
			// Runs after the callback is set up, because the session is created with that callback
			// and its options. A failure deactivates the servant, as above.
			try {
				CreateSession();
			} catch(ContentManagerException) {
				callbackHandle.Deactivate();
				throw;
			}
		}

		~AbstractDispatcher()
		{}

		/// <summary>
		/// Destroys the remote session first, fetching the factory again through the handler, and
		/// then deactivates the callback servant.
		/// </summary>
		public void Deactivate() {
			sfh.GetSessionFactory().DestroySession(session.GetSessionId());
			callbackHandle.Deactivate();
			return;
		}
		
		private CallbackServant SetupCallback(IContentCallback cb)
		{
			CallbackServant callback = new CallbackServant(cb);
			callbackHandle = ContentCallbackServantHandle.Create(callback);
			callbackHandle.Activate();
			contentCallback = callback;
			// Processing-completion notifications are requested whenever Serialize() is true, even
			// if the caller disabled them, because CompletedByProcessingEngine is what calls
			// Completed. The servant still checks the caller's own flag before forwarding the
			// notification to the caller.
			bool shouldBeSet = Serialize() ? true : cb.CompletedByProcessingCallbackEnabled;
			callbackOptions = DocumentmessagesMessageFactory.CreateContentCallbackOptions(false, shouldBeSet, cb.ReceivedByIndexingCallbackEnabled, cb.PersistedByIndexingCallbackEnabled);
			return callback;
		}

		public void CreateSession() 
		{
			try {
				// Replaces session and sessionId. The Send methods call this again after a
				// middleware error, so later batch ids carry the new session id.
				session = sfh.GetSessionFactory().CreateSession(contentCallback, callbackOptions, priority);
				sessionId = session.GetSessionId();
			} catch (MiddlewareException me) {
				throw new ContentManagerException("Failed to create sesison with  content distributor", me);
			} catch (ConfigurationError ce) {
				throw new ContentManagerException("Failed to create sesison with  content distributor", ce);
			}
		}

		/// <summary>
		/// Builds 'c&lt;process id&gt;-s&lt;session id&gt;-b&lt;counter&gt;-&lt;ticks&gt;'. With
		/// process 4242, session 7 and a fresh counter, the first id is 'c4242-s7-b0-' followed by
		/// DateTime.Now.Ticks. The counter belongs to this dispatcher and is post-incremented; 20
		/// is only the builder's initial capacity.
		/// </summary>
		public string CreateBatchId()
		{ 
			StringBuilder sb = new StringBuilder(20);
			sb.Append("c");
			sb.Append(Process.GetCurrentProcess().Id);
			sb.Append("-s");
			sb.Append(sessionId);
			sb.Append("-b");
			sb.Append(batchIdCounter++);
			sb.Append("-");
			sb.Append(DateTime.Now.Ticks);
			return sb.ToString();
		
		}

		public void SendAdd(IDocumentBatch batch) {
			try {
				session.AddDocuments(batch);
			} catch (MiddlewareException me) {
				// Retries once on a new session. If the retry fails with a middleware error, the
				// wrapped cause is the first error. A ContentManagerException from CreateSession,
				// or any other error raised here, escapes unwrapped, because the sibling catch
				// clauses do not cover exceptions thrown inside this handler.
				try {
					CreateSession();
					session.AddDocuments(batch);
				} catch (MiddlewareException) {
					throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), me);
				}
			} catch (ServiceUnavailable su) {
				// A ServiceUnavailable whose message contains 'timed out' becomes a
				// TimeoutException; any other becomes a ContentManagerException.
				if (su.Message.IndexOf("timed out",0) != -1)
					throw new TimeoutException("Failed to send batch " + batch.GetBatchId(), su);
				else
					throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), su);
			} catch (BatchFormatError bf) {
				throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), bf);
			} catch (ConfigurationError cfgErr) {
				throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), cfgErr);
			}
		}

		public void SendUpdate(IDocumentBatch batch) {
			try {
				session.UpdateDocuments(batch);
			} catch (MiddlewareException) {
				// Same retry as SendAdd, but here the wrapped cause is the error from the retry,
				// not the first one.
				try {
					CreateSession();
					session.UpdateDocuments(batch);
				} catch (MiddlewareException me2) {
					throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), me2);
				}
			} catch (ServiceUnavailable su) {		
				if (su.Message.IndexOf("timed out",0) != -1)
					throw new TimeoutException("Failed to send batch " + batch.GetBatchId(), su);	
				else
					throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), su);	
			} catch (BatchFormatError bf) {
				throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), bf);	
			} catch (ConfigurationError cfgErr) {
				throw new ContentManagerException("Failed to send batch " + batch.GetBatchId(), cfgErr);
			}
		}

		public void SendRemove(IDocumentIdBatch idBatch) {
			try {
				session.RemoveDocuments(idBatch);
			} catch (MiddlewareException me) {
				// Same retry as SendAdd; a failed retry reports the first error as its cause.
				try {
					CreateSession();
					session.RemoveDocuments(idBatch);
				} catch (MiddlewareException) {
					throw new ContentManagerException("Failed to send batch " + idBatch.GetBatchId(), me);
				}
			} catch (ServiceUnavailable su) {
				if (su.Message.IndexOf("timed out",0) != -1)
					throw new TimeoutException("Failed to send batch " + idBatch.GetBatchId(), su);
				else
					throw new ContentManagerException("Failed to send batch " + idBatch.GetBatchId(), su);
			} catch (BatchFormatError bf) {
				throw new ContentManagerException("Failed to send batch " + idBatch.GetBatchId(), bf);
			} catch (ConfigurationError cfgErr) {
				throw new ContentManagerException("Failed to send batch " + idBatch.GetBatchId(), cfgErr);
			}
		}

		/// <summary>
		/// Read during construction, by SetupCallback, to decide whether processing-completion
		/// notifications are forced on.
		/// </summary>
		protected abstract bool Serialize();

		public abstract void Add(IDocumentBatch documentBatch);

		public abstract void Update(IDocumentBatch documentBatch);

		public abstract void Remove(IDocumentIdBatch documentIdBatch);

		/// <summary>
		/// Called by CallbackServant with the batch id each time the engine reports that processing
		/// is complete.
		/// </summary>
		public abstract void Completed(string batchId);
	}
	
	/// <summary>
	/// Remote callback servant that relays engine notifications to the owning dispatcher and to the
	/// caller's IContentCallback, honouring the caller's per-notification enable flags.
	/// </summary>
	internal class CallbackServant : AbstractContentCallbackServant {
		
		private IDispatcher dispatcher;
		private IContentCallback cb;

		public CallbackServant(IContentCallback cb) {
			this.cb = cb;
			this.dispatcher = null;
		}

		public IDispatcher Dispatcher {
			get {
				return dispatcher;
			}
			set {
				this.dispatcher = value;
			}
		}

		public override void ReceivedByProcessingEngine(string Batchid) {}

		public override void CompletedByProcessingEngine(string Batchid, no.fast.messages.documentmessages.IStatusUpdate Status) 
		{
			// The dispatcher is told first, whatever the caller's flag says; the field is null
			// only until the dispatcher's constructor assigns it.
			if (dispatcher != null)
				dispatcher.Completed(Batchid);
			if(cb.CompletedByProcessingCallbackEnabled)
				cb.CompletedByProcessingEngine(Batchid, Status.GetSuccessful(), Status.GetBatchError(), ConvertErrors(Status.GetErrors()));
		}
		
		public override void PersistedByIndexingEngine(string Batchid, no.fast.messages.documentmessages.IStatusUpdate Status) {
			if(cb.PersistedByIndexingCallbackEnabled)
				cb.PersistedByIndexingEngine(Batchid, Status.GetSuccessful(), Status.GetBatchError(), ConvertErrors(Status.GetErrors()));
		}

		public override void ReceivedByIndexingEngine(string Batchid) {
			if(cb.ReceivedByIndexingCallbackEnabled)
				cb.ReceivedByIndexingEngine(Batchid);
		}

		/// <summary>
		/// Maps each engine error, in the same order, to a DocumentError carrying the document id
		/// string, the message and the module.
		/// </summary>
		private DocumentErrors ConvertErrors(System.Collections.ArrayList docErrors) {
			System.Collections.ArrayList de = new System.Collections.ArrayList(docErrors.Count);
			foreach (no.fast.messages.documentmessages.IDocumentError err in docErrors)
				de.Add(new DocumentError(err.GetId().GetId(), err.GetErrorMessage(), err.GetModule()));
			return new DocumentErrors(de);
		}
	}
}
