/*
 * Records which navigator values a user has chosen and turns them into a navigation filter on a
 * query. The navigation holds groups, one per chosen navigator (a navigator may have several).
 * Each group holds adjustments, each pairing a ModifyMode with a modifier. Add detaches the
 * navigator or modifier first, so the stored copy no longer holds its result. Groups are kept in a
 * list in the order added and indexed in groupsMap under both the navigator's name and the
 * navigator. Adjustments are kept the same way inside their group. CreateNavigatedQuery walks the
 * groups in order, has each write its terms through orString, and sets the joined text as a search
 * parameter on a new or copied query.
 */
using System;
using System.Collections;
using System.Text;
using no.fast.util;

namespace no.fast.ds.search
{
	
	/// <summary> Interface for Navigation operations.
	/// 
	/// </summary>
	[Serializable]
	public sealed class Navigation : INavigation
	{
		
		/// <summary>
		/// Every group in the order it was added; this order sets the order of group terms in the
		/// text Instrument builds.
		/// </summary>
		private System.Collections.ArrayList groups;
		/// <summary>
		/// Indexes each group twice, under its navigator's name and under the navigator. Each key
		/// maps to a list of groups, since one navigator may have more than one group.
		/// </summary>
		private ListHash groupsMap;
		
		public Navigation()
		{
			InitBlock();
		}
		
		private void  InitBlock()
		{
			groups = new System.Collections.ArrayList();
			groupsMap = new ListHash();
		}
		
		/// <summary>
		/// The adjustments chosen for one navigator; orString writes them as one unit of the
		/// filter. Constructing a group registers it with the enclosing Navigation.
		/// </summary>
		[Serializable]
		private sealed class AdjustmentGroup:IAdjustmentGroup
		{
			private void  InitBlock(no.fast.ds.search.Navigation enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
				adjustments = new System.Collections.ArrayList();
				adjustmentMap = new System.Collections.Hashtable();
			}
			
			/// <summary>
			/// One mode applied to one detached modifier inside a group. Constructing it registers
			/// it in the group; only Remove takes it out again.
			/// </summary>
			[Serializable]
			private sealed class Adjustment:IAdjustment
			{
				private void  InitBlock(no.fast.ds.search.Navigation.AdjustmentGroup enclosingInstance)
				{
					this.enclosingInstance = enclosingInstance;
				}
				public IAdjustmentGroup AdjustmentGroup
				{
					get
					{
						return Enclosing_Instance;
					}
					
				}
				public int Index
				{
					get
					{
						// Found by a linear search of the group's list; -1 once the adjustment has
						// been removed.
						return Enclosing_Instance.adjustments.IndexOf(this);
					}
					
				}
				public ModifyMode ModifyMode
				{
					get
					{
						return mode;
					}
					
				}
				public IModifier Modifier
				{
					get
					{
						return modifier;
					}
					
				}
				/// <summary>
				/// The signed text of this single term, rebuilt from mode and modifier on every
				/// read.
				/// </summary>
				public System.String FilterTerm
				{
					get
					{
						return filterTerm().AsString(true);
					}
					
				}
				public no.fast.ds.search.Navigation.AdjustmentGroup Enclosing_Instance
				{
					get
					{
						return enclosingInstance;
					}
					
				}
				
				private no.fast.ds.search.Navigation.AdjustmentGroup enclosingInstance;
				private ModifyMode mode;
				private IModifier modifier;
				
				/// <summary>
				/// check runs first, so a range-only mode on a non-interval modifier throws before
				/// the group's list or map is touched.
				/// </summary>
				public Adjustment(no.fast.ds.search.Navigation.AdjustmentGroup enclosingInstance, ModifyMode mode, IModifier modifier)
				{
					InitBlock(enclosingInstance);
					check(mode, modifier);
					this.mode = mode;
					this.modifier = modifier;
					// Indexed both by modifier name and by modifier. Hashtable.Add throws on the name
					// when the same modifier or name is added twice to one group, before the group
					// has changed.
					Enclosing_Instance.adjustmentMap.Add(this.modifier.Name, this);
					Enclosing_Instance.adjustmentMap.Add(this.modifier, this);
					Enclosing_Instance.adjustments.Add(this);
				}
				
