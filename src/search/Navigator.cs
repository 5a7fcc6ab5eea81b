/*
 * Holds one navigator read from a search result: its name, type, statistics and the list of
 * NavigationPoint values it offers. The dictionary constructor fills the fields, the Points setter
 * supplies the points once, and the Result setter links the result. Until a result is set, the
 * navigator counts as detached. Detach copies it without the result and with detached points.
 * Equals compares the fields and points in turn, and a per-thread marker ends the loop from
 * navigator to point and back.
 */
using System;
using System.Text;
using System.Collections;
using no.fast.util;

namespace no.fast.ds.search
{
	/// <summary> Datasearch impl of Navigator</summary>
	[Serializable]
	class Navigator:INavigator
	{
		
		virtual public System.String Name
		{
			get
			{
				return name;
			}
			
		}
		virtual public System.String DisplayName
		{
			get
			{
				return displayName;
			}
			
		}
		virtual public System.String Modifier
		{
			get
			{
				return modifier;
			}
			
		}
		virtual public double Score
		{
			get
			{
				return score;
			}
			
		}
		virtual public no.fast.ds.search.NavigatorType Type
		{
			get
			{
				return type;
			}
			
		}
		virtual public System.String Unit
		{
			get
			{
				return unit;
			}
			
		}
		virtual public int SampleCount
		{
			get
			{
				return sampleCount;
			}
			
		}
		virtual public int Hits
		{
			get
			{
				return hits;
			}
			
		}
		virtual public int HitsUsed
		{
			get
			{
				return hitsUsed;
			}
			
			set
			{
				this.hitsUsed = value;
			}
			
		}
		virtual public double HitRatio
		{
			get
			{
				return ratio;
			}
			
		}
		virtual public double Min
		{
			get
			{
				return min;
			}
			
		}
		virtual public double Max
		{
			get
			{
				return max;
			}
			
		}
		virtual public double Mean
		{
			get
			{
				return mean;
			}
			
		}
		virtual public int FrequencyError
		{
			get
			{
				return frequencyError;
			}
			
		}
		virtual public double Entropy
		{
			get
			{
				return entropy;
			}
			
		}
		/// <summary>
		/// Can be set only once; a second set throws. Points stays null until it is set, so the
		/// methods that read it need it set first.
		/// </summary>
		virtual internal System.Collections.ArrayList Points
		{
			set
			{
				if (points != null)
					throw new System.SystemException(this + " already has points set, tried to set " + value);
				points = value;
			}
			
		}
		virtual public QueryResult Result
		{
			get
			{
				return result;
			}
			
			set
			{
				this.result = value;
			}
			
		}
		private System.String name;
		private System.String displayName;
		private System.String modifier;
		private NavigatorType type;
		private System.String unit;
		private int hits;
		private double ratio;
		private System.Double score;
		private System.Double min;
		private System.Double max;
		private System.Double mean;
		private int frequencyError;
		private System.Double entropy;
		private int sampleCount;
		private int hitsUsed;
		private System.Collections.ArrayList points;
		private QueryResult result;
		
		private static System.String Get(System.Collections.IDictionary lines, System.String key)
		{
			return Get(lines, key, false);
		}
		
		private static int IGet(System.Collections.IDictionary lines, System.String key)
		{
			return IGet(lines, key, false);
		}
		
		private static double DGet(System.Collections.IDictionary lines, System.String key)
		{
			return DGet(lines, key, false);
		}
		
		/// <summary>
		/// Looks up the ResultLine for the key and returns its value. A missing line gives null, or
		/// throws when required is true. The forms the constructor calls pass false.
		/// </summary>
		private static System.String Get(System.Collections.IDictionary lines, System.String key, bool required)
		{
			ResultLine line = (ResultLine) lines[key];
			if (line == null)
			{
				if (required)
					throw new ParseException("Found to " + key + " field in " + lines);
				return null;
			}
			return line.Value;
		}
		
