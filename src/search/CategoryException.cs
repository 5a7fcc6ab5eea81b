/*
 * Raised when a category string cannot be parsed; its constructors are internal to this assembly.
 */
using no.fast.ds.common;

namespace no.fast.ds.search
{

	public class CategoryException : FastException
	{
	  internal CategoryException() { }

	  internal CategoryException(string message) : base(message) { }

	  internal CategoryException(string message, System.Exception inner) : base(message, inner) { }
		}

}