				/// <summary>
				/// Makes the same range test as ModifyMode.FilterTerm(IModifier), so a bad pairing
				/// fails when it is added rather than when the filter is written. The cast requires
				/// the modifier to be a NavigationPoint.
				/// </summary>
				private void  check(ModifyMode mode, IModifier modifier)
				{
					NavigationPoint point = (NavigationPoint) modifier;
					if (mode.isRequiresRange() && !point.IsInterval())
					{
						throw new ModifierException(mode + " requires range support, could not  navigate on " + modifier + ", doesn't support it.");
					}
				}
				
				/// <summary>
				/// Undoes all three registrations made by the constructor; the list and both map
				/// keys must change together, or Get would still find a removed adjustment.
				/// </summary>
				public void  Remove()
				{
					Enclosing_Instance.adjustments.Remove(this);
					Enclosing_Instance.adjustmentMap.Remove(Modifier);
					Enclosing_Instance.adjustmentMap.Remove(Modifier.Name);
				}
				
				/// <summary>
				/// The range test inside repeats the one this adjustment already passed in check,
				/// so a ModifierException here is rethrown as a SystemException instead of being
				/// handled.
				/// </summary>
				public no.fast.ds.search.FilterTerm filterTerm()
				{
					try
					{
						return mode.FilterTerm(modifier);
					}
					catch (ModifierException e)
					{
						// shouldn't happen, illegal stuff should have been checked on Add...
						throw new System.SystemException(this + " got " + e + ", should have been checked!");
					}
				}
				
				public override System.String ToString()
				{
					return "Adjustment[" + mode + "->" + modifier + "]";
				}
			}
			private no.fast.ds.search.Navigation enclosingInstance;
			public INavigation Navigation
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private System.Collections.ArrayList adjustments;
			private System.Collections.Hashtable adjustmentMap;
			private INavigator navigator;
			
			/// <summary>
			/// Position among the groups stored under this navigator in groupsMap, not among all
			/// groups of the navigation.
			/// </summary>
			public int Index
			{
				get
				{
					System.Collections.ArrayList group = enclosingInstance.groupsMap.GetValues(navigator);
					return group.IndexOf(this);
				}
				
			}
			
			public INavigator Navigator
			{
				get
				{
					return navigator;
				}
				
			}
			/// <summary>
			/// Builds the same text that orString appends during Instrument, in a fresh buffer;
			/// empty when the group has no adjustments.
			/// </summary>
			public System.String FilterTerm
			{
				get
				{
					System.Text.StringBuilder buffer = new System.Text.StringBuilder();
					orString(buffer);
					return buffer.ToString();
				}
				
			}
			
			/// <summary>
			/// Registering happens here: the group is added to the list and under both keys. The
			/// navigator passed in is the detached copy made by Navigation.Add.
			/// </summary>
			public AdjustmentGroup(no.fast.ds.search.Navigation enclosingInstance, INavigator navigator)
			{
				InitBlock(enclosingInstance);
				this.navigator = navigator;
				this.enclosingInstance.groups.Add(this);
				this.enclosingInstance.groupsMap.Add(this.navigator.Name, this);
				this.enclosingInstance.groupsMap.Add(this.navigator, this);
			}
			
			/// <summary>
			/// Takes this group out of the list and out of the lists under both keys, leaving any
			/// other groups for the same navigator in place.
			/// </summary>
			internal void  Remove()
			{
				enclosingInstance.groups.Remove(this);
				enclosingInstance.groupsMap.Remove(navigator.Name, this);
				enclosingInstance.groupsMap.Remove(navigator, this);
			}
			
			/// <summary>
			/// INCLUDE is built with no range requirement, so check cannot throw for it.
			/// </summary>
			public IAdjustment Add(IModifier modifier)
			{
				try
				{
					return Add(ModifyMode.INCLUDE, modifier);
				}
				catch (ModifierException e)
				{
					// This can never happen
					throw new System.SystemException(this + " got " + e + " when adding " + ModifyMode.INCLUDE + " on " + modifier);
				}
			}
			
			
			/// <summary>
			/// The modifier is detached before it is stored, so the adjustment keeps a copy without
			/// a navigator rather than the live point.
			/// </summary>
			public IAdjustment Add(ModifyMode mode, IModifier modifier)
			{
				return new Adjustment(this, mode, modifier.Detach());
			}
			
