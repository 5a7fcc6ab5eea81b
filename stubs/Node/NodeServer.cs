// Stand-in back-end node: answers the middleware stand-in (stubs/Middleware) over plain HTTP under
// /mw/, keeps the fed documents in memory, and serves searches under /cgi-bin/ (Search.cs).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace StandInNode
{
	/// <summary>A fed document: its fields, each with one or more values, in the order they came.</summary>
	public class StoredDocument
	{
		public string Id, Collection;
		public Dictionary<string, List<string>> Fields;
	}

	public partial class NodeServer
	{
		private static readonly string[] ServiceNames = { "fds/configservice", "fds/contentdistributor", "fds/statusservice_0" };
		private int port;
		private TextWriter log;
		private HttpListener listener = new HttpListener();
		private XElement settings;
		// Documents by collection and id; the last stage of each collection/id; the open sessions.
		private Dictionary<string, SortedDictionary<string, StoredDocument>> collections = new Dictionary<string, SortedDictionary<string, StoredDocument>>();
		private Dictionary<string, string> stages = new Dictionary<string, string>();
		private HashSet<string> sessions = new HashSet<string>();
		private int sessionCounter;

		public NodeServer(int port, string settingsFile, TextWriter log)
		{
			this.port = port;
			this.log = TextWriter.Synchronized(log);
			settings = XElement.Load(settingsFile);
			foreach (XElement collection in settings.Descendants("collection"))
				collections[(string)collection.Attribute("name")] = new SortedDictionary<string, StoredDocument>(StringComparer.Ordinal);
			listener.Prefixes.Add("http://*:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Listen()
		{
			while (listener.IsListening) {
				try {
					ThreadPool.QueueUserWorkItem(Handle, listener.GetContext());
				} catch (Exception) {
					return;
				}
			}
		}

		private void Handle(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			string url = context.Request.RawUrl;
			int mark = url.IndexOf('?');
			string path = mark < 0 ? url : url.Substring(0, mark);
			NameValueCollection args = HttpUtility.ParseQueryString(mark < 0 ? "" : url.Substring(mark + 1));
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			int status = 200;
			Encoding encoding = Encoding.UTF8;
			string answer;
			try {
				lock (this) {
					if (path.StartsWith("/cgi-bin/"))
						answer = Search(path.Substring("/cgi-bin/".Length), args, out status, out encoding);
					else if (path.StartsWith("/mw/"))
						answer = Middleware(path.Substring("/mw/".Length), args, body, context.Request.Url.Host, out status);
					else {
						status = 404;
						answer = "no such path " + path;
					}
				}
			} catch (Exception e) {
				status = 500;
				answer = e.Message;
			}
			byte[] data = encoding.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=" + encoding.WebName;
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}

		private string Middleware(string call, NameValueCollection args, string body, string host, out int status)
		{
			status = 200;
			string name = args["name"];
			switch (call) {
			case "ping":
				return "ok";
			case "resolve":
				if (ServiceNames.Contains(name))
					return "ok";
				status = 404;
				return "no object bound to the name '" + name + "'";
			case "config":
				return Config(args["q"], name, host + ":" + port, out status);
			case "session":
				sessions.Add((++sessionCounter).ToString());
				return sessionCounter.ToString();
			case "destroy":
				sessions.Remove(args["session"]);
				return "ok";
			case "batch":
				if (sessions.Contains(args["session"]))
					return Batch(XElement.Parse(body), out status);
				status = 410;
				return "no session " + args["session"];
			case "status":
				string stage;
				stages.TryGetValue(args["collection"] + "/" + args["id"], out stage);
				return stage ?? "";
			}
			status = 404;
			return "no call " + call;
		}

		/// <summary>Answers the configuration service from the settings; the node itself is every service's host.</summary>
		private string Config(string query, string name, string self, out int status)
		{
			status = 200;
			XElement cluster = settings.Elements("cluster").FirstOrDefault(c => (string)c.Attribute("name") == name);
			XElement collection = settings.Descendants("collection").FirstOrDefault(c => (string)c.Attribute("name") == name);
			switch (query) {
			case "collections":
				return Names(settings.Descendants("collection"));
			case "clusters":
				return Names(settings.Elements("cluster"));
			case "collectioncluster":
				return collection != null && collection.Parent.Name == "cluster" ? (string)collection.Parent.Attribute("name") : "";
			case "contentdistributor":
				return self;
			case "modules":
				return string.Join("\n", settings.Elements("module").Where(m => (string)m.Attribute("type") == name).Select(m => self));
			}
			if (cluster == null) {
				status = 404;
				return "no cluster '" + name + "'";
			}
			return query == "clustercollections" ? Names(cluster.Elements("collection")) : self;
		}

		private static string Names(IEnumerable<XElement> elements)
		{
			return string.Join("\n", elements.Select(e => (string)e.Attribute("name")));
		}

		/// <summary>
		/// Adds, updates or removes the batch's documents and prints one line for the batch. An
		/// unknown collection or an empty id refuses the whole batch; broken XML is an error of its
		/// document only.
		/// </summary>
		private string Batch(XElement batch, out int status)
		{
			string operation = (string)batch.Attribute("operation");
			foreach (XElement d in batch.Elements("document")) {
				status = 404;
				if (!collections.ContainsKey((string)d.Attribute("collection")))
					return "no collection '" + d.Attribute("collection").Value + "'";
				status = 400;
				if (((string)d.Attribute("id")).Length == 0)
					return "a document of batch " + batch.Attribute("id").Value + " has no id";
			}
			status = 200;
			XElement answer = new XElement("answer");
			StringBuilder line = new StringBuilder(operation + " " + batch.Attribute("id").Value + ":");
			foreach (XElement d in batch.Elements("document")) {
				string id = (string)d.Attribute("id"), collection = (string)d.Attribute("collection");
				line.Append(" " + id + "@" + collection);
				if (operation == "remove") {
					collections[collection].Remove(id);
					stages[collection + "/" + id] = "Removed";
					continue;
				}
				StoredDocument doc = new StoredDocument { Id = id, Collection = collection };
				try {
					doc.Fields = Read(d);
				} catch (XmlException e) {
					answer.Add(new XElement("error", new XAttribute("id", id), new XAttribute("collection", collection), new XAttribute("module", "xmlparser"), e.Message));
					line.Append(" error: " + e.Message);
					continue;
				}
				line.Append(" " + Show(doc.Fields) + " routing " + Show(Attributes(d.Elements("routing"))));
				StoredDocument stored;
				if (operation == "update" && collections[collection].TryGetValue(id, out stored)) {
					foreach (KeyValuePair<string, List<string>> field in doc.Fields)
						stored.Fields[field.Key] = field.Value;
					doc = stored;
				}
				collections[collection][id] = doc;
				stages[collection + "/" + id] = "Persisted";
			}
			log.WriteLine(line + " batch routing " + Show(Attributes(batch.Elements("routing"))));
			return answer.ToString();
		}

		private static Dictionary<string, List<string>> Attributes(IEnumerable<XElement> attributes)
		{
			Dictionary<string, List<string>> fields = new Dictionary<string, List<string>>();
			foreach (XElement a in attributes)
				fields[(string)a.Attribute("name")] = a.Elements("value").Select(v => v.Value).ToList();
			return fields;
		}

		/// <summary>An XML document's "data" gives a field for each child element of each document element.</summary>
		private static Dictionary<string, List<string>> Read(XElement document)
		{
			Dictionary<string, List<string>> fields = Attributes(document.Elements("attribute"));
			List<string> data;
			if (fields.TryGetValue("data", out data)) {
				fields.Remove("data");
				foreach (XElement e in XDocument.Parse(data[0]).Descendants("document").Elements())
					fields[e.Name.LocalName] = new List<string> { e.Value };
			}
			return fields;
		}

		private static string Show(Dictionary<string, List<string>> fields)
		{
			return "{" + string.Join(", ", fields.Select(f => f.Key + "=" + (f.Value.Count == 1 ? Flat(f.Value) : "[" + string.Join(", ", f.Value) + "]"))) + "}";
		}

		/// <summary>The values on one line.</summary>
		private static string Flat(List<string> values)
		{
			return string.Join(" ", values).Replace('\r', ' ').Replace('\n', ' ');
		}
	}
}
