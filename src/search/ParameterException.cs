using System;

namespace no.fast.ds.search
{
	/// <summary>Indicates a problem regarding <code>Parameter</code>s used in a
	/// <code>Query</code>.<br>
	/// 
	/// </summary>
	public class ParameterException : QueryException
	{
		/// <summary>
		/// These constructors are internal, so only this library raises the exception. Callers
		/// catch it, or its QueryException base.
		/// </summary>
		internal ParameterException() : base()
		{
		}
		internal ParameterException(string message) : base(message)
		{
		}
		internal ParameterException(string message, System.Exception inner) : base(message, inner)
		{
		}
	}
}