			/// <summary>
			/// Hashtable lookup uses Equals and GetHashCode, and NavigationPoint ignores a missing
			/// navigator in both. A live point from a result therefore finds the adjustment stored
			/// under its detached copy. Returns null when there is none.
			/// </summary>
			public IAdjustment Get(IModifier modifier)
			{
				return (IAdjustment) adjustmentMap[modifier];
			}
			
			public IAdjustment Get(System.String modifierName)
			{
				return (IAdjustment) adjustmentMap[modifierName];
			}
			
			/// <summary>
			/// The modifier must have an adjustment in this group; otherwise Get returns null and
			/// Remove(IAdjustment) calls Remove on null, which throws NullReferenceException.
			/// </summary>
			public void  Remove(IModifier modifier)
			{
				Remove(Get(modifier));
			}
			
			public void  Remove(System.String modifierName)
			{
				Remove(Get(modifierName));
			}
			
			/// <summary>
			/// The cast accepts only adjustments created by this group class.
			/// </summary>
			public void  Remove(IAdjustment adjustment)
			{
				((Adjustment) adjustment).Remove();
			}
			
			public System.Collections.IEnumerator Iterator()
			{
				return adjustments.GetEnumerator();
			}
			
			public int Size()
			{
				return adjustments.Count;
			}
			
			/// <summary>
			/// Empties the group but leaves it registered in the Navigation; Instrument still gives
			/// it a separator while it writes no text.
			/// </summary>
			public void  Clear()
			{
				adjustments.Clear();
				adjustmentMap.Clear();
			}
			
			/// <summary>
			/// A single adjustment is written in signed form. With several, includes come first.
			/// Two or more includes are wrapped as "+(" ... ")" with unsigned terms separated by
			/// spaces; a lone include keeps its sign. Each exclude follows in signed form. For
			/// example, includes A and B with exclude C give "+(A B) C", where A and B are unsigned
			/// and C is signed. The first flag spans both loops, so a space always separates the
			/// include part from the first exclude. With only excludes, there is no wrapper.
			/// </summary>
			public void  orString(System.Text.StringBuilder buffer)
			{
				
				if (adjustments.Count == 0)
					return ;
				
				/* The single adjustment is the simple case, just starts with +/- */
				if (adjustments.Count == 1)
				{
					buffer.Append(((Adjustment) adjustments[0]).filterTerm().AsString(true));
					return ;
				}
				
				// Counted in a separate pass because whether includes are wrapped and lose their
				// signs depends on how many there are.
				int excludeCount = 0;
				int includeCount = 0;
				
				bool first = true;
				
				for (System.Collections.IEnumerator i = adjustments.GetEnumerator(); i.MoveNext(); )
				{
					Adjustment a = (Adjustment) i.Current;
					if (a.ModifyMode.IsExclude())
						excludeCount++;
					else
						includeCount++;
				}
				
				/* Include stuff first if present */
				if (includeCount > 1)
					buffer.Append("+(");
				for (System.Collections.IEnumerator i = adjustments.GetEnumerator(); i.MoveNext(); )
				{
					Adjustment a = (Adjustment) i.Current;
					if (a.ModifyMode.IsInclude())
					{
						if (first)
							first = false;
						else
							buffer.Append(" ");
						if (includeCount > 1)
							buffer.Append(a.filterTerm().AsString(false));
						else
							buffer.Append(a.filterTerm().AsString(true));
					}
				}
				if (includeCount > 1)
					buffer.Append(")");
				
				if (excludeCount > 0)
				{
					for (System.Collections.IEnumerator i = adjustments.GetEnumerator(); i.MoveNext(); )
					{
						Adjustment a = (Adjustment) i.Current;
						if (a.ModifyMode.IsExclude())
						{
							if (first)
								first = false;
							else
								buffer.Append(" ");
							buffer.Append(a.filterTerm().AsString(true));
						}
					}
				}
			}
			
			public override System.String ToString()
			{
				return "AdjustmentGroup[" + navigator + "->" + adjustments + "]";
			}
		}
		/// <summary>
		/// ToArray builds a new array, so a caller may change the navigation while walking the
		/// returned groups.
		/// </summary>
		private IAdjustmentGroup[] ToArray(System.Collections.ArrayList ags)
		{
			return (IAdjustmentGroup[]) ags.ToArray(typeof(IAdjustmentGroup));
		}
		
		public void  Clear()
		{
			groups.Clear();
			groupsMap.Clear();
		}
		
