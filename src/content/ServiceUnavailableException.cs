/*
 * Subtype of ContentManagerException, so a handler catching that type also catches this; each
 * constructor forwards its arguments unchanged.
 */
using System;
namespace no.fast.ds.content
{
	public class ServiceUnavailableException : ContentManagerException
	{
		public ServiceUnavailableException() : base()
		{
		}

		public ServiceUnavailableException(string message) : base(message)
		{}

		public ServiceUnavailableException(string message,Exception inner) : base(message,inner)
		{}
	}
}
