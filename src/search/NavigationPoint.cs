/*
 * Holds one value a navigator offers in a search result, with its hit count. For range navigators,
 * it also holds the lower and upper bounds parsed from a "[start;end]" value. Detach makes a copy
 * that drops the navigator after caching the document ratio, which can only be computed through
 * the navigator's result. Equals and GetHashCode ignore the navigator whenever either side lacks
 * one, so a stored detached copy matches the live point it came from.
 */
using System;
using System.Text;

namespace no.fast.ds.search
{
	/// <summary> A candidate to be modified in navigation.
	/// 
	/// </summary>
	[Serializable]
	sealed class NavigationPoint:IModifier
	{
		public INavigator Navigator
		{
			get
			{
				return navigator;
			}
			
		}
		public System.String Attribute
		{
			get
			{
				return attribute;
			}
			
		}
		public System.String Name
		{
			get
			{
				return name;
			}
			
		}
		public System.String Value
		{
			get
			{
				return val;
			}
			
		}
		public int Count
		{
			get
			{
				return count;
			}
			
		}
		/// <summary>
		/// Computed on first read as count divided by the result's document count, then cached,
		/// with -1 meaning not yet computed. For example, 25 hits in 200 documents give 0.125. A
		/// detached point must already hold the value, since it has no navigator to ask.
		/// </summary>
		public double DocumentRatio
		{
			get
			{
				if (docRatio < 0)
					docRatio = (double) count / navigator.Result.DocCount;
				return docRatio;
			}
			
		}
		
		private Navigator navigator;
		private System.String attribute;
		private System.String name;
		private System.String val;
		private int count;
		private double docRatio = - 1;
		
		private bool interval = false;
		private System.String lower;
		private System.String upper;
		
		/// <summary> Clone constructor </summary>
		
		internal NavigationPoint(NavigationPoint point, bool detach)
		{
			navigator = detach?null:point.navigator;
			if (detach)
				docRatio = point.DocumentRatio;
			attribute = point.attribute;
			name = point.name;
			val = point.val;
			count = point.count;
			interval = point.interval;
			lower = point.lower;
			upper = point.upper;
		}
		
		/// <summary>  Creates a new instance. </summary>
		public NavigationPoint(Navigator navigator, System.String name, System.String val, int count)
		{
			this.navigator = navigator;
			attribute = this.navigator.Modifier;
			interval = this.navigator.Type.IsRange();
			this.name = name;
			this.val = val;
			this.count = count;
			int split = interval?this.val.IndexOf(";"):-1;
			if (interval && split == - 1)
				throw new System.ArgumentException(this + " with range type " + navigator.Type + " got illegal value " + this.val + ", expected a range value ([<start>;<end>])");
			lower = interval?val.Substring(1, split - 1):null;
			upper = interval?val.Substring(split + 1, val.Length - split - 2):null;
		}
		
		internal bool IsInterval()
		{
			return interval;
		}
		
		public override System.String ToString()
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			WriteToBuffer(0, 2, buffer);
			return "Modifier[" + attribute + "->" + buffer.ToString().Trim() + "]";
		}
		
		/// <summary>
		/// Appends a single line and returns the number of characters it added.
		/// </summary>
		internal int WriteToBuffer(int indent, int increment, System.Text.StringBuilder b)
		{
			
			int sz = b.Length;
			System.String ind = new System.String(' ', indent);
			
			b.Append(ind + "Name:" + name);
			if (interval)
				b.Append(" Interval: " + lower + "->" + upper);
			b.Append(" Value:" + val);
			b.Append(" Count:" + count);
			return b.Length - sz;
		}
		
		
		/// <summary>
		/// A point that is already detached is returned as it is.
		/// </summary>
		public IModifier Detach()
		{
			return IsDetached() ? this : new NavigationPoint(this, true);
		}
		
		public bool IsDetached()
		{
			return navigator == null;
		}
		
		private static bool Eq(System.Object s1, System.Object s2)
		{
			return (s1 == null && s2 == null) || (s1 != null && s1.Equals(s2));
		}
		
		/// <summary>
		/// The navigators are compared only when both points have one; all other fields must match.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || !(obj is NavigationPoint))
				return false;
			NavigationPoint p = (NavigationPoint) obj;
			return
				(navigator == null || p.navigator == null || navigator.Equals(p.navigator)) &&
				(
					Eq(attribute, p.attribute) &&
					Eq(name, p.name) &&
					Eq(val, p.val) &&
					Eq(lower, p.lower) &&
					Eq(upper, p.upper) &&
					count == p.count
				);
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
		/// Leaves out the navigator, in step with Equals, which can ignore it.
		/// </summary>
		public override int GetHashCode()
		{
			return 37
				+ Hc(5, attribute)
				+ Hc(7, name)
				+ Hc(11, val)
				+ Hc(13, count)
				+ Hc(17, lower)
				+ Hc(19, upper);
		}
	}
}
