/*
 * Base for content items: keeps the id given at construction and an empty RoutingAttributes per
 * item, and the routing-attribute methods delegate straight to it. Accept visits only those
 * attributes; Document and XMLDocument visit themselves first, then call it.
 */
namespace no.fast.ds.content
{
	/// <summary>Abstract superclass for documents and other content items.</summary>
	/// <remarks>Abstract superclass for documents and other content items.</remarks>
	public abstract class AbstractContent : IContent
	{
		private RoutingAttributes ra;
		private string id;

		public AbstractContent(string id)
		{
			this.id=id;
			ra=new RoutingAttributes();
		}

		public string GetId()
		{
			return id;
		}

		/// <summary>
		/// Virtual, yet the set, has, get and remove methods use the private field, not this
		/// getter.
		/// </summary>
		public virtual RoutingAttributes GetRoutingAttributes()
		{
			return ra;
		}

		public void SetRoutingAttribute(string name,string val)
		{
			ra.SetAttribute(name,val);
		}

		public bool HasRoutingAttribute(string name)
		{
			return ra.HasAttribute(name);
		}

		public string GetRoutingAttribute(string name)
		{
			return ra.GetAttribute(name);
		}

		public void RemoveRoutingAttribute(string name)
		{
			ra.RemoveAttribute(name);
		}

		public virtual void Accept(ContentVisitor v)
		{
			ra.Accept(v);
		}
	}
}
