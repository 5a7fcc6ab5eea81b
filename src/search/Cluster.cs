/*
 * Holds the nodes of one cluster from a query result and indexes them four ways: in registration
 * order, grouped by type, by name and by nid. A node enters through Register, either directly or,
 * for a nid with several positions, through an existing top-level node that places it deeper. Name
 * and nid lookups read hashtables, while path lookups start at a top-level node and continue
 * through ClusterNode. The path separator is read from a property once per process, falling back
 * to ";".
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using no.fast.util;

namespace no.fast.ds.search
{

	[Serializable] 
	class Cluster : ICluster
	{
		internal const string SEPARATOR_PROP = "no.fast.ds.search.clusterpathseparator";
		internal const string SEPARATOR_DEFAULT = ";";
		/// <summary>
		/// Set by the static constructor; the finally block substitutes the default, so the value
		/// is not left null there.
		/// </summary>
		internal static string SEPARATOR = null;
		
	  private IQueryResult result;
	  private ListHash typedNodes = new ListHash();
	  private ArrayList theNodes = new ArrayList();
	  private StringCollection types = new StringCollection();
	  private Hashtable nodesIndex = new System.Collections.Hashtable();
	  private Hashtable nidIndex = new System.Collections.Hashtable();
	  private String name;
	  private String nid;
	  private int leafCount;

		static Cluster()
		{
			string _separator = null;
			try
			{
				PropertiesSupport properties = new PropertiesSupport();
				_separator = properties.getProperty(SEPARATOR_PROP, SEPARATOR_DEFAULT);
			}
			catch (System.IO.IOException ioe)
			{
				FDebug.Println("Could not find SEPARATOR, got " + ioe.Message);
			}
			catch (PropertyException pe)
			{
				FDebug.Println("Could not find SEPARATOR, got " + pe.Message);
			}
			finally
			{
				SEPARATOR = (_separator==null) ? SEPARATOR_DEFAULT : _separator;
			}
		}

	  /// <summary>
	  /// Pushes the pool to each node in theNodes at the time of assignment; nodes registered later
	  /// do not receive it.
	  /// </summary>
	  internal DocSumPool Docs
	  {
		  set
		  {
			IEnumerator it = Nodes();
			while (it.MoveNext()) {
			  ((ClusterNode) it.Current).Docs = value;
			}
		  }
		  
	  }
	  public virtual String Name
	  {
		  get
		  {
			return name;
		  }
		  
	  }

      public String Nid
      {
          get
          {
              return nid;
          }
      }
	  public virtual String PathDelim
	  {
		  get
		  {
			return SEPARATOR;
		  }
		  
	  }
	 
	  public virtual int NominalLeafCount()
	  {
		return leafCount;
	  }
	  
	  /// <summary>
	  /// Returns the node's position in registration order as a string, e.g. "0" for the first, or
	  /// null for a node not registered here; Contains and IndexOf are both linear scans.
	  /// </summary>
	  internal String NidOf(ClusterNode node) {
			if(theNodes.Contains(node))
				return theNodes.IndexOf(node).ToString();
			else
				return null;
	  }
	  
	  /// <summary>
	  /// Sets the node's back reference first. Names keep the first node registered under them,
	  /// while nids keep the last one, because an existing nid entry is removed and replaced.
	  /// </summary>
	  internal void Register(ClusterNode node) {
		node.Cluster = this;
		String type = node.Type;
		ArrayList l = typedNodes.GetValues(type);
		l.Add(node);
		theNodes.Add(node);
		if (!types.Contains(type))
		  types.Add(type);
		if (!nodesIndex.ContainsKey(node.Name))
		  nodesIndex.Add(node.Name, node);
		if (nidIndex.ContainsKey(node.Nid))
		  nidIndex.Remove(node.Nid);
		nidIndex.Add(node.Nid, node);
	  }
	  
	  internal void Register(String nid, ClusterNode node) {
		String type = ParseUtils.Type(nid);
		int[] positions = ParseUtils.Pos(nid);
		ArrayList l = typedNodes.GetValues(type);
		// A single position appends a top-level node and must equal the number of nodes of that
		// type so far: with two already registered, only position 2 is accepted, and any other
		// value throws ParseException.
		if (positions.Length == 1) 
		{
		  if (l.Count != positions[0])
		  {
			throw new ParseException(this + " could not add " + node + " at " + nid);
		  }
		  Register(node);
		}
		else 
		{
		  // Deeper positions go to the existing top-level node at the first position, which
		  // continues from index 1; a first position out of range throws
		  // ArgumentOutOfRangeException from the ArrayList indexer.
		  ClusterNode child = GetNode(type, positions[0]);
		  child.Register(positions, 1, node);
		}
	  }
	
	  internal ClusterNode GetNode(String type, int index) {
		ArrayList l = typedNodes.GetValues(type);
		return (ClusterNode) l[index];
	  }
	  
	  /// <summary>
	  /// Without a leaf count, NominalLeafCount returns -1.
	  /// </summary>
	  internal Cluster(String nid, IQueryResult result) : this(nid, "default", result, -1) 
	  {
	  }

	  internal Cluster(String nid, IQueryResult result, int leafCount) : this(nid, "default", result, leafCount) 
	  {
	  }
	  
	  internal Cluster(String nid, String name, IQueryResult result, int leafCount) 
	  {
		this.nid = nid;
		this.name = name;
		this.result = result;
		this.leafCount = leafCount;
	  }

	  ///<inherit/>
	  public virtual IEnumerator Nodes()
	  {
		return theNodes.GetEnumerator();
	  }
	  
	  ///<inherit/>
	  public virtual IEnumerator Nodes(String type)
	  {
		  return typedNodes.GetValues(type).GetEnumerator();
	  }

	  ///<inherit/>
	  public virtual IEnumerator NodeNames()
	  {
		// Only distinct names appear here; a node whose name repeats an earlier one is still
		// returned by Nodes().
		return nodesIndex.Keys.GetEnumerator();
	  }
	  
	  ///<inherit/>
	  public virtual IEnumerator NodeNames(String type)
	  {
		// Builds a new list, so later registrations do not affect the returned enumerator.
		ArrayList names = new ArrayList();
		foreach (ClusterNode node in typedNodes.GetValues(type))
		  names.Add(node.Name);
		return names.GetEnumerator();
	  }
	  
	  ///<inherit/>
	  public virtual IClusterNode GetNode(String name) {
		return (ClusterNode)nodesIndex[name];
	  }

	  ///<inherit/>
	  public bool HasNode(String name) {
		return nodesIndex.ContainsKey(name);
	  }

	  ///<inherit/>
	  public IClusterNode GetNodeById(String id) {
		return (IClusterNode)nidIndex[id];
	  }

	  ///<inherit/>
	  public bool HasNodeWithId(String id) {
		return nidIndex.ContainsKey(id);
	  }

	  ///<inherit/>
	  public virtual IClusterNode GetNodeByPath(IEnumerator path) 
	  {
		// An empty path gives null; otherwise the first element is matched against top-level node
		// names.
		if(! path.MoveNext()) return null;
		IClusterNode node= GetNode((String)path.Current);
		// This MoveNext already advances to the second element, so GetSubnodeByPath gets the
		// enumerator positioned on the next name to match.
		if (node != null && path.MoveNext()) 
		  return ((ClusterNode)node).GetSubnodeByPath(path);
		return node;
	  }

	  ///<inherit/>
	  public virtual int NodeCount()
	  {
		return theNodes.Count;
	  }
	  
	  ///<inherit/>
	  public virtual int NodeCount(String type) {
		return typedNodes.GetValues(type).Count;
	  }
	  
	  ///<inherit/>
	  public virtual IEnumerator ClusterNodeTypes() {
		return ((IEnumerable)types).GetEnumerator();
	  }
	  
	  public override String ToString()
	  {
		StringBuilder b = new StringBuilder();
		WriteToBuffer(0, 2, b);
		return "Cluster[" + b.ToString().Trim() + "]";
	  }
	  
	  /// <summary>
	  /// Writes the header, then each type with its nodes indented by two increments, and returns
	  /// the number of characters appended; with indent 0 and increment 2, type lines start at 2
	  /// spaces and nodes at 4.
	  /// </summary>
	  internal int WriteToBuffer(int indent, int increment, StringBuilder b) {
		int start = b.Length;
		String ind = new String(' ', indent);
		String idp = new String(' ', increment);
		b.Append(ind);
		b.Append(name + "[");
		b.Append(leafCount + " members:\n");
		IEnumerator it = typedNodes.Iterator();
		while (it.MoveNext()) 
		{
		  String type = (String) it.Current;
		  b.Append(ind);
		  b.Append(idp);
		  b.Append(type + "[\n");
		  IEnumerator cit = typedNodes.GetValues(type).GetEnumerator();
		  while (cit.MoveNext()) {
			ClusterNode node = (ClusterNode) cit.Current;
			node.WriteToBuffer(indent + increment * 2, increment, b);
			b.Append("\n");
		  }
		  b.Append(ind);
		  b.Append(idp);
		  b.Append("]\n");
		}
		b.Append(ind);
		b.Append("]\n");
		return b.Length - start;
	  }
	}
}
