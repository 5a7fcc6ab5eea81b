/*
 * Exception for internal content manager errors; the parameterless constructor implicitly calls
 * ContentException's parameterless one, while the others forward the message and the inner
 * exception.
 */
using System;

namespace no.fast.ds.content
{
	/// <summary>Indicates internal error.</summary>
	/// <remarks>Indicates internal error.</remarks>
	public class ContentManagerException : ContentException
	{
		public ContentManagerException() 
		{
		}

		public ContentManagerException(string message): base(message)
		{

		}

		public ContentManagerException(string message,Exception inner): base(message,inner)
		{

		}
	}
}
