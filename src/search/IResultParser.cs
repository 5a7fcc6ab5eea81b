using System.IO;

namespace no.fast.ds.search
{
	/// <summary>
	/// An IResultParser implementation is used for an abstraction of parsing
	/// search result XML.
	/// </summary>
	public interface IResultParser
	{
		/// <summary>
		/// Parses XML held in a string; the overload below reads it from a stream.
		/// </summary>
		IQueryResult Parse(string result);
			
		IQueryResult Parse(Stream result);
	}
}
