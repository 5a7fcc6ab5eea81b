/*
 * A read-only category name with a count stored as a long.
 */
namespace no.fast.ds.search
{
	public interface ICategory
	{
		string Name { get; }
		
		long Count { get; }
	}
}
