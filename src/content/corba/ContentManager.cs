/*
 * Converts content into document batches and hands them to a dispatcher; the factory below creates
 * such managers. Each add, update or remove takes a new batch id from the dispatcher, builds the
 * batch, passes it on and returns the id. The factory caches the collection list from the
 * configuration service and resolves the session factory that dispatchers use for sessions. It
 * resolves the session factory again whenever it reports itself unavailable.
 */
using System;
using System.Collections.Specialized;
using no.fast.ds.common;
using no.fast.ds.content;
using no.fast.dsinterfaces.documentprocessing;
using no.fast.dsinterfaces.statusservice;
using no.fast.messages.documentmessages;
using no.fast.middleware;

namespace no.fast.ds.content.corba
{
	internal class ContentManager : AbstractContentManager
	{

		private string collection;
		private IDispatcher dispatcher;
		private ISessionFactoryHandler sfh;
        
		private long priority;

		public ContentManager(ISessionFactoryHandler sfh, string collection, IContentCallback cb, int priority, bool ignoreUpdateSequence) : base(collection)
		{

			this.priority = priority;
				
			this.sfh = sfh;
			this.collection = collection;
			this.dispatcher = null;
			// Ignoring update order gives a SimpleDispatcher; otherwise the manager uses a
			// SerializingDispatcher.
			if (ignoreUpdateSequence)
				dispatcher = new SimpleDispatcher(sfh, cb, priority);
			else
				dispatcher = new SerializingDispatcher(sfh, cb, priority);
		}

		/// <summary>
		/// Releases the remote session and servant when the object is collected; errors are
		/// swallowed so they never escape the finalizer.
		/// </summary>
		~ContentManager() {
			try {
				dispatcher.Deactivate();
			} catch(Exception) {}
		}

		
		public override bool HasContent(string contentId)
		{
			try {
				// Looks up the status service on every call; any recorded stage other than
				// Undefined counts as present.
				IStatus status = StatusFactory.CreateStatus("fds/statusservice_0");
				IDocumentId docId = DocumentmessagesMessageFactory.CreateDocumentId(contentId, collection);
				IDocumentStatus docStat = status.GetDocumentStatus(docId);
				if (docStat.GetLastStage() != BatchStage.Undefined)
					return true;
				else
					return false;
			} catch (MiddlewareException e) {
				// Wrapped with an empty message, keeping the middleware error as the cause.
				throw new ContentManagerException("",e);
			} catch (InRecoveryMode e) {
				throw new ContentManagerException("Statusserver in recovery mode", e);
			}
		}
		
		public override string AddContent(IContent content) {
			System.Collections.ArrayList content_list = new System.Collections.ArrayList(1);
			content_list.Add(content);
			return AddContents(content_list);
		}

		/// <summary>
		/// No routing attributes means an empty RoutingAttributes, not null, so CreateDocuments can
		/// enumerate it.
		/// </summary>
		public override string AddContents(System.Collections.ArrayList contents) {
			RoutingAttributes ra = new RoutingAttributes();
			return AddContents(contents, ra);
		}
		
		public override string AddContents(System.Collections.ArrayList contents, RoutingAttributes ra) {
			// The id is taken before sending, so it is returned only if Add does not throw.
			string batchId = dispatcher.CreateBatchId();
			dispatcher.Add(CreateDocuments(batchId, contents, ra));
			return batchId;
		}

		public override string RemoveContent(string contentId) {
			StringCollection l = new StringCollection();
			l.Add(contentId);
			return RemoveContents(l);
		}

		public override string RemoveContents(StringCollection contentIds) {
			string batchId = dispatcher.CreateBatchId();
			dispatcher.Remove(CreateDocumentIds(batchId, contentIds));
			return batchId;
		}

		public override string UpdateContent(IContent content) {
			System.Collections.ArrayList content_list = new System.Collections.ArrayList(1);
			content_list.Add(content);
			return UpdateContents(content_list);
		}
				
		public override string UpdateContents(System.Collections.ArrayList contents) {
			RoutingAttributes ra = new RoutingAttributes();
			return UpdateContents(contents, ra);
		}

		public override string UpdateContents(System.Collections.ArrayList contents, RoutingAttributes ra) {
			string batchId = dispatcher.CreateBatchId();
			dispatcher.Update(CreateDocuments(batchId, contents, ra));
			return batchId;
		}
			
