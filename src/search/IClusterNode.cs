using System;
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// A node in a cluster tree, reachable from its parent and holding its own documents.
	/// </summary>
	public interface IClusterNode
	{
		string Name { get; }
		string Type { get; }
		string FullName { get; }

		/// <summary>
		/// Parent and Depth describe where this node sits in its tree.
		/// </summary>
		IClusterNode Parent { get; }
		int Depth { get; }

		/// <summary>
		/// Get document summary i in the current result (the result from which
		/// this result node was found in). 
		/// Convenience method implemented by 
		/// <code>return result.getDocument(document(i))</code>.
		/// </summary>
		/// <param name="i">document # i</param>
		IDocumentSummary GetDocument(int i);
			
		/// <returns>The number of document assigned to this cluster node
		/// without any offset or count parameter.</returns>
		int DocumentCount();
			
		/// <returns>The total number of document assigned directly, and
		/// indirectly through subnodes to this cluster node.</returns>
		int TotalDocumentCount();

		/// <returns>The extended document count for this cluster node if extended
		/// document count is enabled, or DocumentCount() otherwise.
		/// (extended count)</returns>
		int ExtendedDocumentCount();
			
		/// <summary>
		/// A non-generic enumerator; each item needs a cast.
		/// </summary>
		IEnumerator Documents();

		/// <returns>An Iterator over the path to this cluster node from the
		/// tree root.</returns>
		IEnumerator Path();
			
		/// <summary>
		/// Counts only direct subnodes. Use TotalDocumentCount for a total that includes the
		/// subtree.
		/// </summary>
		int SubNodeCount();

		bool HasSubnode(string name);

		/// <summary>
		/// Looks up a direct subnode by name; HasSubnode checks first whether it exists.
		/// </summary>
		IClusterNode GetSubnode(string name);
			
		IEnumerator SubNodes();

		IEnumerator SubNodeNames();
	}
}
