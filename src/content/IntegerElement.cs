/*
 * Document element holding one int; ToString formats it through System.Convert, and Accept hands
 * the element to the visitor.
 */
using System;

namespace no.fast.ds.content
{
	public class IntegerElement : DocumentElement
	{
		private int data;
		
		public IntegerElement(string name, int data) : base(name)
		{
			this.data = data;
		}

		public int Data
		{
			get { return data ;}
			set { this.data = value ;}
		}

		public override string ToString() 
		{
			return System.Convert.ToString(data) ;
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}

	}
}
