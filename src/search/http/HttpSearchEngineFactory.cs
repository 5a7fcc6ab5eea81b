using no.fast.ds.common;
using no.fast.ds.common.corba;
using no.fast.ds.search.http;

namespace no.fast.ds.search.http
{
	public class HttpSearchEngineFactory : AbstractFastSearchEngineFactory
	{
		public override IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl)
		{
			if (clusterNameOrDirectUrl == null)
			{
				throw new System.ArgumentException(this + " got empty clusterNameOrDirectUrl.");
			}
			else
			{
				string lc = clusterNameOrDirectUrl.ToLower();
				// An https url in this overload gets an engine without a client certificate.
				if (lc.StartsWith("http://") || lc.StartsWith("https:/"))
					return new HttpSearchEngine(clusterNameOrDirectUrl, NewDefaultQueryFactory());
				else
				{
                    IConfigServerBridge csb = new ConfigServerBridge();
					HostPortPair pair = csb.GetSearchDispatcher(clusterNameOrDirectUrl);
					string url = "http://";
					url += pair.Host;
					url += ":";
					url += pair.Port;
					url += "/cgi-bin/search";
					// A resolved cluster is reached over plain http, and HttpSearchEngine cuts the
					// /cgi-bin/search path back to /cgi-bin/.
					return CreateSearchEngine(url);
				}
			}
		}

        public override IFastSearchEngine CreateSearchEngine(string clusterNameOrDirectUrl, string certificateFile)
        {
            if (clusterNameOrDirectUrl == null)
            {
                throw new System.ArgumentException(this + " got empty clusterNameOrDirectUrl.");
            }
            else
            {
                string lc = clusterNameOrDirectUrl.ToLower();
                if (lc.StartsWith("http://"))
                    return new HttpSearchEngine(clusterNameOrDirectUrl, NewDefaultQueryFactory());
                else if (lc.StartsWith("https:/"))
                    return new HttpSearchEngine(clusterNameOrDirectUrl, NewDefaultQueryFactory(), certificateFile);
                else
                {
                    IConfigServerBridge csb = new ConfigServerBridge();
                    HostPortPair pair = csb.GetSearchDispatcher(clusterNameOrDirectUrl);
                    string url = "http://";
                    url += pair.Host;
                    url += ":";
                    url += pair.Port;
                    url += "/cgi-bin/search";
                    return CreateSearchEngine(url, certificateFile);
                }
            }
        }

		public override IFastSearchEngine CreateSearchEngine(string host, int port)
		{
		    string url = "http://";
		    url += host;
		    url += ":";
		    url += port;
		    url += "/cgi-bin/search";
		    return CreateSearchEngine(url);
		}
		
	}
}
