/*
 * Lifecycle failure exception that, like ConfigException, keeps its cause only in a private field
 * returned by initCause, not as InnerException.
 */
using System;
using no.fast.ds.common.corba;


namespace no.fast.ds.common
{
	public class LifecycleException : FastException 
	{
		private Exception e;

		public LifecycleException(string msg) : this(msg, null) 
		{}

		public LifecycleException(string msg, Exception e) : base(msg)
		{
			this.e = e;
		}

		public virtual Exception initCause()
		{
			return e;
		}
	}
}
