/*
 * Exception for cluster errors, with an optional cause; its constructors are internal to this
 * assembly.
 */
using no.fast.ds.common;

namespace no.fast.ds.search
{

	public class ClusterException : FastException
	{
		internal ClusterException() { }

		internal ClusterException(string message) : base(message) { }

		internal ClusterException(string message, System.Exception inner) : base(message, inner) { }
	}

}
