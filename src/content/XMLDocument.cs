/*
 * Content item carrying XML text fixed at construction; Accept visits the document first, then its
 * routing attributes.
 */
namespace no.fast.ds.content
{
	public class XMLDocument : AbstractContent
	{
		private readonly string xml;

		public XMLDocument(string id, string xml) : base(id)
		{
			this.xml=xml;
		}

		public string XML
		{
			get { return xml; }
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
			base.Accept(v);
		}
	}
}
