using System;

namespace no.fast.ds.search
{
	/// <summary>
	/// Represents an <em>adjustment</em> of a navigation request, which consists
	/// of  updating the query with a singleton filter, and evaluating the new
	/// navigation request without further adjustments.
	/// </summary>
	public interface IAdjustment
	{
		/// <summary>
		/// Links back to the group that holds this adjustment, so the group is reachable from the
		/// adjustment alone.
		/// </summary>
		IAdjustmentGroup AdjustmentGroup { get; }

		int Index { get; }

		ModifyMode ModifyMode { get; }

		IModifier Modifier { get; }

		/// <summary>
		/// The adjustment has its own filter term, separate from the group's.
		/// </summary>
		string FilterTerm { get; }
	}
}
