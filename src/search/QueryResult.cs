using System;
using System.Text;
using System.Collections;
using no.fast.ds;
using no.fast.ds.common;

namespace no.fast.ds.search
{
	[Serializable]
	public class QueryResult:IQueryResult
	{
		[NonSerialized]
		private AbstractFastSearchEngine source;

		/// <summary>
		/// Gets or sets the reference to the backend the instance has been
		/// processed by and which may be used to retrieve more results.
		/// Cannot be serialized - if the reference is reset, the method
		/// {@code getDocument(int)} and friends will not work.
		/// </summary>
		/// <returns> a reference to a FastSearchEngine </returns>
		internal virtual AbstractFastSearchEngine Source
		{
			get
			{
				return this.source;
			}

			set
			{
				this.source = value;
			}
		}


		[NonSerialized]
		private IDocSumRetriever retriever;
		/// <summary>
		/// Assigns a pool with persistent DocSum resources.
		/// Cannot be serialized.
		/// </summary>
		/// <param name="pool"> a not-null IDocSumRetriever </param>
		internal virtual IDocSumRetriever Retriever
		{
			set
			{
				this.retriever = value;
			}
		}

		private DocSumPool pool;
		private Query originalQuery;
		private int docCount;
		private int hits;
		private long maxRank;
		private long time;
		private string timeAsString;
		private ArrayList queryTransformations = new ArrayList();
		private ArrayList theCategories = new ArrayList();
		private Hashtable theClusters = new Hashtable();
		private Hashtable theNavigators = new Hashtable();
		private Cluster defaultCluster;
		internal ArrayList docSums = new ArrayList();
		private int tangoHitsUsed;

		internal QueryResult()
		{
		}

		public virtual int DocCount
		{
			get
			{
				return this.docCount;
			}
			set
			{
				this.docCount = value;
			}
		}
		public virtual int Hits
		{
			get
			{
				return this.hits;
			}
			set
			{
				this.hits = value;
			}
		}
		public virtual long MaxRank
		{
			get
			{
				return this.maxRank;
			}
			set
			{
				this.maxRank = value;
			}
		}
		public virtual long TimeUsed
		{
			get
			{
				return this.time;
			}
			set
			{
				this.time = value;
			}
		}
		public virtual string TimeUsedAsString
		{
			get
			{
				return this.timeAsString;
			}
			set
			{
				this.timeAsString = value;
			}
		}
		public virtual IQuery OriginalQuery
		{
			get
			{
				return originalQuery;
			}
			set
			{
				this.originalQuery = (Query)value;
			}
		}
		public virtual ICluster Cluster
		{
			get
			{
				return this.defaultCluster;
			}
		}
		internal virtual IList DocSums
		{
			get
			{
				return this.docSums;
			}
		}
		internal virtual int TangoHitsUsed
		{
			set
			{
				this.tangoHitsUsed = value;
			}
		}

		internal virtual void DoneConstructing()
		{
			// Snapshots docSums into a new list, so documents added after this call never reach
			// the pool; call it once all documents are in and the retriever is set.
			pool = new DocSumPool(this.retriever, this.originalQuery, new ArrayList(docSums), this.docCount);
		}
		public virtual IDocumentSummary GetDocument(int index)
		{
			// Only 0 is rejected here; negative or too-large indexes are left to the pool.
			if (index == 0)
			{
				throw new IndexOutOfRangeException(this + " is one-indexed, was asked for document 0");
			}
			return (IDocumentSummary)pool.Get(index);
		}
		public virtual IEnumerator Documents()
		{
			return pool.Iterator();
		}

		public virtual IEnumerator Categories()
		{
			return theCategories.GetEnumerator();
		}

		public virtual int NumCategories()
		{
			return theCategories.Count;
		}

		/// <summary>
		/// Add a DocumentSummary to the end
		/// </summary>
		/// <param name="doc"> document to be added </param>
		public virtual void AddDocument(DocumentSummary doc)
		{
			docSums.Add(doc);
		}

