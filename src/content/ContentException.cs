/*
 * Abstract base for content exceptions; each constructor forwards its message and inner exception
 * to FastException.
 */
using System;

namespace no.fast.ds.content
{
	public abstract class ContentException : no.fast.ds.common.FastException
	{
		public ContentException() : base()
		{
		}
		public ContentException(string message) : base(message)
		{}
		public ContentException(string message,Exception inner) : base(message,inner)
		{}
	}
}
