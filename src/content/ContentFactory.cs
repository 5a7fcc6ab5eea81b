/*
 * Builds documents by calling their constructors: the single-element overload wraps the element in
 * a new ArrayList, the list overload keeps the caller's list uncopied, and the empty overload
 * starts with no elements.
 */
using System.Collections;

namespace no.fast.ds.content
{
	class ContentFactory : IContentFactory
	{
		public Document CreateDocument(string id,DocumentElement elem)
		{	
			ArrayList elems=new ArrayList();
			elems.Add(elem);
			return new Document(id,elems);
		}

		public Document CreateDocument(string id,ArrayList elems)
		{
			return new Document(id,elems);
		}	

		public Document CreateEmptyDocument(string id)
		{
			return new Document(id);
		}

		public XMLDocument CreateXMLDocument(string id,string xml)
		{
			return new XMLDocument(id,xml);
		}
	}
}
