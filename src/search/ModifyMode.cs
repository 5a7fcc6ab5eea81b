using System;
using System.Collections;
using no.fast.util;

namespace no.fast.ds.search
{
	/// <summary>
	/// Base of the six navigation modes. Each subclass turns a navigator attribute and value into a
	/// FilterTerm with a sign (include or exclude) and, for the below/above modes, an open-ended
	/// range.
	/// </summary>
	public abstract class ModifyMode
	{
		private const string SEP = ":";
		private const string INTSEP = ";";
		
		private static System.Collections.Hashtable MODES;
		
		private static ModifyMode[] PRIVATE_VALUES;
		
		/// <summary>
		/// Matches only the provided value (inclusive) or range
		/// <p/>
		///  * If range then:
		/// <br/> - Any overlap (inclusive) matches
		/// </summary>
		public static ModifyMode INCLUDE;
		
		/// <summary>
		/// Matches values equals or below (inclusive)
		/// <p/>
		///  * Not valid for range modifiers
		/// </summary>
		public static ModifyMode INCLUDE_BELOW;
		
		/// <summary>
		/// Matches values equals or above (inclusive)
		/// <p/>
		///  * Not valid for range modifers
		/// </summary>
		public static ModifyMode INCLUDE_ABOVE;
		
		/// <summary>
		/// Not the provided value (exclusive) or range
		/// <p/>
		///  * If range then:
		/// <br/> - Any overlap (exclusive) does not match: any part of the value in the range will not match
		/// </summary>
		public static ModifyMode EXCLUDE;
		
		/// <summary>
		/// Only matches values below the given (exclusive)
		/// <p/>
		///  * Not valid for range modifiers
		/// </summary>
		public static ModifyMode EXCLUDE_BELOW;
		
		/// <summary>
		/// Only matches values above the given (exclusive)
		/// <p/>
		///  * Not valid for range modifiers
		/// </summary>
		public static ModifyMode EXCLUDE_ABOVE;
		
		public static System.Collections.ArrayList VALUES;
		
		/// <summary>Maps a mode to its negation, this is usefull for undo operations. </summary>
		private static System.Collections.Hashtable INCLNEGS;
		
		private static int nextOrdinal;
		private int ordinal;
		private System.String name;
		private bool requiresRange;
		
		/// <summary>
		/// Runs once for each mode, so the ordinals follow construction order.
		/// </summary>
		private void  InitBlock()
		{
			VALUES = new System.Collections.ArrayList(PRIVATE_VALUES.Length);
			for (System.Collections.IEnumerator i = new System.Collections.ArrayList(PRIVATE_VALUES).GetEnumerator(); i.MoveNext(); VALUES.Add(i.Current))
				;
			
			ordinal = nextOrdinal++;
		}
		
		static ModifyMode()
		{
			MODES = new System.Collections.Hashtable();
			// This array is built while all six mode fields are still null, so that InitBlock can
			// read its length; it is built again, with the modes, once they exist.
			PRIVATE_VALUES = new ModifyMode[]{INCLUDE, INCLUDE_BELOW, INCLUDE_ABOVE, EXCLUDE, EXCLUDE_BELOW, EXCLUDE_ABOVE};
			INCLUDE = new IncludeMode("INCLUDE");
			INCLUDE_BELOW = new IncludeBelowMode("INCLUDE_BELOW", true);
			INCLUDE_ABOVE = new IncludeAboveMode("INCLUDE_ABOVE", true);
			EXCLUDE = new ExcludeMode("EXCLUDE");
			EXCLUDE_BELOW = new ExcludeBelowMode("EXCLUDE_BELOW", true);
			EXCLUDE_ABOVE = new ExcludeAboveMode("EXCLUDE_ABOVE", true);
			PRIVATE_VALUES = new ModifyMode[]{INCLUDE, INCLUDE_BELOW, INCLUDE_ABOVE, EXCLUDE, EXCLUDE_BELOW, EXCLUDE_ABOVE};
			VALUES = new System.Collections.ArrayList(PRIVATE_VALUES);
			INCLNEGS = new System.Collections.Hashtable();
			// This runs after the six constructors have already advanced nextOrdinal, so the
			// counter restarts at zero for any later instance.
			nextOrdinal = 0;
			
			/* INIT */
			INCLNEGS.Add(INCLUDE, EXCLUDE);
			// Each mode maps to the one with the same range and the other sign, e.g. INCLUDE_ABOVE
			// maps to EXCLUDE_ABOVE.
			INCLNEGS.Add(INCLUDE_ABOVE, EXCLUDE_ABOVE);
			INCLNEGS.Add(INCLUDE_BELOW, EXCLUDE_BELOW);
			INCLNEGS.Add(EXCLUDE, INCLUDE);
			INCLNEGS.Add(EXCLUDE_ABOVE, INCLUDE_ABOVE);
			INCLNEGS.Add(EXCLUDE_BELOW, INCLUDE_BELOW);
		}
		
		protected class IncludeMode:ModifyMode
		{
			public IncludeMode(System.String name):base(name)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				return ModifyMode.valueTerm(true, navName, val);
			}
			
			internal override bool IsExclude()
			{
				return false;
			}
		}
		
		protected class IncludeBelowMode:ModifyMode
		{
			public IncludeBelowMode(System.String name, bool range):base(name, range)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				// Position 1 keeps the range end, so "[10;20]" becomes the term "[;20]", meaning
				// the value or below.
				return ModifyMode.genericTerm(true, navName, val, 1);
			}
			
