using System;

namespace no.fast.ds.search
{
	/// <summary>Interface for handling parameters that will be sent to a postfix parameter
	/// resolver.
	/// </summary>
	public interface ISearchParameter
	{
		string Name { get; }
		
		BaseParameter BaseParameter { get; }

		string Namespace { get; }

		/// <summary>
		/// Type sits alongside three settable value forms: string, int and bool.
		/// </summary>
		SearchParType Type { get; }

		/// <summary>
		/// Every value form has a setter, so a parameter can be changed after it is created.
		/// </summary>
		string StringValue { get; set; }
			
		int IntValue { get; set; }
			
		bool BoolValue { get; set; }
	}
}
