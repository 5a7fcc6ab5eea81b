using System;

namespace no.fast.ds.search
{
	/// <summary>
	/// Represent the either a modification- or suggestion element of the query
	/// transformation block in a query response
	/// </summary>
	public interface IQueryTransformation
	{
		string Name  { get; }

		string Action  { get; }

		string Query  { get; }

		string Custom  { get; }

		string Message  { get; }

		/// <summary>
		/// A numeric id carried alongside the Message text.
		/// </summary>
		int MessageID  { get; }
	}
}
