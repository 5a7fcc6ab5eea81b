namespace no.fast.ds.search
{
	/// <summary>
	/// Interface for holding a query string as well as its search parameters.
	/// </summary>
	public interface IQuery
	{
		string QueryString { get; }

		ISearchParameters SearchParameters { get; }

		/// <summary>
		/// Every lookup has two overloads, one by name string and one by BaseParameter.
		/// </summary>
		ISearchParameter GetParameter(string name);

		ISearchParameter GetParameter(BaseParameter param);

		bool HasParameter(string name);

		bool HasParameter(BaseParameter par);

		string GetStringParameter(string name);

		string GetStringParameter(BaseParameter param);

		/// <summary>
		/// Typed getters return a value, not an ISearchParameter.
		/// </summary>
		int GetIntParameter(string name);

		int GetIntParameter(BaseParameter param);

		bool GetBoolParameter(string name);

		bool GetBoolParameter(BaseParameter param);
	}
}
