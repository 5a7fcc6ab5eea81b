/*
 * Visitor over the content model with one Visit overload per content, element, collection and
 * routing type. CheetahBuilder implements it to turn content into document messages.
 */
namespace no.fast.ds.content
{
	public abstract class ContentVisitor
	{
		public abstract void Visit(Document e);
		public abstract void Visit(XMLDocument e);
		public abstract void Visit(StringElement e);
		public abstract void Visit(DocumentElement e);
		public abstract void Visit(BinaryElement e);
		public abstract void Visit(DoubleElement e);
		public abstract void Visit(FloatElement e);
		public abstract void Visit(IntegerElement e);
		public abstract void Visit(UnsignedIntegerElement e);
		public abstract void Visit(BoolElement e);
		public abstract void Visit(DateTimeElement e);
		public abstract void Visit(StringCol e);
		public abstract void Visit(IntegerCol e);
		public abstract void Visit(AbstractContent e);
		public abstract void Visit(RoutingAttributes e);
	}
}
