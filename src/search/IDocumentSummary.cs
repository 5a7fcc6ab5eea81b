/*
 * Read-only document summary with a document number and fields reachable by position, by name or
 * by enumeration.
 */
using System.Collections;


namespace no.fast.ds.search
{
	/// <summary>Interface for handling document summaries.
	/// </summary>
	public interface IDocumentSummary
	{
		int DocNo { get; }

		int FieldCount();

		IDocumentSummaryField GetSummaryField(int i);
			
		IDocumentSummaryField GetSummaryField(string name);

		IEnumerator SummaryFields();
	}
}
