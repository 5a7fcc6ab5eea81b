/*
 * Document element holding a byte array, stored and returned by reference as given; Accept hands
 * the element to the visitor.
 */
namespace no.fast.ds.content
{
 public class BinaryElement:DocumentElement
	{
		private byte[] data;
		public BinaryElement(string name,byte[] data):base(name)
		{
			this.data=data;
		}

		public byte[] Data
		{
			get { return data; }
			set { this.data=value; }
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
	}
}
