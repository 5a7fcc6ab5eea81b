using System;

namespace no.fast.ds.search
{
	/// <summary>
	/// A navigation modifier represents a label of a navigaion event with
	/// access to the modifier value and navigator from which it originated. A
	/// modifier can be <em>detached</em> from the search engine result to which it
	/// belongs (the result from which it was created) and hence become
	/// serializable. Note that a detached modifier cannot be attached to another
	/// search engine result once it is detached, this can only be done through a
	/// new navigation request.
	/// </summary>
	public interface IModifier
	{
		/// <summary>
		/// The navigator this modifier came from.
		/// </summary>
		INavigator Navigator { get; }

		string Attribute { get; }

		string Name { get; }

		string Value { get; }

		int Count { get; }

		/// <summary>
		/// A double, unlike Count, which is an int.
		/// </summary>
		double DocumentRatio { get; }

		/// <summary>
		/// Detach returns an IModifier, so use the returned object rather than the original.
		/// </summary>
		IModifier Detach();
			
		/// <summary>
		/// Reports whether this modifier has already been detached.
		/// </summary>
		bool IsDetached();
	}
}
