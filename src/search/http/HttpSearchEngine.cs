/*
 * Runs searches over HTTP. The query's parameters become a GET url under the server's /cgi-bin/
 * path, and the response stream goes to a result parser chosen from the query's encoding
 * parameter. Failures surface as SearchEngineException. Search calls Process before and after its
 * request, while FetchDocuments sends a resubmission request for a slice of hits without those
 * calls. An engine built with a certificate file attaches that client certificate to each request.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using no.fast.util;

namespace no.fast.ds.search.http
{

	class HttpSearchEngine : AbstractFastSearchEngine
	{
	  /// <summary>
	  /// Threshold in GenerateRequest: only a requested hit count above 10 adds a hits parameter,
	  /// and Search always passes 10.
	  /// </summary>
	  private const int DEFAULT_HITS = 10;

	  private String serverUrl;
	  private IQueryFactory fact;
		/// <summary>
		/// Both set only by the certificate constructor; SearchInternal attaches a certificate only
		/// when SSL is on and the file name is non-empty.
		/// </summary>
		private String _certificateFile = "";
		private Boolean _useSSL = false;

	  internal HttpSearchEngine(String url, IQueryFactory fact) : base() {
		if (url == null)
		  throw new System.ArgumentException(typeof(HttpSearchEngine) + " got null url in constructor, fact=" + fact);
		this.serverUrl = ProcessUrl(url);
		this.fact = fact;
	  }
		
		/// <summary>
		/// Besides storing the certificate file, installs TrustAllCertificatePolicy as
		/// ServicePointManager's process-wide certificate policy, which affects every later request
		/// in the process.
		/// </summary>
		internal HttpSearchEngine(String url, IQueryFactory fact, String certificateFile) : base() {
			if (url == null || certificateFile == null)
				throw new System.ArgumentException(typeof(HttpSearchEngine) + " got null url or certificateFile in constructor, fact=" + fact);
			this.serverUrl = ProcessUrl(url);
			this.fact = fact;
			_certificateFile = certificateFile;
			_useSSL = true;

			ServicePointManager.CertificatePolicy = new TrustAllCertificatePolicy();
		}
		
		private String ProcessUrl(String baseUrl)
		{
			Uri url = new Uri(baseUrl);
			StringBuilder ret = new StringBuilder();
			ret.Append(url.Scheme);
			ret.Append("://");
			ret.Append(url.Host);
			ret.Append(":");
			ret.Append(url.Port);
			ret.Append("/cgi-bin/");
			
			return ret.ToString();
		}
		
		public override String ToString() {
		  return "HttpSearchEngine[url:" + serverUrl + " queryFactory:" + fact + "]";
		}

		public override IQueryResult Search(String query) {
		  return Search(fact.CreateQuery(query));
		}	  

		public override IQueryResult Search(IQuery query) {
		
		  Process(fact, query);
		  String reqUrl = GenerateRequest(query.SearchParameters, false, 0, DEFAULT_HITS);
		  // -1 stands for no timeout given; SearchInternal applies only values above zero, as
		  // HttpWebRequest.Timeout milliseconds.
		  int timeout = -1;
		  if (query.SearchParameters.HasParameter(BaseParameter.TIMEOUT)) {
			timeout = query.SearchParameters.GetParameter(BaseParameter.TIMEOUT)
				.IntValue;
		  }
		  IQueryResult res = SearchInternal(ResolveParser(query), reqUrl, timeout);

		  Process(fact, query, res);
		  return res;
		}

	  /// <summary>
	  /// A parameter reported present but then not found is turned into a SystemException.
	  /// </summary>
	  private IResultParser ResolveParser(IQuery query) {
		if (query.SearchParameters.HasParameter(BaseParameter.ENCODING)) {
		  try {
			ISearchParameter encoding = query.SearchParameters
			  .GetParameter(BaseParameter.ENCODING);
			return (encoding == null)
			  ? NewDefaultResultParser()
			  : NewDefaultResultParser(encoding.StringValue);
		  } catch (NoSuchParameterException e) {
			throw new SystemException(this + " detected illegal state, got " + e.Message);
		  }
		} else
		  return NewDefaultResultParser();
	  }

	  internal String AsRequestParameter(ISearchParameter param) {
		// Only the value is URL-encoded and the name goes in as is: a query value "a b" becomes
		// "query=a+b".
		return param.Name + "=" + HttpUtility.UrlEncode(param.StringValue);
	  }


	  /// <summary>
	  /// Sends a resubmission request, so resubmit-redundant parameters are dropped and
	  /// resubmithits supplies the hit count.
	  /// </summary>
	  public override IQueryResult FetchDocuments(IQuery query, int offset, int length) {
		String reqUrl = GenerateRequest(query.SearchParameters, true, offset, length);
		int timeout = -1;
		if (query.SearchParameters.HasParameter(BaseParameter.TIMEOUT)) {
		  timeout = query.SearchParameters.GetParameter(BaseParameter.TIMEOUT)
			  .IntValue;
		}
		return SearchInternal(ResolveParser(query), reqUrl, timeout);
	  }

	  /// <summary>
	  /// Appends RESULT_VIEW's value as the script name, then the parameters in enumeration order
	  /// joined by '&amp;'. Example with resub true, offset 20, maxhits 30 and a set holding
	  /// hits=10 and resubmithits=50: hits is left out, offset=20 is appended because the set had
	  /// none, no extra hits is added since one was found, and hits=50 comes last.
	  /// </summary>
	  internal String GenerateRequest(ISearchParameters parameters, Boolean resub,
		  int offset, int maxhits) {
		StringBuilder reqUrl = new StringBuilder(serverUrl);
		try {
		  reqUrl.Append(parameters.GetParameter(BaseParameter.RESULT_VIEW)
			  .StringValue);
		} catch (NoSuchParameterException e) {
			  throw new SystemException(this + " got " + parameters + " without " + BaseParameter.RESULT_VIEW + " parameter");
		}
		reqUrl.Append('?');

		// An offset or hits already in the set is sent with its own value, and the requested one
		// is not added; offset 0 or a maxhits of 10 or less adds nothing.
		Boolean addOffset = (offset > 0);
		ISearchParameter offsetPar = null;
		Boolean addHits = (maxhits > DEFAULT_HITS);
		ISearchParameter hitPar = null;
		int origHits = -1;

		bool ignoreMembers = false;
		if (parameters.HasParameter(BaseParameter.CLU_IGNOREMEMBERS) && parameters.IgnoreClusterMembers())
			ignoreMembers = true;

		Boolean firstItem = true;
		IEnumerator it = parameters.Parameters;
		while (it.MoveNext()) {
		  ISearchParameter par = (ISearchParameter) it.Current;
		  if (addOffset && par.Name.Equals(BaseParameter.OFFSET.ToString()))
			offsetPar = par;
		  if (addHits && par.Name.Equals(BaseParameter.HITS.ToString()))
			hitPar = par;
		  if (resub && par.Name.Equals(BaseParameter.RESUBMIT_HITS.ToString()))
			origHits = par.IntValue;

		  // With cluster members ignored, the overridehits parameter is left out of the request,
		  // and so is hits on a resubmission that carries "resubmithits".
		  if (par.Name.Equals(BaseParameter.CLU_OVERRIDEHITS.ToString()) && ignoreMembers
			  || resub && par.Name.Equals(BaseParameter.HITS.ToString()) && parameters.HasParameter(BaseParameter.RESUBMIT_HITS))
		  {
			  //Do nothing
		  }
		  else
		  {
			  BaseParameter pdef = par.BaseParameter;
			  // pdef is null for a parameter with no BaseParameter definition, and such a
			  // parameter is sent even on resubmission.
			  if (!resub || pdef == null || !pdef.IsResubmitRedundant()) {
				if (firstItem)
				  firstItem = false;
				else
				  reqUrl.Append('&');
				reqUrl.Append(AsRequestParameter(par));
			  }
		  }
		}
		if (addOffset && offsetPar == null) {
		  offsetPar = fact.CreateParameter("offset", offset);
		  reqUrl.Append('&');
		  reqUrl.Append(AsRequestParameter(offsetPar));
		}
		if (addHits && hitPar == null) {
		  hitPar = fact.CreateParameter("hits", maxhits);
		  reqUrl.Append('&');
		  reqUrl.Append(AsRequestParameter(hitPar));
		}
		// On resubmission the original hit count from "resubmithits" is sent as hits, in a new
		// parameter, so the caller's parameter set stays as it was.
		if (resub && origHits >= 0) {
		  ISearchParameter p = fact.CreateParameter("hits", origHits);
		  reqUrl.Append('&');
		  reqUrl.Append(AsRequestParameter(p));
		}
		return reqUrl.ToString();
	  }

	  
	  private IQueryResult SearchInternal(IResultParser parser, String urlStr, int timeout) 
	  {
		IQueryResult res = null;
				Uri url = null;
				WebRequest request = null;
		Stream istream = null;
		
		try {
		  url = new Uri(urlStr);
		  request = WebRequest.Create(url);
		  ((HttpWebRequest)request).KeepAlive = true;
						   if (timeout > 0)
				request.Timeout = timeout;
						   ((HttpWebRequest)request).UserAgent = "DSAPI.NET " + Version.Digits;
						
						if (_useSSL && _certificateFile.Length > 0)
						{
						   // The certificate file is read again on every request.
						   X509Certificate cert = new X509Certificate(X509Certificate.CreateFromCertFile(_certificateFile));
						   ((HttpWebRequest)request).ClientCertificates.Add(cert);
						}
		  
						 WebResponse response = request.GetResponse();
		  istream = new BufferedStream(response.GetResponseStream());
		  res = parser.Parse(istream);
		  // Only the response is closed here; the finally block closes the stream, so the stream
		  // is also released when parsing throws.
		  response.Close();
		} catch (System.UriFormatException e) {
		  throw new SearchEngineException(this + " got malformed url " + urlStr + ": " + e.Message,
			  e);
		} catch (ParseException e) {
		  throw new SearchEngineException(this + " got parse failure " + urlStr + ": " + e.Message,
			  e);

						} catch (WebException e) 
						{
								// Timeouts get ErrorType.TIMEOUT; other web failures carry the
								// WebExceptionStatus in a new ErrorType.
								if (e.Status == WebExceptionStatus.Timeout)
						{
							  throw new SearchEngineException(this + " Timeout expired while executing search in " + serverUrl + " with full url " + urlStr + ", got " + e, ErrorType.TIMEOUT);
						}
						else
						{
							  throw new SearchEngineException(this + " failed to connect to " + serverUrl + " with full url " + urlStr + ", got " + e, new ErrorType("System.Net.WebException", "A System.Net.WebException was thrown when searching. System.Net.WebExceptionStatus=" + e.Status));
						}
					} catch (IOException e) {
						// The check needs an exact type match, so an inner exception of a
						// SocketException subclass falls to the generic branch.
						if (e.InnerException != null && e.InnerException.GetType() == typeof(System.Net.Sockets.SocketException)) {
							throw new SearchEngineException(this + " failed to connect to " + serverUrl + " with full url " + urlStr + ", got " + e, ErrorType.SOCKET_EXCEPTION);
						}
						else
						{
							throw new SearchEngineException(this + " failed to connect to " + serverUrl + " with full url " + urlStr + ", got " + e.Message, e);
						}
		} catch (System.Exception e) {
		  throw new SearchEngineException(this + " failed to connect to " + serverUrl + " with full url " + urlStr + ", got " + e.Message, e);



		} finally {
		  // A failure to close is logged to standard error and swallowed, so it neither replaces
		  // the result nor hides an exception thrown above.
		  try {
			if (istream != null)
			  istream.Close();
		  } catch (System.IO.IOException e) {
			Console.Error.WriteLine(this + " failed to close " + istream + " from " + url);
			SupportClass.WriteStackTrace(e, Console.Error);
			Console.Error.WriteLine("Continuing ...");
		  }
		}
		return res;
	  }

	}
}
