/*
 * Timeout subtype of ContentManagerException; SerializingDispatcher's send loops catch it and
 * retry the send.
 */
using System;
namespace no.fast.ds.content
{
	public class TimeoutException : ContentManagerException
	{
		public TimeoutException() : base()
		{
		}

		public TimeoutException(string message) : base(message)
		{}

		public TimeoutException(string message,Exception inner) : base(message,inner)
		{}
	}
}
