/*
 * Document element holding one DateTime; ToString formats it through System.Convert, whose output
 * follows the current culture, and Accept hands the element to the visitor.
 */
using System;

namespace no.fast.ds.content
{
	public class DateTimeElement : DocumentElement
	{
		private DateTime data;

		public DateTimeElement(string name,DateTime data):base(name)
		{
			this.data=data;
		}

		public DateTime Data
		{
			get { return data; }
			set { this.data=value; }
		}

		public override string ToString()
		{
			return System.Convert.ToString(data);
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
	}
}