		/// <summary>
		/// Put the DocSumPool into all clusters. Hack way to make
		/// valid references possible when constructing the
		/// clusters one by one in java chunks.
		/// <p>
		/// <b>MUST</b> always be called when an instance has had
		/// its clusters set by {@code register(Cluster)}.
		/// </summary>
		internal virtual void InitializeClusters()
		{
			// Must run after DoneConstructing, or every cluster gets a null pool.
			for (IEnumerator it = Clusters(); it.MoveNext();)
			{
				Cluster cluster = (Cluster)it.Current;
				cluster.Docs = pool;
			}
		}

		internal virtual void AddQueryTransformation(IQueryTransformation qtf)
		{
			queryTransformations.Add(qtf);
		}

		internal virtual void AddCategory(ICategory cat)
		{
			theCategories.Add(cat);
		}

		public virtual IQueryTransformations GetQueryTransformations(bool resubmitted)
		{
			return new QueryTransformations(queryTransformations, resubmitted);
		}

		public virtual bool HasBeenResubmitted()
		{
			// Linear scan by name; any one FastQT_ResubmitQuery entry counts, wherever it sits.
			for (int i = 0; i < queryTransformations.Count; i++)
			{
				IQueryTransformation qtf = (IQueryTransformation)queryTransformations[i];
				if (qtf.Name.Equals("FastQT_ResubmitQuery"))
					return true;
			}
			return false;
		}
		#region Cluster stuff**

		/// <summary>
		/// Add a named cluster, and sets it as the default cluster
		/// if no default cluster has been set already or the
		/// cluster added is named 'default'
		/// </summary>
		/// <param name="cluster"> the cluster to set </param>
		internal virtual void Register(Cluster cluster)
		{
			// The first cluster registered becomes the default, and a later one named "default"
			// replaces it. This runs after the duplicate check, so a rejected duplicate does not
			// become the default.
			string name = cluster.Name;
			if (theClusters.ContainsKey(name))
			{
				throw new System.SystemException(this + " already had cluster named "
						+ name + ": " + theClusters[name]);
			}
			if (theClusters.Count < 1 || cluster.Name.Equals("default"))
				defaultCluster = cluster;
			theClusters.Add(name, cluster);
		}

		/// <summary>
		/// Iterates the cluster names in this result
		/// </summary>
		/// <returns> an Iterator of the cluster names </returns>
		public virtual IEnumerator ClusterNames()
		{
			return theClusters.Keys.GetEnumerator();
		}

		/// <summary>
		/// Iterates the clusters in this result
		/// </summary>
		/// <returns> an Iterator of the clusters </returns>
		public virtual IEnumerator Clusters()
		{
			return theClusters.Values.GetEnumerator();
		}

		/// <summary>
		/// Get a cluster from the result
		/// </summary>
		/// <param name="name"> name of wished cluster </param>
		/// <returns> wished Cluster </returns>
		public virtual ICluster GetCluster(string name)
		{
			return (ICluster)theClusters[name];
		}
		#endregion

		#region Navigator stuff**

		/// <summary>
		/// Add a named navigator
		/// </summary>
		/// <param name="navigator"> the navigator to set </param>
		internal virtual void Register(Navigator navigator)
		{
			// Navigators take the value set through TangoHitsUsed at the time they register, so
			// set that value first.
			navigator.HitsUsed = this.tangoHitsUsed;
			string name = navigator.Name;
			if (theNavigators.ContainsKey(name))
			{
				throw new System.SystemException(this + " already had navigator named "
						+ name + ": " + theNavigators[name]);
			}
			// The back-reference is set only after the duplicate check, so a rejected navigator is
			// left unchanged.
			navigator.Result = this;
			theNavigators.Add(name, navigator);
		}

		/// <summary>
		/// Iterates the navigatornames in this result
		/// </summary>
		/// <returns> a collecton with names (string) </returns>
		public virtual ICollection NavigatorNames()
		{
			return theNavigators.Keys;
		}

