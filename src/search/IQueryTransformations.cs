using System.Collections;


namespace no.fast.ds.search
{
	/// <summary>
	/// Contains the query transformation block in a query response
	/// </summary>
	public interface IQueryTransformations
	{
		/// <returns>A Collection containing all IQueryTransformation`instances</returns>
		ICollection AllQueryTransformations { get; }

		/// <returns>A Collection containing all IQueryTransformation-modifications</returns>
		ICollection Modifications { get; }

		/// <returns>A Collection containing all IQueryTransformation-suggestions</returns>
		ICollection Suggestions { get; }

		/// <summary>
		/// The query that was actually submitted, which may differ from the original.
		/// </summary>
		string SubmittedQuery { get; }

		/// <summary>
		/// Modifications and suggestions each have their own Has/Get pair.
		/// </summary>
		bool HasModification(string name);

		IQueryTransformation GetModification(string name);
			
		bool HasSuggestion(string name);

		IQueryTransformation GetSuggestion(string name);
	}
}
