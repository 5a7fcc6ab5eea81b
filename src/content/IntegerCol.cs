/*
 * Document element holding a list of ints boxed in an ArrayList. The list given to the constructor
 * is kept without copying. Values is internal, so outside code reads values through GetEnumerator,
 * which yields boxed objects.
 */
using System.Collections;

namespace no.fast.ds.content
{
	public class IntegerCol : DocumentElement
	{
		private ArrayList values;
		
		public IntegerCol(string name) : base(name)
		{
			this.values = new ArrayList() ;
		}

		public IntegerCol(string name, ArrayList values) : base(name)
		{
			this.values = values ;
		}

		public void AddValue(int val) 
		{
			values.Add(val) ;
		}
		
		internal System.Collections.ArrayList Values
		{
			get { return values ;}
		}
		
		public IEnumerator GetEnumerator()
		{
			return values.GetEnumerator() ;
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
	}
}
