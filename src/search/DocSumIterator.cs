/*
 * Steps through a DocSumPool by one-based index, from a start index up to the pool's Size(). Each
 * summary is fetched lazily through pool.Get when Current is read. Started at 1 over a pool of
 * size 3, MoveNext succeeds three times, giving indices 1, 2 and 3, then returns false.
 */
using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
    internal class DocSumIterator : System.Collections.IEnumerator
    {
        internal DocSumIterator(DocSumPool pool, int currentId)
        {
            this.pool = pool;
            this.size = pool.Size();
            // Starts one below the first index so the first MoveNext lands on it; Reset returns to
            // the same spot.
            this.currentId = currentId - 1;
            this.firstId = currentId;
        }

        public virtual object Current
        {
            get
            {
                if (currentId < 0 || currentId > size)
                {
                    throw new InvalidOperationException(this + " Outside of collection!");
                }

                // pool.Get may call the retriever to fetch a batch, and its exceptions surface
                // here.
                object theNext = pool.Get(currentId);
                if (theNext == null)
                {
                    throw new System.SystemException(this + " got null next!");
                }

                return theNext;
            }
        }

        public virtual bool MoveNext()
        {
            // Advances only while currentId is below size, so the last index reached is size
            // itself.
            if (currentId >= size)
            {
                return false;
            }

            currentId++;
            return true;
        }

        public void Reset()
        {
            currentId = firstId - 1;
        }
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            WriteToBuffer(2, 2, buffer);
            return "DocSumIterator[\n" + buffer.ToString().Trim() + "\n]";
        }
        public virtual int WriteToBuffer(int indent, int increment, StringBuilder b)
        {
            int contentLength = b.Length;

            string ind = new string(' ', indent);

            b.Append(ind + "  size:" + size + " \n");
            b.Append(ind + "  next: " + currentId + " \n");
            b.Append(ind + "  source: " + pool);

            return b.Length - contentLength;
        }

        private DocSumPool pool;
        private int size;
        private int currentId;
        private int firstId;
    }
}
