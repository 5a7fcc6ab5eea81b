/*
 * Holds a category name with its count, given directly or parsed from a string of the form name,
 * separator, count; malformed input raises CategoryException.
 */
using System;

namespace no.fast.ds.search
{
	
	[Serializable]
	class Category : ICategory
	{
	  private String name;
	  private long count;
		
		public virtual String Name
		{
		  get
		  {
			return name;
		  }
		  
		}
		
	  public virtual long Count
	  {
		  get
		  {
			return count;
		  }
		  
	  }
	  public Category(String name, long count)
	  {
		this.name = name;
		this.count = count;
	  }

	  /// <summary>
	  /// Splits at the first separator: with ':' the string "books: 12" gives name "books" and
	  /// count 12, while "a:b:3" fails as non-numeric; the name part is not trimmed, and an empty
	  /// string counts as malformed.
	  /// </summary>
	  public Category(String src, char separator)
	  {
		int sep = src.IndexOf(separator);
		if (sep < 0)
		  throw new CategoryException("Category '" + src + "' malformed");
		name = src.Substring(0, sep);
		if (name.Length == 0)
		  throw new CategoryException("No name for category in '" + src + "'");
		String cnt = src.Substring(sep + 1).Trim();
		if (cnt.Length == 0)
		  throw new CategoryException("No category count in '" + src + "'");
		try
		{
            // A count beyond the range of long throws OverflowException, which this catch does not
            // turn into CategoryException.
            count = Convert.ToInt64(cnt, 10);
		}
		catch (System.FormatException e)
		{
		  throw new CategoryException("None-numeric category count in '" + src + "'",e);
		}
	  }

	  public override String ToString()
	  {
		return name + ": " + count;
	  }
	}

}
