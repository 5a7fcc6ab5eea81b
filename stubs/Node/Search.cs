// Stand-in back-end node, search server part: answers GET /cgi-bin/search in the line format that
// the library's text result parser reads, computed from the documents fed to the node.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace StandInNode
{
	public partial class NodeServer
	{
		private const string Separator = "\u001E";

		private class Hit
		{
			public StoredDocument Doc;
			public int Rank;
		}

		private string Search(string view, NameValueCollection args, out int status, out Encoding encoding)
		{
			DateTime start = DateTime.Now;
			encoding = Encoding.GetEncoding(args["encoding"] ?? "utf-8");
			status = 404;
			if (view != "search")
				return "no result view '" + view + "'";
			status = 200;
			string query = args["query"] ?? "";
			List<string> words = Words(query);
			if (words.Count == 0)
				return "#ERC 1001 Empty query\n#ERT The query has no words\n";
			List<StoredDocument> all = collections.Values.SelectMany(c => c.Values).ToList();
			StringBuilder answer = new StringBuilder("#QTF NAM Original query\n#QTF ACT Original\n#QTF QRY " + Flat(new List<string> { query }) + "\n");
			if (On(args, "qtf_spellcheck")) {
				HashSet<string> known = new HashSet<string>(all.SelectMany(d => d.Fields.Values).SelectMany(v => v).SelectMany(Words));
				List<string> corrected = words.Select(w => known.Contains(w) ? w : known.Where(k => Distance(w, k) <= 2)
					.OrderBy(k => Distance(w, k)).ThenBy(k => k, StringComparer.Ordinal).DefaultIfEmpty(w).First()).ToList();
				if (!corrected.SequenceEqual(words)) {
					answer.Append("#QTF NAM FastQT_SpellCheck\n#QTF ACT Modified\n#QTF QRY " + string.Join(" ", corrected) + "\n");
					words = corrected;
				}
			}
			string type = args["type"] ?? "all";
			List<Hit> matches = all.Select(d => new Hit { Doc = d, Rank = Rank(d, words, type) })
				.Where(m => m.Rank > 0 && Fits(m.Doc, args["rpf_navigation:filterterm"]))
				.OrderByDescending(m => m.Rank).ThenBy(m => m.Doc.Id, StringComparer.Ordinal).ThenBy(m => m.Doc.Collection, StringComparer.Ordinal).ToList();
			int offset = int.Parse(args["offset"] ?? "0");
			List<Hit> page = matches.Skip(offset).Take(int.Parse(args["hits"] ?? "10")).ToList();
			answer.Append("#CNT " + matches.Count + "\n#HTS " + page.Count + "\n#TIM " + (DateTime.Now - start).TotalSeconds.ToString("0.000000", CultureInfo.InvariantCulture) + "\n");
			answer.Append("#MAR " + (matches.Count > 0 ? matches[0].Rank : 0) + "\n");
			for (int i = 0; i < page.Count; i++) {
				answer.Append("#### " + (offset + i + 1) + "\n");
				foreach (KeyValuePair<string, List<string>> field in page[i].Doc.Fields)
					if (field.Key != "docid" && field.Key != "collection")
						answer.Append("#" + field.Key + " " + Flat(field.Value) + "\n");
				answer.Append("#docid " + page[i].Doc.Id + "\n#collection " + page[i].Doc.Collection + "\n");
			}
			List<StoredDocument> docs = matches.Select(m => m.Doc).ToList();
			if (On(args, "rpf_navigation:enabled"))
				foreach (XElement navigator in settings.Elements("navigator"))
					Navigator(answer, navigator, docs);
			if (On(args, "rpf_clustering:enabled") && settings.Element("clustering") != null)
				Clusters(answer, (string)settings.Element("clustering").Attribute("field"), docs);
			if (docs.Count > 0)
				answer.Append("#CAT LST " + string.Join(",", docs.GroupBy(d => d.Collection).Select(g => g.Key + ":" + g.Count())) + "\n");
			return answer.ToString();
		}

		private static bool On(NameValueCollection args, string name)
		{
			return string.Equals(args[name], "true", StringComparison.OrdinalIgnoreCase);
		}

		private static List<string> Words(string text)
		{
			return Regex.Matches(text.ToLowerInvariant(), @"\w+").Cast<Match>().Select(m => m.Value).ToList();
		}

		/// <summary>How often the words occur; 0 when the document does not match.</summary>
		private static int Rank(StoredDocument doc, List<string> words, string type)
		{
			int rank = 0;
			if (type == "phrase") {
				foreach (List<string> field in doc.Fields.Values.Select(v => Words(string.Join(" ", v))))
					for (int i = 0; i + words.Count <= field.Count; i++)
						if (field.Skip(i).Take(words.Count).SequenceEqual(words))
							rank++;
				return rank;
			}
			List<string> text = doc.Fields.Values.SelectMany(v => v).SelectMany(Words).ToList();
			foreach (string word in words) {
				int count = text.Count(t => t == word);
				if (count == 0 && type != "any")
					return 0;
				rank += count;
			}
			return rank;
		}

		/// <summary>
		/// A filter is a list of groups, each signed: "+field:value", "-field:value" or
		/// "+(a:x b:y)". A + group needs one of its terms to fit, a - group none. A word without ':'
		/// continues the value before it.
		/// </summary>
		private static bool Fits(StoredDocument doc, string filter)
		{
			List<KeyValuePair<bool, List<string[]>>> groups = new List<KeyValuePair<bool, List<string[]>>>();
			bool inGroup = false;
			foreach (string token in (filter ?? "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				string term = token;
				if (!inGroup && (term[0] == '+' || term[0] == '-')) {
					groups.Add(new KeyValuePair<bool, List<string[]>>(term[0] == '+', new List<string[]>()));
					inGroup = term.StartsWith("+(") || term.StartsWith("-(");
					term = term.Substring(inGroup ? 2 : 1);
				}
				if (inGroup && term.EndsWith(")")) {
					inGroup = false;
					term = term.Substring(0, term.Length - 1);
				}
				List<string[]> terms = groups[groups.Count - 1].Value;
				int colon = term.IndexOf(':');
				if (colon > 0)
					terms.Add(new string[] { term.Substring(0, colon), term.Substring(colon + 1) });
				else
					terms[terms.Count - 1][1] += " " + term;
			}
			return groups.All(g => g.Value.Any(t => Fits(doc, t[0], t[1])) == g.Key);
		}

		/// <summary>A value "[lo;hi]" is a range, either end open; any other value must equal one of the field's values.</summary>
		private static bool Fits(StoredDocument doc, string field, string value)
		{
			List<string> values;
			if (!doc.Fields.TryGetValue(field, out values))
				return false;
			if (!(value.StartsWith("[") && value.EndsWith("]") && value.Contains(";")))
				return values.Contains(value);
			string[] bounds = value.Substring(1, value.Length - 2).Split(';');
			return values.Any(v => {
				double d;
				return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
					&& (bounds[0] == "" || d >= double.Parse(bounds[0], CultureInfo.InvariantCulture))
					&& (bounds[1] == "" || d <= double.Parse(bounds[1], CultureInfo.InvariantCulture));
			});
		}

		/// <summary>One point for each value of the navigator's field among all matches; an INTEGER point is the range [v;v].</summary>
		private static void Navigator(StringBuilder answer, XElement navigator, List<StoredDocument> docs)
		{
			string field = (string)navigator.Attribute("field");
			bool integer = (string)navigator.Attribute("type") == "INTEGER";
			List<StoredDocument> having = docs.Where(d => d.Fields.ContainsKey(field)).ToList();
			IEnumerable<IGrouping<string, string>> values = having.SelectMany(d => d.Fields[field].Distinct()).GroupBy(v => v);
			List<IGrouping<string, string>> points = (integer ? values.OrderBy(g => double.Parse(g.Key, CultureInfo.InvariantCulture))
				: values.OrderByDescending(g => g.Count()).ThenBy(g => g.Key, StringComparer.Ordinal)).ToList();
			if (points.Count == 0)
				return;
			answer.Append("#NAV NAME " + navigator.Attribute("name").Value + "\n#NAV TYPE " + (integer ? "INTEGER" : "STRING") + "\n#NAV MODI " + field + "\n#NAV HCNT " + having.Count + "\n");
			answer.Append("#NAV NAMES " + string.Join(Separator, points.Select(p => p.Key)) + "\n");
			answer.Append("#NAV MODS " + string.Join(Separator, points.Select(p => integer ? "[" + p.Key + ";" + p.Key + "]" : p.Key)) + "\n");
			answer.Append("#NAV CNTS " + string.Join(Separator, points.Select(p => p.Count())) + "\n####\n");
		}

		/// <summary>The root C with all matches, and a node "C i" for each value of the clustering field.</summary>
		private static void Clusters(StringBuilder answer, string field, List<StoredDocument> docs)
		{
			answer.Append("#CLU NID C\n#CLU CNT " + docs.Count + "\n####\n");
			List<string> labels = docs.Where(d => d.Fields.ContainsKey(field)).SelectMany(d => d.Fields[field]).Distinct().OrderBy(v => v, StringComparer.Ordinal).ToList();
			for (int i = 0; i < labels.Count; i++) {
				List<int> members = Enumerable.Range(0, docs.Count).Where(p => docs[p].Fields.ContainsKey(field) && docs[p].Fields[field].Contains(labels[i])).ToList();
				answer.Append("#CLU NID C " + i + "\n#CLU LAB " + labels[i] + "\n#CLU CNT " + members.Count + "\n#CLU EHC " + members.Count + "\n");
				answer.Append("#CLU MEM " + string.Join(Separator, members) + "\n####\n");
			}
		}

		/// <summary>Edit distance: the fewest inserted, deleted or replaced letters.</summary>
		private static int Distance(string a, string b)
		{
			int[,] d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				d[i, 0] = i;
			for (int j = 0; j <= b.Length; j++)
				d[0, j] = j;
			for (int i = 1; i <= a.Length; i++)
				for (int j = 1; j <= b.Length; j++)
					d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
			return d[a.Length, b.Length];
		}
	}
}
