// Stand-in for the middleware client library (no.fast.middleware): it reaches the stand-in
// back-end node (stubs/Node) over plain HTTP instead of an object request broker.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace no.fast.middleware
{
	public static class Middleware
	{
		private static string pending;
		internal static string Location;
		internal static X509Certificate2 Certificate;

		/// <summary>Takes host:port from the last NameService=corbaname::host:port argument.</summary>
		public static void Initialize(string[] args)
		{
			foreach (string arg in args)
				if (arg.StartsWith("NameService=corbaname::"))
					pending = arg.Substring("NameService=corbaname::".Length);
		}

		public static void Activate()
		{
			Location = pending;
		}

		/// <summary>Finds the certificate in the current user's personal store by friendly name or subject CN.</summary>
		public static void InitializeSSL(string name)
		{
			X509Certificate2 found = null;
			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);
			try {
				foreach (X509Certificate2 cert in store.Certificates)
					if (cert.FriendlyName == name || cert.GetNameInfo(X509NameType.SimpleName, false) == name)
						found = cert;
			} finally {
				store.Close();
			}
			if (found == null)
				throw new MiddlewareException("No certificate named '" + name + "' in the current user's personal store");
			Certificate = found;
		}
	}

	/// <summary>Plain HTTP calls to the node. Status is 0 when the node can't be reached.</summary>
	internal static class NodeClient
	{
		internal static string Call(string path, string body, out int status)
		{
			try {
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + Middleware.Location + "/mw/" + path);
				if (body != null) {
					request.Method = "POST";
					byte[] data = Encoding.UTF8.GetBytes(body);
					using (Stream s = request.GetRequestStream())
						s.Write(data, 0, data.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					return Read(response, out status);
			} catch (WebException e) {
				if (e.Response == null) {
					status = 0;
					return e.Message;
				}
				return Read((HttpWebResponse)e.Response, out status);
			} catch (UriFormatException e) {
				status = 0;
				return e.Message;
			}
		}

		private static string Read(HttpWebResponse response, out int status)
		{
			status = (int)response.StatusCode;
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				return reader.ReadToEnd();
		}

		/// <summary>A call that gives MiddlewareException unless the node answers 200.</summary>
		internal static string Call(string path, string body)
		{
			int status;
			string text = Call(path, body, out status);
			if (status != 200)
				throw new MiddlewareException(text);
			return text;
		}

		internal static string[] Lines(string text)
		{
			return text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	public class MiddlewareException : Exception
	{
		public MiddlewareException(string message) : base(message) {}
		public MiddlewareException(string message, Exception inner) : base(message, inner) {}
	}

	/// <summary>A remote call that failed: the node refused it or could not be reached.</summary>
	public class SystemException : MiddlewareException
	{
		public SystemException(string message) : base(message) {}
	}

	public class ResolveException : MiddlewareException
	{
		public ResolveException(string message) : base(message) {}
	}

	public class FatalException : MiddlewareException
	{
		public FatalException(string message) : base(message) {}
	}
}

namespace CORBA
{
	public class NO_PERMISSION : Exception {}
}
