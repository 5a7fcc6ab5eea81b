using System.Collections;

namespace no.fast.ds.content
{
	/// <summary>
	/// A factory for creating documents and document batches that are used when 
	/// updating content through ContentAPI.Content objects. 
	/// </summary>
	/// <remarks>
	/// Previously known as DocCreator
	/// </remarks>
	public interface IContentFactory
	{
		/// <summary>
		/// Creates a Document, with unique identifier id, for insertion into a 
		/// collection
		/// </summary>
		/// <param name="id">Unique identifier identifying the change</param>
		/// <param name="elem">The DocumentElement that will be added, updated or 
		/// removed in the collection</param>
		/// <returns>The created content object</returns>
		/// <remarks>
		/// <para>A document can either be added, updated or removed. This method
		/// is used to create a document for one of these operations.</para>
		/// <para>The indexer can combine several Documents in a batch before
		/// indexing them (delayed indexing). The series in which Documents are
		/// batched corresponds to the order in which they are passed to the
		/// Search API.</para>
		/// <para>All elements in a document can either be added, updated or removed.
		/// It is not possible to remove and update a document in the same
		/// operation. This is true also if the document is placed in a Batch.
		/// </para>
		/// </remarks>
		Document CreateDocument(string id, DocumentElement elem);
			
		/// <summary>
		/// Creates a Document, with unique identifier id, for insertion into a 
		/// collection
		/// </summary>
		/// <param name="id">Unique identifier identifying the change</param>
		/// <param name="elems">An ArrayList containing several DocumentElement</param>
		/// <returns>The created content object</returns>
		/// <remarks>
		/// This method can be used to construct a Document that contain several
		/// DocumentElements.
		/// </remarks>
		Document CreateDocument(string id, ArrayList elems);
			
		/// <summary>
		/// Creates an empty Document, with unique identifier id, for insertion 
		/// into a collection
		/// </summary>
		/// <param name="id">Unique identifier identifying the change</param>
		/// <returns>The created content object</returns>
		/// <remarks>
		/// This method can be used to construct a Document with no content.
		/// </remarks>
		Document CreateEmptyDocument(string id);
			
			
		/// <summary>
		/// Creates an XMLDocument, with unique identifier id, for insertion
		/// into a collection. 
		/// </summary>
		/// <param name="id">Unique identifier identifying the change</param>
		/// <param name="xml">A string containing an XML-document on the
		/// Search Serialization format (top level element: 
		/// &lt;![CDATA[&lt;documents&gt;]]&gt;)</param>
		/// <returns>The created content object</returns>
		/// <remarks>
		/// <para>The XMLDocument is a Content object and can therefore be passed
		/// to content.Add(), content.Remove() and as a part of a
		/// ContentBatch.</para>
		/// <para>For schemaless collections, DocumentElement objects will be
		/// created from the contents of the elements in the bodies of each
		/// document element.
		/// </para>
		/// </remarks>
		XMLDocument CreateXMLDocument(string id, string xml);
	}
}
