using System.Collections;
using System.Collections.Specialized;

namespace no.fast.ds.content
{
	/// <summary>
	/// Provide a set of methods to update the content of a document collection.
	/// </summary>
	/// <remarks>
	/// Previously known as ContentCollection
	/// </remarks>
	public interface IContentManager
	{
		/// <remarks>
		/// Previously called getContentCollection()
		/// </remarks>
		string GetCollection();
			
		/// <summary>
		/// Determine if the document collection of this FastCallEndpoint holds a content object
		/// with the Id identified by the parameter contentId
		/// </summary>
		/// <param name="contentId">The content id.</param>
		bool HasContent(string contentId);
			
		/// <summary>
		/// Inserts a content object to a collection, at the default priority level.
		/// </summary>
		/// <param name="content">the Content object (Document or ContentBatch)</param>
		string AddContent(IContent content);
			
		/// <summary>
		/// Inserts an array of content objects to a collection, at the default priority level.
		/// The content objects will be inserted in the same order as in the array content.
		/// </summary>
		/// <param name="contents">An array of Content objects</param>
		string AddContents(ArrayList contents);

		/// <summary>
		/// Inserts an array of content objects to a collection, using the specified priority for the
		/// insertion of the content. The content objects will be inserted in the same order
		/// as placed in the array content
		/// </summary>
		/// <param name="contents">An array of Content objects</param>
		string AddContents(ArrayList contents, RoutingAttributes routing);

		/// <summary>
		/// Removes a document from a collection, at the default priority level.
		/// </summary>
		/// <param name="contentId">The document id to remove</param>
		string RemoveContent(string contentId);
			
		/// <summary>
		/// Removes chunk of content from a collection, using the default priority level
		/// </summary>
		/// <param name="contentIds">an array- or string collection containing content ids for the
		/// documents to remove</param>
		string RemoveContents(StringCollection contentIds);
			
		/// <summary>
		/// Updates a document in a collection, using the default priority.
		/// </summary>
		/// <param name="content">A document or ContentBatch</param>
		string UpdateContent(IContent content);
			
		/// <summary>
		/// Perform strict updates on an array of content objects in a collection, at the
		/// default priority level. Content Objects may not be documents or ContentBatches.
		/// The array contents will be updated in the same order as specified in the tuple.
		/// </summary>
		/// <param name="contents">An array of Content objects</param>
		string UpdateContents(ArrayList contents);
			
		/// <summary>
		/// Updates an array of content objects to a collection. The content objects will be updated in the same order as specified in the array.
		/// </summary>
		/// <param name="contents">An array of Content objects</param>
		string UpdateContents(ArrayList contents, RoutingAttributes routing);
	}
	
	/// <remarks>
	/// Previously known as ContentCollectionFactory
	/// </remarks>
	public interface IContentManagerFactory
	{
		/// <summary>
		/// Retrieve the name of the default document collection
		/// (<code>&lt;cluster &gt;&lt;indexer &gt;/default </code>).
		/// </summary>
		/// <returns>Name of the default document collection</returns>
		string GetDefaultCollection();

		/// <summary>
		/// Retrieve a list of collections that this connection is connected to.
		/// </summary>
		/// <returns>A StringCollection</returns>
		StringCollection GetCollections();

		/// <summary>
		/// Determine if the connection is connected to the collection named collection.
		/// </summary>
		/// <param name="collection">The collection to check</param>
		bool HasCollection(string collection);

		/// <summary>
		/// Determine if collection is the default document collection
		/// .
		/// </summary>
		/// <param name="collection">Collection name</param>
		/// <returns>True if collection is the default collection</returns>
		bool IsDefaultCollection(string collection);

		/// <summary>
		/// Creates a content collection with the name value of argument collection, using the default
		/// priority level (1000), and the default value of ignoreUpdateSequence (false).
		/// </summary>
		/// <param name="collection">The collection value.</param>
		/// <remarks>Previously known as getContentCollection(collection),
		/// </remarks>
		IContentManager Create(string collection);

		/// <summary>
		/// Creates a content collection with the name value of argument collection, using the default
		/// priority level (1000) and default ignoreUpdateSequence (false).
		/// </summary>
		/// <param name="collection">The collection value</param>
		/// <param name="cb">
		/// A call back interface registered in the ContentCollection object. Status information and information about transactions will be returned through methods in this call back interface. This argument can be null.
		/// </param>
		/// <remarks>Previously known as getContentCollection(collection, cb),
		/// </remarks>
		IContentManager Create(string collection, IContentCallback cb);

		/// <summary>
		/// Creates a content collection with the name value of argument collection, using the specified
		/// priority level and the value of ignoreUpdateSequence.
		/// </summary>
		/// <param name="collection">The collection value.</param>
		/// <param name="priority">
		/// Indexing priority, i.e. the priority of the content being inserted into the collection (Content Collection). See
		/// <see cref="RoutingAttributes.HIGHEST_PRIORITY">While scanning</see>, 
		/// <see cref="RoutingAttributes.HIGH_PRIORITY">While scanning</see>, 
		/// <see cref="RoutingAttributes.MEDIUM_PRIORITY">For scanning</see>, 
		/// <see cref="RoutingAttributes.LOW_PRIORITY">When idle</see>, 
		/// <see cref="RoutingAttributes.LOWEST_PRIORITY">When idle</see> priorities.
		/// </param>
		/// <param name="ignoreUpdateSequence">Relaxed update ordering for increased throughput etc.</param>
		/// <remarks>Previously known as getContentCollection(collection, priority),
		/// </remarks>
		IContentManager Create(string collection, int priority, bool ignoreUpdateSequence);

		/// <summary>
		/// Creates a content collection with the name value of argument collection, using the specified
		/// priority level, the value of ignoreUpdateSequence and the cb argument as a callback
		/// structure.
		/// </summary>
		/// <param name="collection">The collection value.</param>
		/// <param name="cb">
		/// A call back interface registered in the ContentCollection object. Status information and information about transactions will be returned through methods in this call back interface. This argument can be null.
		/// </param>
		/// <param name="priority">
		/// Indexing priority, i.e. the priority of the content being inserted into the collection (Content Collection). See
		/// <see cref="RoutingAttributes.HIGHEST_PRIORITY">While scanning</see>, 
		/// <see cref="RoutingAttributes.HIGH_PRIORITY">While scanning</see>, 
		/// <see cref="RoutingAttributes.MEDIUM_PRIORITY">For scanning</see>, 
		/// <see cref="RoutingAttributes.LOW_PRIORITY">When idle</see>, 
		/// <see cref="RoutingAttributes.LOWEST_PRIORITY">When idle</see> priorities.
		/// </param>
		/// <param name="ignoreUpdateSequence">Relaxed update ordering for increased throughput etc.</param>
		/// <remarks>Previously known as getContentCollection(collection, cb, priority),
		/// </remarks>
		IContentManager Create(string collection, IContentCallback cb, int priority, bool ignoreUpdateSequence);

		/// <summary>
		/// Refreshes the registry of document collections. This method asks the
		/// registry of scan masters for an updated list of document collections.
		/// This method must be called for collections to be updatable after the
		/// first call to <c>&lt;ContentCollectionFactory.&gt;create()</c> has been made.
		/// </summary>
		void RefreshCollections();

		/// <summary>
		/// see getContentCollection(string collection)
		/// </summary>
		/// <remarks>Previously known as getContentCollection()</remarks>
		IContentManager Create();
	}
}
