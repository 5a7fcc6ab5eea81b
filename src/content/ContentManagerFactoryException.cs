using System;
namespace no.fast.ds.content
{
	/// <summary>Indicates error when connecting to Content Distributor or other agent to be contacted by ContentManagerFactory</summary>
	/// <remarks>Indicates error when connecting to Content Distributor or other agent to be contacted by ContentManagerFactory</remarks>
	public class ContentManagerFactoryException : ContentException
	{
		public ContentManagerFactoryException() 
		{
		}

		public ContentManagerFactoryException(string message): base(message)
		{

		}

		public ContentManagerFactoryException(string message,Exception inner): base(message,inner)
		{

		}
	}
}
