using System.Collections;

namespace no.fast.ds.search
{
	public interface ISearchParameters
	{
		/// <summary>
		/// A non-generic enumerator over the parameters, consumed as it is read.
		/// </summary>
		IEnumerator Parameters { get; }

		int ParameterCount { get;}

		/// <summary>Sets the parameter param on the current object.
		/// @param param A SearchParameter instance describing a parameter that
		/// will be appended to the current list of query parameters.
		/// </summary>
		ISearchParameter Parameter { set; }

		string SearchType { get; }

		string Filter { get;}

		string Encoding { get; }
	
		string Language { get; }

		int DataSet { get; }
			
		/// <summary>
		/// DataSet and RankProfile are exposed as ints.
		/// </summary>
		int RankProfile { get; }
			
		ISearchParameter GetParameter(string name);

		ISearchParameter GetParameter(BaseParameter type);

		bool HasParameter(string name);
			
		bool HasParameter(BaseParameter type);

		/// <summary>
		/// Merges another parameter set into this one.
		/// </summary>
		void AddParameters(ISearchParameters theParams);

		bool IsCollapsingEnabled();

		bool IsClusteringEnabled();

		bool IgnoreClusterMembers();

		bool IsSpellcheckEnabled();

		bool IsPropernameEnabled();

		bool IsLemmatizeEnabled();

		/// <summary>
		/// The IsXxxEnabled methods and this one report flags held by these parameters.
		/// </summary>
		bool IsQueryProtected();
	}
}