		/// <summary>
		/// The group is keyed by a detached copy of the navigator; Detach returns the navigator
		/// itself when it is already detached.
		/// </summary>
		public IAdjustmentGroup Add(INavigator navigator)
		{
			return new AdjustmentGroup(this, navigator.Detach());
		}
		
		public void  Remove(INavigator navigator)
		{
			// Enumerates a copy, since Remove changes the group list that GetValues returns.
			System.Collections.IEnumerator it = GetGroups(navigator).GetEnumerator();
			while (it.MoveNext())
			{
				Remove((IAdjustmentGroup) it.Current);
			}
		}
		
		public void  Remove(System.String navigatorName)
		{
			System.Collections.IEnumerator it = GetGroups(navigatorName).GetEnumerator();
			while (it.MoveNext())
			{
				Remove((IAdjustmentGroup) it.Current);
			}
		}
		
		/// <summary>
		/// The cast accepts only groups created by Add.
		/// </summary>
		public void  Remove(IAdjustmentGroup group)
		{
			((AdjustmentGroup) group).Remove();
		}
		
		public System.Collections.IEnumerator Iterator()
		{
			return groups.GetEnumerator();
		}
		
		/// <summary>
		/// These enumerate the live list held in groupsMap, unlike GetGroups, which copies it.
		/// </summary>
		public System.Collections.IEnumerator Iterator(INavigator navigator)
		{
			return groupsMap.GetValues(navigator).GetEnumerator();
		}
		
		public System.Collections.IEnumerator Iterator(System.String navigatorName)
		{
			return groupsMap.GetValues(navigatorName).GetEnumerator();
		}
		
		public int Size()
		{
			return groups.Count;
		}
		
		public int Size(INavigator navigator)
		{
			return groupsMap.GetValues(navigator).Count;
		}
		
		public int Size(System.String navigatorName)
		{
			return groupsMap.GetValues(navigatorName).Count;
		}
		
		public IAdjustmentGroup[] GetGroups(System.String navigatorName)
		{
			return ToArray(groupsMap.GetValues(navigatorName));
		}
		
		/// <summary>
		/// Index 0 is the first group stored under the name; an index beyond the list throws.
		/// </summary>
		public IAdjustmentGroup GetGroup(System.String navigatorName, int index)
		{
			return (IAdjustmentGroup) groupsMap.GetValues(navigatorName)[index];
		}
		
		public IAdjustmentGroup GetGroup(System.String navigatorName)
		{
			return GetGroup(navigatorName, 0);
		}
		
		public IAdjustmentGroup[] GetGroups(INavigator navigator)
		{
			return ToArray(groupsMap.GetValues(navigator));
		}
		
		public IAdjustmentGroup GetGroup(INavigator navigator, int index)
		{
			return (IAdjustmentGroup) groupsMap.GetValues(navigator)[index];
		}
		
		public IAdjustmentGroup GetGroup(INavigator navigator)
		{
			return GetGroup(navigator, 0);
		}
		
		public IQuery CreateNavigatedQuery()
		{
			IQuery query = new Query();
			Instrument(query);
			return query;
		}
		
		/// <summary>
		/// Copies the given query through Query's copy constructor and adds the filter only to the
		/// copy. The cast means the argument must be a Query.
		/// </summary>
		public IQuery CreateNavigatedQuery(IQuery original)
		{
			IQuery query = new Query((Query) original);
			Instrument(query);
			return query;
		}
		
		/// <summary>
		/// Joins every group's orString output with single spaces, in group order. An empty group
		/// writes nothing but still gets its separator, so the trimmed text decides whether any
		/// filter exists, while the parameter stores the untrimmed buffer. With no filter text, the
		/// query is left without the parameter.
		/// </summary>
		private void  Instrument(IQuery query)
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			bool first = true;
			for (System.Collections.IEnumerator i = groups.GetEnumerator(); i.MoveNext(); )
			{
				AdjustmentGroup ag = (AdjustmentGroup) i.Current;
				if (first)
					first = false;
				else
					buffer.Append(" ");
				ag.orString(buffer);
			}
			System.String navFilter = buffer.ToString().Trim();
			if (navFilter.Equals(""))
			{
				return ;
			}
			query.SearchParameters.Parameter = new SearchParameter(BaseParameter.NAVIGATION_FILTERTERM, buffer.ToString());
		}
		
		public override System.String ToString()
		{
			return "Navigation[" + groups + "]";
		}
	}
}
