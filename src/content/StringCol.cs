/*
 * Element holding an ordered StringCollection. The collection passed in is kept uncopied and is
 * also returned by Values, so edits through either reach the element. GetEnumerator returns a
 * StringEnumerator, so foreach yields strings.
 */
using System.Collections.Specialized;

namespace no.fast.ds.content
{
	/// <summary>
	/// Represents a collection of string values.
	/// </summary>
	public class StringCol: DocumentElement
	{
		private StringCollection values;

		public StringCol(string name) : base(name)
		{
			this.values=new StringCollection();
		}

		public StringCol(string name, StringCollection values) : base(name)
		{
			this.values=values ;
		}
		
		public void AddValue(string val) 
		{
			values.Add(val) ;
		}

		public StringCollection Values
		{
			get { return values ;}
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}


		public StringEnumerator  GetEnumerator()
		{
			return values.GetEnumerator() ;
		}
		
	}
}