			internal override bool IsExclude()
			{
				return false;
			}
		}
		
		protected class IncludeAboveMode:ModifyMode
		{
			public IncludeAboveMode(System.String name, bool range):base(name, range)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				// Position 0 keeps the range start, so "[10;20]" becomes "[10;]", meaning the
				// value or above.
				return ModifyMode.genericTerm(true, navName, val, 0);
			}
			
			internal override bool IsExclude()
			{
				return false;
			}
		}
		
		protected class ExcludeMode:ModifyMode
		{
			public ExcludeMode(System.String name):base(name)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				return ModifyMode.valueTerm(false, navName, val);
			}
			
			internal override bool IsExclude()
			{
				return true;
			}
		}
		
		protected class ExcludeBelowMode:ModifyMode
		{
			public ExcludeBelowMode(System.String name, bool range):base(name, range)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				return ModifyMode.genericTerm(false, navName, val, 1);
			}
			
			internal override bool IsExclude()
			{
				return true;
			}
		}
		
		protected class ExcludeAboveMode:ModifyMode
		{
			public ExcludeAboveMode(System.String name, bool range):base(name, range)
			{
			}
			
			public override FilterTerm FilterTerm(System.String navName, System.String val)
			{
				return ModifyMode.genericTerm(false, navName, val, 0);
			}
			
			internal override bool IsExclude()
			{
				return true;
			}
		}
		virtual public System.String Name
		{
			get
			{
				return name;
			}
			
		}
		
		/// <summary> Is this any kind of include mode? </summary>
		
		internal bool IsInclude()
		{
			return !IsExclude();
		}
		
		/// <summary> Is this any kind of exclude mode? </summary>
		internal abstract bool IsExclude();
		
		/// <summary>
		/// Returns a FilterTerm defining a condition on the navigator based on the given value and with
		/// the given mode.
		/// </summary>
		public abstract FilterTerm FilterTerm(System.String navName, System.String val);
		
		/// <summary> Selects one value of a range, 0 selects start, 1 selects end of range. </summary>
		private static System.String rangeSelect(System.String val, int pos)
		{
			// Strips the first and last characters, assumed to be the brackets, then splits at the
			// first ';'. For "[10;20]" pos 0 gives "10" and pos 1 gives "20".
			System.String range = val.Substring(1, val.Length - 2);
			int i = range.IndexOf(INTSEP);
			return pos == 0?range.Substring(0, i):range.Substring(i + 1);
		}
		
		/// <summary> Is the provided string a range? </summary>
		
		private static bool IsRange(System.String val)
		{
			System.String str = val.Trim();
			// A range needs '[' first, ']' last and a ';' somewhere. An empty or all-blank value
			// throws on str[0].
			return str[0] == '[' && str[str.Length - 1] == ']' && str.IndexOf(INTSEP) != -1;
		}
		
		/// <summary> Returns a value term. </summary>
		
		private static FilterTerm valueTerm(bool plus, System.String navName, System.String val)
		{
			return new FilterTerm(navName, val, plus);
		}
		
		// Returns a range term. 
		
		private static FilterTerm rangeTerm(bool plus, System.String navName, System.String val, int pos)
		{
			// Keeps one bound and leaves the other side open: pos 0 gives "10;", pos 1 gives
			// ";20".
			System.String rangeVal = pos == 0?rangeSelect(val, pos) + INTSEP:INTSEP + rangeSelect(val, pos);
			return new FilterTerm(navName, "[" + rangeVal + "]", plus);
		}
		
		/// <summary> Returns either a range or a value term as applicable. </summary>
		private static FilterTerm genericTerm(bool plus, System.String navName, System.String val, int pos)
		{
			// A value that is not a range is passed through as a plain value term, so below/above
			// modes act like include or exclude on non-range values.
			return IsRange(val)?rangeTerm(plus, navName, val, pos):valueTerm(plus, navName, val);
		}
		
		/// <summary> Returns the ModifyMode with the given name. </summary>
		public static ModifyMode getMode(System.String name)
		{
			return (ModifyMode) MODES[name];
		}
		
		/// <summary>
		/// Returns the opposite ModifyMode of the one denoted by the given name. Throws if
		/// given a non-exsisting mode.
		/// </summary>
		public static ModifyMode getOppositeMode(System.String name)
		{
			// An unknown name gives a null key, and a Hashtable lookup with a null key throws.
			return (ModifyMode) INCLNEGS[getMode(name)];
		}
		
		public virtual bool isRequiresRange()
		{
			return requiresRange;
		}
		
		public ModifyMode(System.String name, bool range)
		{
			InitBlock();
			this.name = name;
			requiresRange = range;
			// Names must be unique; Hashtable.Add throws on a duplicate name.
			MODES.Add(name, this);
		}
		public ModifyMode(System.String name):this(name, false)
		{
		}
		
		
		public FilterTerm FilterTerm(IModifier modifier)
		{
			NavigationPoint point = (NavigationPoint) modifier;
			// Below/above modes only make sense on interval points. The cast throws if the
			// modifier is not a NavigationPoint.
			if (requiresRange && !point.IsInterval())
			{
				throw new ModifierException(this + " requires range support, could not modify " + modifier + " which does not support it");
			}
			return this.FilterTerm(modifier.Attribute, modifier.Value);
		}
		
		protected virtual System.Object ReadResolve()
		{
			return PRIVATE_VALUES[ordinal];
		}
		
		public override System.String ToString()
		{
			return name;
		}
	}
}