		/// <summary>
		/// The text is trimmed before parsing. Missing or unparsable text gives -1 unless the field
		/// is required.
		/// </summary>
		private static int IGet(System.Collections.IDictionary lines, System.String key, bool required)
		{
			System.String str = Get(lines, key, required);
			if (str == null)
				return - 1;
			try
			{
				return (System.Int32.Parse(str.Trim()));
			}
			catch (System.FormatException)
			{
				if (required)
					throw new ParseException("Culd not parse " + str + " to double, field " + key + " from " + lines);
				return - 1;
			}
		}
		
		/// <summary>
		/// Parsed with the number format from Constants.cultureInfo rather than the thread's
		/// current culture. -1 stands for missing or unparsable text.
		/// </summary>
		private static double DGet(System.Collections.IDictionary lines, System.String key, bool required)
		{
			System.String str = Get(lines, key, required);
			if (str == null)
				return - 1;
			try
			{
				return (System.Convert.ToDouble(str.Trim(), Constants.cultureInfo.NumberFormat));
			}
			catch (System.FormatException)
			{
				if (required)
					throw new ParseException("Could not parse " + str + " to double, field " + key + " from " + lines);
				return - 1;
			}
		}
		
		/// <summary>
		/// Orders by score ascending, so 0.2 sorts before 0.7; the argument must be a Navigator.
		/// </summary>
		public virtual int CompareTo(System.Object obj)
		{
			Navigator nav = (Navigator) obj;
			double oscore = nav.Score;
			if (score < oscore)
				return - 1;
			else if (score > oscore)
				return 1;
			else
				return 0;
		}
		
		
		/// <summary>
		/// A freshly parsed navigator has no result until Result is set, so it counts as detached
		/// and Detach returns it unchanged.
		/// </summary>
		public virtual bool IsDetached()
		{
			return result == null;
		}
		
		/// <summary>
		/// Every field is read as optional, so a missing field leaves null for strings and -1 for
		/// numbers. Points and result are not set here.
		/// </summary>
		internal Navigator(System.Collections.IDictionary rs)
		{
			name = Get(rs, NAV_NAME_TOKEN);
			displayName = Get(rs, NAV_DNAM_TOKEN);
			type = NavigatorType.GetType(Get(rs, NAV_TYPE_TOKEN));
			modifier = Get(rs, NAV_MODI_TOKEN);
			unit = Get(rs, NAV_UNIT_TOKEN);
			score = DGet(rs, NAV_SCOR_TOKEN);
			hits = IGet(rs, NAV_HCNT_TOKEN);
			sampleCount = IGet(rs, NAV_SCNT_TOKEN);
			ratio = DGet(rs, NAV_RATI_TOKEN);
			min = DGet(rs, NAV_MIN_TOKEN);
			max = DGet(rs, NAV_MAX_TOKEN);
			mean = DGet(rs, NAV_MEAN_TOKEN);
			frequencyError = IGet(rs, NAV_FQER_TOKEN);
			entropy = DGet(rs, NAV_ETPY_TOKEN);
		}
		
		/// <summary> Clone ctor. </summary>
		internal Navigator(Navigator nav, bool detach)
		{
			// Detaching drops the result reference and copies the points list detached, so later
			// changes to the source list are not seen. A null points list throws here.
			result = detach?null:nav.result;
			name = nav.name;
			displayName = nav.displayName;
			type = nav.type;
			modifier = nav.modifier;
			unit = nav.unit;
			score = nav.score;
			hits = nav.hits;
			sampleCount = nav.sampleCount;
			ratio = nav.ratio;
			min = nav.min;
			max = nav.max;
			mean = nav.mean;
			frequencyError = nav.frequencyError;
			entropy = nav.entropy;
			points = new System.Collections.ArrayList(nav.points);
			// Each point is replaced by its detached copy, which caches its document ratio while
			// it can still reach this navigator's result.
			for (int i = 0; detach && i < points.Count; i++)
				points[i] = ((NavigationPoint) points[i]).Detach();
		}
		
		public virtual INavigator Detach()
		{
			return IsDetached() ? this : new Navigator(this, true);
		}
		
		public virtual int ModifierCount()
		{
			return points.Count;
		}
		
