/*
 * Picks out the query transformations for either the first or the resubmitted pass, then answers
 * lookups over the kept entries by name and by action prefix. The constructor copies the chosen
 * entries into a private list. Modifications, Suggestions and the Get methods scan that list and
 * tell modifications from suggestions by whether Action starts with one of two prefixes from
 * Constants. Single-entry lookups search from the end, so the latest match wins.
 */
using System.Text;
using System.Collections;

namespace no.fast.ds.search
{
	[System.Serializable]
	internal class QueryTransformations:IQueryTransformations
	{
		private ArrayList transformations;

		public virtual ICollection AllQueryTransformations
		{
			get
			{
				return this.transformations;
			}
		}

		public virtual ICollection Modifications
		{
			get
			{
				IList ret = new ArrayList();
				for (int i = 0; i < transformations.Count; i++)
				{
					IQueryTransformation qtf = (IQueryTransformation)transformations[i];
					if (qtf.Action.StartsWith(Constants.QT_MOD_ACTION))
						ret.Add(qtf);
				}
				return ret;
			}
		}

		public virtual ICollection Suggestions
		{
			get
			{
				IList ret = new ArrayList();
				for (int i = 0; i < transformations.Count; i++)
				{
					IQueryTransformation qtf = (IQueryTransformation)transformations[i];
					if (qtf.Action.StartsWith(Constants.QT_SUGG_ACTION))
						ret.Add(qtf);
				}
				return ret;
			}
		}

		public virtual string SubmittedQuery
		{
			get
			{
				IQueryTransformation qtf = null;
				// Searches from the newest entry back for the last modification with a non-empty
				// query. If none matches, the oldest entry's query is returned, and an empty list
				// gives null.
				for (int i = transformations.Count - 1; i >= 0; i--)
				{
					qtf = (IQueryTransformation)transformations[i];
					if (qtf.Action.StartsWith(Constants.QT_MOD_ACTION) && !qtf.Query.Equals(""))
						break;
				}
				return qtf == null ? null : qtf.Query;
			}
		}
		/// <summary>
		/// Entries named "Original query" are always kept. Before the "FastQT_ResubmitQuery" entry,
		/// resubbed is false, so other entries are kept only when resubmitted is false; after it,
		/// resubbed stays true and they are kept only when resubmitted is true. Example: [Original,
		/// A, Resubmit, B] gives [Original, A] for false and [Original, Resubmit, B] for true.
		/// </summary>
		public QueryTransformations(ArrayList qtfs, bool resubmitted)
		{
			transformations = new ArrayList();
			bool resubbed = false;
			for (IEnumerator it = qtfs.GetEnumerator(); it.MoveNext(); )
			{
				IQueryTransformation qtf = (IQueryTransformation)it.Current;
				// always add original
				if (qtf.Name.Equals("Original query"))
				{
					transformations.Add(qtf);
				}
				else if (qtf.Name.Equals("FastQT_ResubmitQuery"))
				{
					resubbed = true;
					// test if to add
					if (resubmitted)
						transformations.Add(qtf);
				}
				else if (resubmitted == resubbed)
				{
					transformations.Add(qtf);
				}
			}
		}

		public virtual bool HasModification(string name)
		{
			return GetModification(name) != null;
		}

		public virtual IQueryTransformation GetModification(string name)
		{
			return FindQTF(name, Constants.QT_MOD_ACTION);
		}

		/// <summary>
		/// Unlike GetModification, this returns every match in list order, and an empty collection
		/// rather than null when nothing matches.
		/// </summary>
		public virtual ICollection GetModifications(string name)
		{
			IList ret = new ArrayList();
			for (int i = 0; i < transformations.Count; i++)
			{
				IQueryTransformation qtf = (IQueryTransformation)transformations[i];
				if (qtf.Name.Equals(name) && qtf.Action.StartsWith(Constants.QT_MOD_ACTION))
					ret.Add(qtf);
			}
			return ret;
		}

		public virtual bool HasSuggestion(string name)
		{
			return GetSuggestion(name) != null;
		}

		public virtual IQueryTransformation GetSuggestion(string name)
		{
			return FindQTF(name, Constants.QT_SUGG_ACTION);
		}

		public virtual ICollection GetSuggestions(string name)
		{
			IList ret = new ArrayList();
			for (int i = 0; i < transformations.Count; i++)
			{
				IQueryTransformation qtf = (IQueryTransformation)transformations[i];
				if (qtf.Name.Equals(name) && qtf.Action.StartsWith(Constants.QT_SUGG_ACTION))
					ret.Add(qtf);
			}
			return ret;
		}

		private IQueryTransformation FindQTF(string name, string action)
		{
			// Walks backwards, so when two entries share a name and action prefix the later one is
			// returned; null when none match.
			for (int i = transformations.Count - 1; i >= 0; i--)
			{
				IQueryTransformation qtf = (IQueryTransformation)transformations[i];
				if (qtf.Name.Equals(name) && qtf.Action.StartsWith(action))
					return qtf;
			}
			return null;
		}

		public override string ToString()
		{
			StringBuilder b = new StringBuilder("QueryTransformations\n  [");
			bool first = true;
			for (IEnumerator it = transformations.GetEnumerator(); it.MoveNext(); )
			{
				if (first)
					first = false;
				else
					b.Append('\n');
				// Appending an object uses its ToString output, so each entry prints in its own
				// format.
				b.Append(it.Current);
			}
			b.Append("]");
			return b.ToString();
		}
	}
}
