/*
 * String-to-string map in a Hashtable. SetAttribute adds or overwrites, GetAttribute returns null
 * for an absent name, and RemoveAttribute ignores an absent name. A null name makes the Hashtable
 * throw ArgumentNullException. Enumeration yields DictionaryEntry pairs in no set order.
 */
using System.Collections;

namespace no.fast.ds.content
{
	public class RoutingAttributes
	{
		private Hashtable attributes;

		public RoutingAttributes() 
		{
			attributes=new Hashtable();
		}

		public bool HasAttribute(string name)
		{
			return attributes.ContainsKey(name);
		}

		public string GetAttribute(string name)
		{
			return (string)attributes[name];
		}
		
		public void SetAttribute(string name,string val)
		{
			attributes[name]=val;
		}

		public void RemoveAttribute(string name)
		{
			this.attributes.Remove(name);
		}

		public virtual void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
		
		internal Hashtable Attributes
		{
			get { return attributes; }
		}

		public IDictionaryEnumerator GetEnumerator() 
		{
			return attributes.GetEnumerator();
		}
	
	}
}
