/*
 * Document element holding one bool; ToString gives System.Convert's text form, "True" or "False",
 * and Accept hands the element to the visitor.
 */
namespace no.fast.ds.content
{
	public class BoolElement : DocumentElement
	{
		private bool data;

		public BoolElement(string name,bool data):base(name)
		{
			this.data=data;
		}

		public bool Data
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
