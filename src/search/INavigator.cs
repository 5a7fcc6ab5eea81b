using System;
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// A navigator corresponds to a search result navigator as defined in the
	/// SearchAPI.  It represents a single value attribute,
	/// and acts as a container of a set of so called navigation modifiers, each
	/// providing access to the modifier value, frequency and document ratio.
	/// </summary>
	public interface INavigator
	{
		string Name { get; }
		/// <summary>
		/// A string, separate from the IModifier objects that GetModifier returns.
		/// </summary>
		string Modifier { get; }
		
		string DisplayName { get; }

		NavigatorType Type { get; }

		string Unit { get; }

		double Score { get; }

		/// <summary>
		/// Hits and HitsUsed are separate values; HitRatio goes with them.
		/// </summary>
		int Hits { get; }

		int HitsUsed { get; }

		double HitRatio { get; }

		int SampleCount { get; }

		/// <summary>
		/// Min, Max and Mean are doubles whatever the unit reported in Unit.
		/// </summary>
		double Min { get; }

		double Max { get; }

		int FrequencyError { get; }

		double Mean { get; }

		double Entropy { get; }

		/// <summary>
		/// The names here are the keys accepted by GetModifier.
		/// </summary>
		ICollection ModifierNames();

		ICollection Modifiers();

		int ModifierCount();

		IModifier GetModifier(string name);

		/// <summary>
		/// Detach returns a navigator, so use the returned object rather than the original.
		/// </summary>
		INavigator Detach();
			
		bool IsDetached();
	}
}
