/*
 * Builds and queries a tree of named cluster nodes, each holding zero-based member positions that
 * the Docs setter turns into document summaries from a DocSumPool. Nodes are linked either by
 * passing a parent to the constructor or through the positional Register overload. Either way,
 * Register sets the child's one-time Parent and files it in the parent's ordered list, its name
 * map and its Nid map. FullName, Depth, Path and BuildNid climb the parent links to the root, so a
 * node's identity depends on where it sits. The Docs setter walks downward through SubNodes, so
 * setting it on the root fills the whole tree.
 */
using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
    [Serializable]
    internal class ClusterNode : IClusterNode
    {
        /// <summary>
        /// Attaching a cluster also switches the delimiter FullName uses, from the default
        /// Cluster.SEPARATOR to the cluster's PathDelim; BuildNid on a root asks this cluster for
        /// the node's id.
        /// </summary>
        internal Cluster Cluster
        {
            get { return this.cluster; }

            set
            {
                this.cluster = value;
                this.delim = value.PathDelim;
            }
        }
        public string Name
        {
            get { return name; }
        }
        public string Nid
        {
            get { return nid; }
        }
        public string Type
        {
            get { return type; }
        }
        /// <summary>
        /// Joins the names from the root down to this node with delim: root "a" with child "b"
        /// gives "a", then delim, then "b". A root alone gives just its own name.
        /// </summary>
        public string FullName
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                IEnumerator path = Path();
                bool first = true;
                while (path.MoveNext())
                {
                    ClusterNode pathNode = (ClusterNode)path.Current;
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        builder.Append(delim);
                    }
                    builder.Append(pathNode.Name);
                }
                return builder.ToString();
            }
        }
        public IClusterNode Parent
        {
            get { return parent; }

            set
            {
                // A parent can be set only once. The first set must be non-null or
                // ArgumentException is thrown, and any later set throws ClusterException, so
                // registering a node under a second parent fails here.
                if (parent == null)
                {
                    if (value == null)
                        throw new System.ArgumentException(this + " got null parent to set");
                    parent = (ClusterNode)value;
                }
                else
                {
                    throw new ClusterException(this + " got another parent to set");
                }
            }
        }
        /// <summary>
        /// Counts parent links recursively: a root is 0, its subnode 1, a grandchild 2.
        /// </summary>
        public int Depth
        {
            get
            {
                if (parent == null)
                {
                    return 0;
                }
                return 1 + parent.Depth;
            }
        }
        internal DocSumPool Docs
        {
            set
            {
                int i = 0;
                for (int len = members == null ? 0 : members.Length; i < len; i++)
                {
                    try
                    {
                        // Members are zero-based while the pool is one-based, so member 0 is
                        // fetched as pool index 1; a failure is rewrapped as ClusterException
                        // naming the member.
                        theDocuments.Add(value.Get(members[i] + 1));
                    }
                    catch (System.Exception e)
                    {
                        throw new ClusterException(this + " could not set docs " + value + ", tried to get doc #" + members[i] + " and got " + e.Message, e);
                    }
                } //for
                // After its own members are resolved, each subnode is filled from the same pool.
                IEnumerator subnodes = SubNodes();
                while (subnodes.MoveNext())
                {
                    ((ClusterNode)subnodes.Current).Docs = value;
                }
            }
        }
        /// <summary>
        /// nidMap holds only direct subnodes added through Register, so this finds children, not
        /// deeper descendants; an unknown id yields null from the Hashtable indexer.
        /// </summary>
        public IClusterNode GetNodeById(string id)
        {
            return (IClusterNode)nidMap[id];
        }
        public bool HasSubnodeWithId(string id)
        {
            return HasNodeWithId(id);
        }
        public bool HasNodeWithId(string id)
        {
            return nidMap.ContainsKey(id);
        }
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            WriteToBuffer(0, 2, buffer);
            return "ClusterNode[" + buffer.ToString().Trim() + "]";
        }
        /// <summary>
        /// Collects this node and each ancestor by following parent links, then reverses the list
        /// so enumeration runs from the root down to this node, the order FullName joins in.
        /// </summary>
        public virtual System.Collections.IEnumerator Path()
        {
            ArrayList nodes = new ArrayList();

            ClusterNode current = this;

            do
            {
                nodes.Add(current);
                current = current.parent;
            }
            while (current != null);

            nodes.Reverse();

            return nodes.GetEnumerator();
        }
        public virtual int SubNodeCount()
        {
            return theSubnodes.Count;
        }
        public virtual bool HasSubnode(string name)
        {
            return subnodeMap.ContainsKey(name);
        }
        /// <summary>
        /// Looks the name up in subnodeMap; an unknown name gives null, and with duplicate names
        /// only the last registered node is found.
        /// </summary>
        public virtual IClusterNode GetSubnode(string name)
        {
            return (ClusterNode)subnodeMap[name];
        }
        public virtual System.Collections.IEnumerator SubNodes()
        {
            return theSubnodes.GetEnumerator();
        }
        public virtual System.Collections.IEnumerator SubNodeNames()
        {
            return subnodeMap.Keys.GetEnumerator();
        }
        /// <summary>
        /// Documents are numbered from 1: i = 1 returns the first entry of theDocuments, while 0 or
        /// less and anything above DocumentCount() throw IndexOutOfRangeException.
        /// </summary>
        public virtual IDocumentSummary GetDocument(int i)
        {
            int idx = i - 1;

            if (idx < 0)
            {
                throw new System.IndexOutOfRangeException(this + " is zero-index, was asked for document " + i);
            }

            if (idx >= DocumentCount())
            {
                throw new System.IndexOutOfRangeException(this + " was asked for document " + i + " only " + DocumentCount() + " docs available");
            }

            return (IDocumentSummary)theDocuments[idx];
        }
        public virtual int DocumentCount()
        {
            return theDocuments.Count;
        }
        public virtual int TotalDocumentCount()
        {
            return theTotalDocumentCount;
        }
        public virtual int ExtendedDocumentCount()
        {
            return extendedHitCount;
        }
        public virtual System.Collections.IEnumerator Documents()
        {
            return theDocuments.GetEnumerator();
        }
        /// <summary>
        /// Writes one line for this node: indent, BuildNid, quoted name, cnt, ehc and any member
        /// positions. Each subnode then follows on its own line with the indent raised by
        /// increment, so with 0 and 2, children sit at 2 spaces and grandchildren at 4. Returns the
        /// number of characters this call and its recursion appended.
        /// </summary>
        public virtual int WriteToBuffer(int indent, int increment, StringBuilder b)
        {
            int startLength = b.Length;

            string ind = new string(' ', indent);

            b.Append(ind);
            b.Append(BuildNid() + " \"" + Name + "\" ");
            b.Append("cnt:" + theTotalDocumentCount + " ");
            b.Append("ehc:" + extendedHitCount + " ");
            if (members != null)
            {
                if (members.Length > 0)
                {
                    b.Append(members.Length);
                    b.Append(" docs: ");
                    for (int i = 0; i < members.Length; i++)
                    {
                        b.Append(" ");
                        b.Append(members[i]);
                    }
                }
            }

            if (theSubnodes.Count > 0)
            {
                b.Append("\n");

                bool first = true;

                IEnumerator subnodes = theSubnodes.GetEnumerator();
                while (subnodes.MoveNext())
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        b.Append("\n");
                    }

                    ClusterNode subnode = (ClusterNode)subnodes.Current;

                    subnode.WriteToBuffer(indent + increment, increment, b);
                }
            }

            return b.Length - startLength;
        }

        private void InitBlock()
        {
            subnodeMap = new System.Collections.Hashtable();
            theSubnodes = new System.Collections.ArrayList();
            theDocuments = new System.Collections.ArrayList();
            nidMap = new System.Collections.Hashtable();
        }

        /// <summary>
        /// Links node as a direct subnode; setting Parent first makes a node that already has a
        /// parent throw before any map changes.
        /// </summary>
        internal void Register(ClusterNode node)
        {
            node.Parent = this;
            // The two checks together leave subnodeMap pointing at node under its name: an earlier
            // subnode with the same name is replaced in the map but stays in theSubnodes.
            if (!subnodeMap.ContainsKey(node.Name))
            {
                subnodeMap.Add(node.Name, node);
            }
            if (subnodeMap.ContainsKey(node.Name))
            {
                subnodeMap.Remove(node.Name);
                subnodeMap.Add(node.Name, node);
            }
            // Hashtable.Add throws ArgumentException for a Nid already present. theSubnodes is
            // appended last, and the position it gives is what BuildNid and GetSubnode(int) use.
            nidMap.Add(node.Nid, node);
            theSubnodes.Add(node);
        }
        /// <summary>
        /// Places node by a path of subnode positions in pos, starting at pos[index], and each node
        /// passed, this one included, first adds node's extendedHitCount. At the last position,
        /// node is registered only if that position equals the current subnode count, that is the
        /// next free slot. For example, pos {0, 3} descends into subnode 0 and registers node there
        /// only when subnode 0 has exactly 3 subnodes.
        /// </summary>
        internal void Register(int[] pos, int index, ClusterNode node)
        {
            extendedHitCount += node.extendedHitCount;
            int max = pos.Length - 1;
            if (index == max)
            {
                int size = theSubnodes.Count;
                int curr = pos[index];
                if (curr == size)
                {
                    Register(node);
                }
            }
            else
            {
                ((ClusterNode)GetSubnode(pos[index])).Register(pos, index + 1, node);
            }
        }
        /// <summary>
        /// Zero-based position in theSubnodes; an out-of-range position throws
        /// ArgumentOutOfRangeException from ArrayList.
        /// </summary>
        internal IClusterNode GetSubnode(int index)
        {
            return (IClusterNode)theSubnodes[index];
        }
        internal IClusterNode GetSubnodeById(string id)
        {
            return GetNodeById(id);
        }
        /// <summary>
        /// Walks the path by names, starting at the name the path is on; the caller has already
        /// moved to it. An unknown name returns null.
        /// </summary>
        internal IClusterNode GetSubnodeByPath(System.Collections.IEnumerator path)
        {
            string name = (string)path.Current;
            ClusterNode me = (ClusterNode)GetSubnode(name);
            if (me != null && path.MoveNext())
            {
                // more nodes in the path
                return me.GetSubnodeByPath(path);
            }
            return me;
        }
        internal ClusterNode(string nid, string name, string type)
            : this(nid, name, type, null, 0, 0)
        {
        }

        internal ClusterNode(string nid, string name, string type, ClusterNode parent)
            : this(nid, name, type, null, 0, 0, parent)
        {
        }

        internal ClusterNode(string nid, string name, string type, int[] members, int count, int ehc)
            : this(nid, name, type, members, count, ehc, null)
        {
        }

        /// <summary>
        /// Rejects a negative member position with ArgumentException. Docs turns position m into
        /// pool index m + 1, which the pool accepts only from 1 upward.
        /// </summary>
        internal ClusterNode(string nid, string name, string type, int[] members, int count, int ehc, ClusterNode parent)
        {
            InitBlock();
            if (members != null)
            {
                for (int i = 0, len = members.Length; i < len; i++)
                {
                    if (members[i] < 0)
                    {
                        throw new System.ArgumentException(this + " cannot accept negative member index, got " + members + " of length " + members.Length + ", members[" + i + "] is " + members[i]);
                    }
                }
            }
            this.delim = no.fast.ds.search.Cluster.SEPARATOR;
            // The name is stored trimmed, so subnodeMap lookups and FullName use the trimmed form.
            this.name = name.Trim();
            this.nid = nid;
            this.type = type;
            this.theTotalDocumentCount = count;
            this.extendedHitCount = ehc;
            this.members = members;

            // Registering comes last because Register reads Name and Nid, which must already be
            // set.
            if (parent != null)
            {
                parent.Register(this);
            }
        }
        /// <summary>
        /// Builds a positional id. A root gives its Type, a dot, and the cluster's id for it, or
        /// the &lt;NO CLUSTER&gt; marker before Cluster is set. Each subnode appends a dot and its
        /// index in the parent's list: if a root gives "t.r", its second subnode is "t.r.1". The
        /// stored nid field plays no part.
        /// </summary>
        internal string BuildNid()
        {
            if (parent == null)
            {
                return Type + "." + (cluster == null ? "<NO CLUSTER>" : cluster.NidOf(this));
            }
            return parent.BuildNid() + "." + parent.theSubnodes.IndexOf(this);
        }
        /// <summary>
        /// Swaps the entry at index in theSubnodes and returns the old one; subnodeMap, nidMap and
        /// both nodes' Parent are left as they were.
        /// </summary>
        internal object SetSubnode(int index, ClusterNode node)
        {
            object old = theSubnodes[index];
            theSubnodes.RemoveAt(index);
            theSubnodes.Insert(index, node);

            return old;
        }

        private string name;
        private string nid;
        private string type;
        /// <summary>
        /// Zero-based positions of this node's documents, checked non-negative by the constructor;
        /// may be null.
        /// </summary>
        private int[] members;
        /// <summary>
        /// Count given at construction, reported as is and independent of how many documents Docs
        /// loads.
        /// </summary>
        private int theTotalDocumentCount;
        /// <summary>
        /// Starts at the constructor's ehc and grows each time the positional Register passes
        /// through this node.
        /// </summary>
        private int extendedHitCount;
        /// <summary>
        /// Name to node; with duplicate names the last registered wins.
        /// </summary>
        private System.Collections.Hashtable subnodeMap;
        private System.Collections.Hashtable nidMap;
        /// <summary>
        /// Subnodes in registration order; BuildNid, GetSubnode(int) and the positional Register
        /// rely on these positions.
        /// </summary>
        private System.Collections.ArrayList theSubnodes;
        private ClusterNode parent;
        /// <summary>
        /// Separator used by FullName, Cluster.SEPARATOR until Cluster is set.
        /// </summary>
        private string delim;
        private Cluster cluster;
        private System.Collections.ArrayList theDocuments;
    }
}