		/// <summary>
		/// Gets the NavigatorCount in this result
		/// </summary>
		/// <returns> the number of navigators in this result </returns>
		public virtual int NavigatorCount()
		{
			return theNavigators.Count;
		}

		/// <summary>
		/// Iterates the navigators in this result
		/// </summary>
		/// <returns> a collectcions with navigators </returns>
		public virtual ICollection Navigators()
		{
			return theNavigators.Values;
		}

		/// <summary>
		/// Get a navigator from the result
		/// </summary>
		/// <param name="name"> name of wished navigator </param>
		/// <returns> wished Navigator </returns>
		public virtual INavigator GetNavigator(string name)
		{
			return (INavigator)theNavigators[name];
		}
		#endregion

		public override string ToString()
		{
			StringBuilder b = new StringBuilder("QueryResult[");
			b.Append(" time:" + time + "ms, ");
			// The "hits" label prints docCount, not the hits field.
			b.Append("maxRank:" + maxRank + ", " + "hits:" + docCount + " ");

			b.Append("from query: " + originalQuery);
			if (docSums.Count > 0)
			{
				b.Append("\n  " + docSums.Count + " document summaries[\n");
				bool first = true;
				for (IEnumerator it = docSums.GetEnumerator(); it.MoveNext(); )
				{
					DocumentSummary ds = (DocumentSummary)it.Current;
					if (first)
						first = false;
					else
						b.Append('\n');
					ds.WriteToBuffer(4, 2, b);
				}
				b.Append("\n  ]\n");
			}

			if (pool != null)
			{
				b.Append("  DocSumPool:\n");
				// A newline is added only when the pool wrote something, which avoids a blank line
				// for an empty pool.
				if (pool.WriteToBuffer(4, 2, b) > 0)
				{
					b.Append('\n');
				}
			}
			if (queryTransformations.Count > 0)
			{
				b.Append("  QueryTransformations:\n");
				bool first = true;
				for (IEnumerator it = queryTransformations.GetEnumerator(); it.MoveNext(); )
				{
					QueryTransformation qtf = (QueryTransformation)it.Current;
					if (first)
						first = false;
					else
						b.Append('\n');
					qtf.WriteToBuffer(4, 2, b);
				}
			}

			if (theClusters.Count > 0)
			{
				b.Append("\n  Clusters[\n");
				bool first = true;
				for (IEnumerator it = theClusters.Values.GetEnumerator(); it.MoveNext(); )
				{
					Cluster cl = (Cluster)it.Current;
					if (first)
						first = false;
					else
					{
						b.Append('\n');
					}
					cl.WriteToBuffer(4, 2, b);
				}
				b.Append("\n  ]");
			}
			if (theNavigators.Count > 0)
			{
				b.Append("\n  Navigators[\n");
				bool first = true;
				for (IEnumerator it = theNavigators.Values.GetEnumerator(); it.MoveNext(); )
				{
					Navigator nav = (Navigator)it.Current;
					if (first)
						first = false;
					else
					{
						b.Append('\n');
					}
					nav.WriteToBuffer(4, 2, b);
				}
				b.Append("\n  ]");
			}
			b.Append("\n]");
			return b.ToString();
		}

		/// <summary>
		/// Walks the navigators in the table and yields each navigator's Name.
		/// </summary>
		public class Iterator : IEnumerator
		{
			private void InitBlock(QueryResult enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
				i = this.enclosingInstance.theNavigators.Values.GetEnumerator();
			}

			private IEnumerator i;

			public Iterator(QueryResult enclosingInstance) : base()
			{
				InitBlock(enclosingInstance);
			}

			public virtual Object Current
			{
				get
				{
					return ((Navigator)i.Current).Name;
				}
			}

			public virtual bool MoveNext()
			{
				return i.MoveNext();
			}

			public void Reset()
			{
				i.Reset();
			}
			private QueryResult enclosingInstance;

			public QueryResult Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
			}
		}
	}
}