		/// <summary>
		/// One builder serves the whole batch, and its current document is added after each Accept,
		/// so each content item must start a new document. Routing attributes given here apply to
		/// the whole batch, while RoutingAttributes visited inside content go to single documents.
		/// </summary>
		private IDocumentBatch CreateDocuments(string batchId, System.Collections.ArrayList docs, RoutingAttributes routing) {
			IDocumentBatch batch = DocumentmessagesMessageFactory.CreateDocumentBatch(batchId);
			CheetahBuilder visitor = new CheetahBuilder(collection);
			foreach(IContent c in docs) {
				c.Accept(visitor);
				batch.GetDocuments().Add(visitor.CheetahDoc);
			}
			
			foreach (System.Collections.DictionaryEntry o in routing)
				batch.GetRoutingAttributes().Add(DocumentmessagesMessageFactory.CreateStringAttribute((String) o.Key, (String) o.Value));
						
			return batch;
		}
		
		private IDocumentIdBatch CreateDocumentIds(string batchId, StringCollection docIds) {
			IDocumentIdBatch batch = DocumentmessagesMessageFactory.CreateDocumentIdBatch(batchId);
			foreach (string s in docIds)
				batch.GetDocIds().Add(DocumentmessagesMessageFactory.CreateDocumentId(s, collection));
			return batch;
		}
	}

	/// <summary>
	/// Creates content managers and acts as their ISessionFactoryHandler, so every manager from one
	/// factory shares its session factory and its cached collection list.
	/// </summary>
	internal class ContentManagerFactory : IContentManagerFactory, ISessionFactoryHandler {
		private IConfigServerBridge csBridge;
		private StringCollection csCols;
		private ISessionFactory sessionFactory;
		private string cdName;

		public ContentManagerFactory(string cdName) {
			this.cdName = cdName;
			// The bridge must exist before collections are fetched. A ConfigException from the
			// bridge or from the session factory is not caught here.
			try {
				csBridge = new no.fast.ds.common.corba.ConfigServerBridge();
				RefreshCollections();
				ResolveSessionFactory();
			} catch (ConfigServerException e) {
				throw new ContentManagerFactoryException("Unable to communicate with Configserver", e);
			}
		}

		internal void ResolveSessionFactory() {
			try {
				sessionFactory = SessionFactoryFactory.CreateSessionFactory(cdName);
			} catch (MiddlewareException e) {
				throw new ConfigException("Failed to initialize session with document engine", e);
			}
		}

		public ISessionFactory GetSessionFactory() {
			// Checked on every request, so dispatchers that create or destroy sessions pick up a
			// re-resolved factory.
			if (!sessionFactory.IsAvailable())
				ResolveSessionFactory();
			return sessionFactory;
		}

		public string GetDefaultCollection() {
			// The first collection from the configuration service is the default; with no
			// collections the default is null.
			if (csCols.Count == 0)
				return null;
			else
				return csCols[0];
		}

		public StringCollection GetCollections() {
			return csCols;
		}

		public bool HasCollection(string collection) {
			return csCols.Contains(collection);
		}

		public bool IsDefaultCollection(string collection) {
			// String == compares values, so with no collections only a null argument matches.
			return GetDefaultCollection()==collection;
		}

		public IContentManager Create() {
			if (csCols.Count >= 1) return Create(csCols[0]);
			else return null;
		}

		/// <summary>
		/// Defaults to priority 0 and to ignoring update order, which gives a SimpleDispatcher.
		/// </summary>
		public IContentManager Create(string collection, IContentCallback cb) {
			try { 
				return new ContentManager(this, collection, cb, 0, true); 
			} catch (ContentManagerException e) { 
				// A ContentManagerException from dispatcher setup is rewrapped with an empty
				// message.
				throw new ContentManagerFactoryException("", e);
			} 
		}
		
		public IContentManager Create(string collection, IContentCallback cb, int priority, bool ignoreUpdateSequence) {
			try { 
				return new ContentManager(this, collection, cb, priority, ignoreUpdateSequence); 
			} catch (ContentManagerException e) {
				throw new ContentManagerFactoryException("", e);
			}
		}

		public IContentManager Create(string collection, int priority, bool ignoreUpdateSequence) {
			// Without a caller callback, a NoCallback instance is passed.
			NoCallback cb = new NoCallback();
			return Create(collection, cb, priority, ignoreUpdateSequence);
		}

		public IContentManager Create(string collection) {
			NoCallback cb = new NoCallback(); 
			return Create(collection, cb, 0, true);
		}

		/// <summary>
		/// Replaces the cached list; HasCollection and the default-collection methods see changes
		/// only after this runs. A failure keeps only the text of the error and attaches no cause.
		/// </summary>
		public void RefreshCollections() {
			try {
				csCols = csBridge.GetCollections();
			} catch (ConfigServerException e) {
				throw new ContentManagerFactoryException(e.ToString());
			}
		}
	}
}
