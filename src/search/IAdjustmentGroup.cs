/*
 * Holds the adjustments for one navigator of a navigation. Adjustments are added from modifiers,
 * with or without an explicit ModifyMode. They can be looked up or removed by modifier, by
 * modifier name or by the adjustment itself.
 */
using System;
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// A group of adjustments of a single navigator.
	/// </summary>
	public interface IAdjustmentGroup
	{
		INavigation Navigation { get; }

		int Index { get; }

		INavigator Navigator { get; }

		string FilterTerm { get; }

		IAdjustment Add(IModifier modifier);
			
		/// <summary>
		/// Takes an explicit ModifyMode, where the one-argument Add does not.
		/// </summary>
		IAdjustment Add(ModifyMode mode, IModifier modifier);

		IAdjustment Get(IModifier modifier);
			
		IAdjustment Get(string modifierName);
			
		void Remove(IModifier modifier);
			
		void Remove(string modifierName);

		void Remove(IAdjustment adjustment);

		IEnumerator Iterator();
			
		int Size();

		void Clear();
	}
}