		/// <summary>
		/// Names come in the order of the points list.
		/// </summary>
		public virtual System.Collections.ICollection ModifierNames()
		{
			System.Collections.ArrayList result = new System.Collections.ArrayList(points.Count);
			for (System.Collections.IEnumerator iterator = points.GetEnumerator(); iterator.MoveNext(); result.Add(((NavigationPoint) iterator.Current).Name))
			{
				;
			}
			return result;
		}
		
		/// <summary>
		/// Linear scan returning the first point whose name matches, or null when none does.
		/// </summary>
		public virtual IModifier GetModifier(System.String name)
		{
			for (System.Collections.IEnumerator iterator = points.GetEnumerator(); iterator.MoveNext(); )
			{
				NavigationPoint point = (NavigationPoint) iterator.Current;
				if (point.Name.Equals(name))
					return point;
			}
			return null;
		}
		
		/// <summary>
		/// Returns the list itself, not a copy, so changes made through it show in this navigator.
		/// </summary>
		public virtual System.Collections.ICollection Modifiers()
		{
			return points;
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			WriteToBuffer(0, 2, buffer);
			return "Navigator[" + buffer.ToString().Trim() + "]";
		}
		
		/// <summary>
		/// Writes several lines, each starting with the indent, then each point on its own line
		/// indented by one more increment. Returns the number of characters appended.
		/// </summary>
		internal virtual int WriteToBuffer(int indent, int increment, System.Text.StringBuilder b)
		{
			
			int sz = b.Length;
			System.String ind = new System.String(' ', indent);
			
			b.Append(ind + name);
			b.Append(":");
			b.Append(type);
			if (displayName != null && !displayName.Equals(name))
			{
				b.Append(" (");
				b.Append(displayName);
				b.Append(")");
			}
			b.Append(" modifier:");
			b.Append(modifier);
			b.Append("\n" + ind);
			
			b.Append(" score:");
			b.Append(score);
			b.Append(" type:");
			b.Append(type);
			b.Append(" unit:");
			b.Append(unit);
			b.Append("\n" + ind);
			
			b.Append(" hits:");
			b.Append(hits);
			b.Append(" hitsUsed:");
			b.Append(hitsUsed);
			b.Append(" ratio:");
			b.Append(ratio);
			b.Append("\n" + ind);
			
			b.Append(" min:");
			b.Append(min);
			b.Append(" max:");
			b.Append(max);
			b.Append(" mean:");
			b.Append(mean);
			b.Append("\n" + ind);
			
			b.Append(" frequencyError:");
			b.Append(frequencyError);
			b.Append("\n" + ind);
			
			b.Append(" entropy:");
			b.Append(entropy);
			
			if (points.Count > 0)
			{
				b.Append(" points:\n");
				for (System.Collections.IEnumerator i = points.GetEnumerator(); i.MoveNext(); )
				{
					((NavigationPoint) i.Current).WriteToBuffer(indent + increment, increment, b);
					b.Append("\n");
				}
			}
			
			return b.Length - sz;
		}
		
		/// <summary>
		/// Tolerance comparison for the statistics held as doubles; for example, 1.0004 and 1.0
		/// count as equal.
		/// </summary>
		private static bool Eq(double d1, double d2)
		{
			return System.Math.Abs(d1 - d2) < 0.001;
		}
		
		private static bool Eq(System.Object s1, System.Object s2)
		{
			return (s1 == null && s2 == null) || (s1 != null && s1.Equals(s2));
		}
		
		/// <summary>
		/// Kept per thread, so comparisons running on different threads do not see each other's
		/// marker.
		/// </summary>
		[System.ThreadStatic]
		private static Navigator comparing;
		
		private bool EqPoints(Navigator n)
		{
			// Points are compared one by one, in order. Each point compares its own navigator,
			// which leads back here; a navigator whose points are being compared counts as equal
			// there, so that the comparison ends.
			if (comparing == this)
				return true;
			// If either list is null or the sizes differ, the lists are equal only when both
			// references are the same, which here means both are null.
			if (points == null || n.points == null || points.Count != n.points.Count)
				return points == n.points;
			// The previous marker is saved and restored in finally. A nested comparison of another
			// navigator, or an exception, then leaves the outer comparison's marker intact.
			Navigator outer = comparing;
			comparing = this;
			try
			{
				for (int i = 0; i < points.Count; i++)
					if (!points[i].Equals(n.points[i]))
						return false;
				return true;
			}
			finally
			{
				comparing = outer;
			}
		}
		
