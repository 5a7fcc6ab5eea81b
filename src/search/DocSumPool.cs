/*
 * Caches document summaries keyed by their one-based DocNo and fetches missing ones on demand,
 * starting from firstDocuments. Get checks the index against the total size and, on a miss, asks
 * the IDocSumRetriever for the whole batch containing that index, aligned to batchSize. Results
 * are added without replacing cached entries. The batch size comes from the query's "hits"
 * parameter, read as an integer or a numeric string, and falls back to 10. firstIndex holds the
 * lowest first DocNo of any added collection, and Iterator begins there.
 */
using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
    [Serializable]
    internal class DocSumPool
    {
        private void InitBlock()
        {
            docSums = new System.Collections.Hashtable();
        }

        internal DocSumPool(IDocSumRetriever retriever, Query query, System.Collections.ArrayList firstDocuments, int size)
        {
            InitBlock();
            this.retriever = retriever;
            this.query = query;
            AddAll(firstDocuments);
            theSize = size;
            batchSize = 0;

            if (query != null)
            {
                if (query.HasParameter("hits"))
                {
                    try
                    {
                        try
                        {
                            this.batchSize = query.GetIntParameter("hits");
                        }
                        catch (ParameterTypeException)
                        {
                            // A "hits" stored as a non-integer is read as a string and parsed with
                            // Convert.ToInt32, whose FormatException on non-numeric text is not
                            // caught here.
                            batchSize = System.Convert.ToInt32(query.GetStringParameter("hits"));
                        }
                    }
                    catch (NoSuchParameterException noshex)
                    {
                        throw new System.ApplicationException("Internal error", noshex);
                    }
                }
            }

            // Covers both a missing "hits" and an explicit 0, which would otherwise make
            // RetrieveDocSumsBy divide by zero.
            if (batchSize == 0)
            {
                batchSize = 10;
            }
        }

        private void AddAll(System.Collections.ICollection documents)
        {
            if (documents.Count < 1) return;
            System.Collections.IEnumerator docsEnum = documents.GetEnumerator();
            if (!docsEnum.MoveNext()) return;
            // Only the first element's DocNo is compared with the lower bound, not every element.
            int firstIndex = ((DocumentSummary)docsEnum.Current).DocNo;
            if (this.firstIndex == -1 || firstIndex < this.firstIndex)
            {
                this.firstIndex = firstIndex;
            }
            foreach (DocumentSummary docsum in documents)
            {
                int index = docsum.DocNo;
                // An index already cached is kept and later summaries with the same DocNo are
                // ignored; each element must be a DocumentSummary or the foreach cast throws
                // InvalidCastException.
                if (!docSums.ContainsKey(index))
                {
                    docSums.Add(index, docsum);
                }
            }
        }

        public virtual System.Collections.IEnumerator Iterator()
        {
            // With no documents the lower bound stays -1, so the iterator starts at 1 instead.
            return new DocSumIterator(this, firstIndex == -1 ? 1 : firstIndex);
        }

        /// <summary>
        /// Fetches the aligned batch containing the one-based index, for example index 23 with
        /// interval 10 asks for offset 20 and count 10, and index 20 asks for offset 10.
        /// </summary>
        private void RetrieveDocSumsBy(int index, int interval)
        {
            int batchNumber = (index - 1) / interval;
            int from = batchNumber * interval;
            // The result must be an ArrayList for this cast, and Get then reads the requested
            // DocNo from the cache, so the returned summaries must carry those DocNo values.
            System.Collections.ArrayList sls = (System.Collections.ArrayList)retriever.RetrieveDocSums(query, from, interval);
            AddAll(sls);
        }

        /// <summary>
        /// Returns the cached summary, or null when none is cached; once removed, a later Get
        /// fetches its batch again.
        /// </summary>
        public virtual object Remove(int index)
        {
            object doc = docSums[index];
            docSums.Remove(index);
            return doc;
        }

        /// <summary>
        /// Valid indices run from 1 to Size(). A miss fetches a batch: index 23 with batchSize 10
        /// asks for offset 20. If that batch lacks index 23, null is returned.
        /// </summary>
        internal virtual object Get(int index)
        {
            if (index > this.theSize || index < 1)
            {
                throw new IndexOutOfRangeException(this + " had no index " + index);
            }

            if (docSums[index] == null)
            {
                try
                {
                    RetrieveDocSumsBy(index, batchSize);
                }
                catch (System.Exception t)
                {
                    // SystemException subclasses pass through unchanged; any other failure is
                    // wrapped in ResultException naming the index.
                    if (t is System.SystemException)
                    {
                        throw (System.SystemException)t;
                    }
                    else
                    {
                        throw new ResultException(this + " was asked for index " + index + ", got " + t.Message, t);
                    }
                }
            }

            return docSums[index];
        }

        internal virtual int Size()
        {
            return theSize;
        }

        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            WriteToBuffer(0, 2, buffer, false);
            return "DocSumPool[" + buffer.ToString().Trim() + "]";
        }

        internal virtual int WriteToBuffer(int indent, int increment, System.Text.StringBuilder b)
        {
            return WriteToBuffer(indent, increment, b, true);
        }

        /// <summary>
        /// With lines false, as ToString uses, all parts run on one line; cached keys are listed
        /// only while at most 20 are cached.
        /// </summary>
        internal virtual int WriteToBuffer(int indent, int increment, System.Text.StringBuilder b, bool lines)
        {
            string newline = lines ? "\n" : "";
            int contentLength = b.Length;

            string ind = new string(' ', indent);
            b.Append(ind + " lower bound:" + firstIndex + newline);
            b.Append(ind + " total:" + Size() + newline);
            b.Append(ind + " prefetched:" + docSums.Count + newline);
            if (docSums.Count <= 20)
            {
                b.Append(ind + " keys " + string.Join(" ", new System.Collections.ArrayList(docSums.Keys).ToArray()) + newline);
            }
            b.Append(ind + " source:" + retriever + "]");

            return b.Length - contentLength;
        }

        [NonSerialized]
        private IDocSumRetriever retriever;
        private Query query;

        private int theSize;

        private System.Collections.Hashtable docSums;

        private int batchSize;

        private int firstIndex = -1;
    }

}
