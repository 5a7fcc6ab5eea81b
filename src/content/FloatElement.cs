/*
 * Document element holding one float; ToString uses System.Convert, so the decimal separator
 * follows the current culture, and Accept hands the element to the visitor.
 */
namespace no.fast.ds.content
{
	public class FloatElement : DocumentElement
	{
		private float data;

		public FloatElement(string name,float data):base(name)
		{
			this.data=data;
		}

		public float Data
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
