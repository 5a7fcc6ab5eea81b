/*
 * Document element holding an unsigned 32-bit value in a long; the constructor rejects
 * out-of-range values with DocumentException.
 */
using System;

namespace no.fast.ds.content
{
	public class UnsignedIntegerElement : DocumentElement
	{
		private long data;

		public UnsignedIntegerElement(string name,long data):base(name)
		{
			// Range check against 0 and UInt32.MaxValue: for example, -1 or 4294967296 throws,
			// while 0 and 4294967295 pass.
			if (data < 0 || data > UInt32.MaxValue)
				throw new DocumentException("Illegal value " + data);
			this.data=data;
		}

		public long Data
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
