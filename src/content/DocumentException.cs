using System;
namespace no.fast.ds.content
{
	/// <summary>Contains an exception thrown when trying to access a non-existing document element in a document.</summary>
	/// <remarks>Contains an exception thrown when trying to access a non-existing document element in a document.</remarks>
	public class DocumentException : no.fast.ds.common.FastException
	{
		public DocumentException() : base()
		{
		}
		public DocumentException(string message) : base(message)
		{}
		public DocumentException(string message,Exception inner) : base(message,inner)
		{}
	}
}