		/// <summary>
		/// Order matters: for points p then q, the hash is 31*h(p)+h(q). The result is zero when
		/// points is null or empty.
		/// </summary>
		private int HcPoints()
		{
			int hash = 0;
			for (int i = 0; points != null && i < points.Count; i++)
				hash = 31 * hash + points[i].GetHashCode();
			return hash;
		}
		
		/// <summary>
		/// Score, min, max, mean, frequencyError and entropy use the tolerance comparison; ratio
		/// and the counts must match exactly. Neither the result nor hitsUsed is compared, so a
		/// detached copy equals its source.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || !(obj is Navigator))
				return false;
			Navigator n = (Navigator) obj;
			return
				Eq(name, n.name) &&
				Eq(displayName, n.displayName) &&
				EqPoints(n) &&
				Eq(modifier, n.modifier) &&
				Eq(unit, n.unit) &&
				type == n.type &&
				hits == n.hits &&
				sampleCount == n.sampleCount &&
				ratio == n.ratio &&
				Eq(score, n.score) &&
				Eq(min, n.min) &&
				Eq(max, n.max) &&
				Eq(mean, n.mean) &&
				Eq(frequencyError, n.frequencyError) &&
				Eq(entropy, n.entropy);
		}
		
		private static int Hc(int factor, System.Object obj)
		{
			return obj == null ? factor : factor * obj.GetHashCode();
		}
		
		private static int Hc(int factor, int val)
		{
			return factor * val;
		}
		
		/// <summary>
		/// The tolerance-compared statistics are left out, since values equal within 0.001 could
		/// hash differently. Every field hashed here is compared exactly in Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return 37
				+ Hc(3, name)
				+ Hc(5, displayName)
				+ Hc(7, HcPoints())
				+ Hc(11, modifier)
				+ Hc(13, unit)
				+ Hc(17, hits)
				+ Hc(19, type)
				+ Hc(23, sampleCount)
				+ Hc(20, ratio);
		}
		/// <summary>
		/// Keys into the ResultLine dictionary that the dictionary constructor reads.
		/// </summary>
		private const System.String NAV_NAME_TOKEN = "NAME";
		private const System.String NAV_DNAM_TOKEN = "DNAM";
		private const System.String NAV_TYPE_TOKEN = "TYPE";
		private const System.String NAV_UNIT_TOKEN = "UNIT";
		private const System.String NAV_MODI_TOKEN = "MODI";
		private const System.String NAV_SCOR_TOKEN = "SCOR";
		private const System.String NAV_HCNT_TOKEN = "HCNT";
		private const System.String NAV_SCNT_TOKEN = "SCNT";
		private const System.String NAV_RATI_TOKEN = "RATI";
		private const System.String NAV_MIN_TOKEN = "MIN";
		private const System.String NAV_MAX_TOKEN = "MAX";
		private const System.String NAV_MEAN_TOKEN = "MEAN";
		private const System.String NAV_FQER_TOKEN = "FQER";
		private const System.String NAV_ETPY_TOKEN = "ETPY";
		
		/// <summary>
		/// Enumerates the names of the navigator's points, reading the live points list, so the
		/// points must be set before it is created.
		/// </summary>
		public class PointNameIterator:System.Collections.IEnumerator
		{
			virtual public System.Object Current
			{
				get
				{
					return ((NavigationPoint) i.Current).Name;
				}
				
			}
			private Navigator enclosingInstance;
			public Navigator Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private System.Collections.IEnumerator i;
			
			public PointNameIterator(Navigator enclosingInstance)
			{
				InitBlock(enclosingInstance);
			}
			private void  InitBlock(Navigator enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
				i = this.enclosingInstance.points.GetEnumerator();
			}
			
			public virtual bool MoveNext()
			{
				return i.MoveNext();
			}
			
			public void Reset()
			{
				i.Reset();
			}
		}
	}
}
