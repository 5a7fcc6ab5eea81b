/*
 * Read-only host name and port pair, set once in the constructor; ConfigServerBridge builds one
 * from each host it reports.
 */
using no.fast.ds.common.corba;


namespace no.fast.ds.common
{
	internal class HostPortPair
	{
		private string host;
		private int port;
		public HostPortPair(string host, int port) 
		{
			this.host = host;
			this.port = port;
		}
		public string Host
		{
			get
  			{
    				return host;
  			}
			
		}
		public int Port
		{
			get
  			{
    				return port;
  			}
			
		}
	}
}
