using System;
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// Type save enum of search parameters.
	/// Did I type that right? No... They're dynamically typed
	/// Nope, not only that. They're (are they?) mutable. Go figure.
	/// </summary>
	[Serializable]
	public sealed class SearchParType : System.Runtime.Serialization.IObjectReference
	{
		private static int nextOrdinal = 0;

		// Because we are implementing our own version of the Java 5 enum,
		// the order of following fields' initialization is important/sensitive.
		// The field PRIVATE_VALUES has to be initialized after the fields STRING, INT and BOOL.
		public static SearchParType STRING = new SearchParType("STRING");
		public static SearchParType INT = new SearchParType("INT");
		public static SearchParType BOOL = new SearchParType("BOOL");
		/// <summary>
		/// Must come after STRING, INT and BOOL; otherwise it captures nulls. Ordinals 0, 1 and 2
		/// index this array.
		/// </summary>
		private static SearchParType[] PRIVATE_VALUES = new SearchParType[] { STRING, INT, BOOL} ;


		private void InitBlock()
		{
			// Every new instance, including any made through the public constructor, takes the
			// next ordinal, which can go past the PRIVATE_VALUES range.
			ordinal = nextOrdinal++;
		}

		// Field(s) of the class
		private int ordinal;
		private string name;

		// Constructor(s) of the class
		public SearchParType(string name)
		{
			InitBlock();
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}

		public override bool Equals(Object that)
		{
			return base.Equals(that);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ArrayList Values
		{
			get {
				ArrayList ret = new ArrayList(PRIVATE_VALUES.Length);
				foreach (SearchParType val in PRIVATE_VALUES) {
					ret.Add(val);
				}
				return ret;
			}
		}

		/// <summary>
		/// Maps a deserialized copy back to the shared instance by ordinal, so reference
		/// comparisons keep working.
		/// </summary>
		internal Object ReadResolve()
		{
			return PRIVATE_VALUES[ordinal];
		}

		public Object GetRealObject(System.Runtime.Serialization.StreamingContext context)
		{
			return ReadResolve();
		}
	}
}
