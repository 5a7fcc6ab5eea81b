/*
 * Named base for document elements; its Accept hands the element to the visitor, and each subclass
 * overrides it.
 */
namespace no.fast.ds.content
{
	public class DocumentElement
	{
		private string name;

		public DocumentElement(string name)
		{
			this.Name=name;
		}

		public string Name
		{
			get { return name; }
			set { this.name=value; }
		}

		public virtual void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
	}
}
