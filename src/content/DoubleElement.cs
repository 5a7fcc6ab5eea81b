/*
 * Document element holding one double; ToString uses System.Convert, so the decimal separator
 * follows the current culture, and Accept hands the element to the visitor.
 */
namespace no.fast.ds.content
{
	public class DoubleElement : DocumentElement
	{
		private double data;

		public DoubleElement(string name,double data):base(name)
		{
			this.data=data;
		}

		public double Data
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
