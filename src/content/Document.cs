/*
 * Content item holding an ordered list of named elements, searched by linear scans that compare
 * Name with ==. AddElement removes any element of the same name before appending, so a replaced
 * element moves to the end. GetElement throws DocumentException when no name matches, whereas
 * HasElement returns false. Accept visits the document, then its routing attributes, then each
 * element in list order.
 */
using System.Collections;

namespace no.fast.ds.content
{
	public class Document : AbstractContent
	{
		private ArrayList elems;

		public Document(string id) : base(id)
		{
			this.elems = new ArrayList();
		}

		public Document(string id,DocumentElement elem) : base(id)
		{
			this.elems = new ArrayList();
			elems.Add(elem);
		}

		public Document(string id,ArrayList elems) : base(id)
		{
			// The caller's list is kept, not copied, so later changes to it show in the document.
			this.elems = elems;
		}

		public ArrayList Elems
		{
			get
			{
				return elems;
			}
		}

		public bool HasElement(string name)
		{
			foreach(DocumentElement elem in Elems)
			{
				if(elem.Name==name)
					return true;
			}
            return false;
        }

		public DocumentElement GetElement(string name) 
		{
			foreach(DocumentElement elem in Elems)
			{
				if(elem.Name==name)
					return elem;
			}
			throw new DocumentException("Document element '"+name+"' not found");	
		}

		public void AddElement(DocumentElement elem)
		{
			RemoveElement(elem.Name); // Remove old element if it exists
			elems.Add(elem);
		}

		public DocumentElement RemoveElement(string name)
		{
			DocumentElement rem=null;
			foreach(DocumentElement elem in elems)
			{
				// No break: if names repeat, which the list constructor allows, only the last
				// match is removed.
				if(elem.Name==name)
					rem=elem;
			}
			if(rem!=null)
				elems.Remove(rem);
			return rem;
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
			base.Accept(v);
			foreach(DocumentElement elem in elems)
				elem.Accept(v);			
		}
	}
}
