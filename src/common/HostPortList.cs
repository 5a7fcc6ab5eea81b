/*
 * Holds an untyped, initially empty ArrayList that callers fill through List; ConfigServerBridge
 * stores HostPortPair entries in it.
 */
using no.fast.ds.common.corba;


namespace no.fast.ds.common
{
	internal class HostPortList
	{
		private System.Collections.ArrayList list;
		
		public HostPortList() 
		{
			list = new System.Collections.ArrayList();
		}
		
		public System.Collections.ArrayList List
		{
			get
  			{
    				return list;
  			}
		}
	}
}
