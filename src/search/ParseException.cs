/*
 * Signals a failure to parse a query; the three internal constructors pass an optional message and
 * inner exception to FastException.
 */
using System;
using no.fast.ds.common;

namespace no.fast.ds.search
{
	/// <summary>Indicates an error parsing a query.
	/// 
	/// </summary>
	public class ParseException : FastException
	{
		internal ParseException() : base()
		{
		}
        internal ParseException(string message) : base(message)
        {
        }
        internal ParseException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
