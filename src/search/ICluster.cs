/*
 * Read-only view of a cluster tree whose nodes can be counted, listed or fetched by name, by type
 * or by path.
 */
using System.Collections;

namespace no.fast.ds.search
{
	public interface ICluster
	{
		string PathDelim { get; }

		string Name { get; }

		int NodeCount();

		int NominalLeafCount();
			
		int NodeCount(string type);

		IEnumerator NodeNames();
			
		IEnumerator NodeNames(string type);
			
		IEnumerator Nodes();
			
		IEnumerator Nodes(string type);
			
		IClusterNode GetNode(string name);

		/// <summary>
		/// Takes the path as an IEnumerator, the same type that IClusterNode.Path() returns.
		/// </summary>
		IClusterNode GetNodeByPath(IEnumerator path);


		IEnumerator ClusterNodeTypes();
	}
}
