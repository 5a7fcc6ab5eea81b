/*
 * Holds the summary fields of one document, identified by DocNo. Fields are kept in insertion
 * order for positional access and in a name index for lookup, both filled by AddSummaryField.
 * WriteToBuffer renders the document number followed by its fields in brackets.
 */
using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
    [Serializable]
    public class DocumentSummary : IDocumentSummary
    {
        /// <summary>Create a DocumentSummary instance with the given params</summary>
        public DocumentSummary(int docNo)
        {
            InitBlock();
            this.docNo = docNo;
        }

        private void InitBlock()
        {
            fields = new System.Collections.ArrayList(20);
            fieldIndex = new System.Collections.Hashtable(20);
        }

        /// <summary>Return the number of the document.</summary>
        /// <value>the number of the document.</value>
        public virtual int DocNo
        {
            get
            {
                return docNo;
            }

        }

        /// <summary>Returns the number of summaryfields.. </summary>
        /// <returns>the size of the summaryfield array</returns>
        public virtual int FieldCount()
        {
            return fields.Count;
        }

        /// <summary>
        /// Zero-based position in insertion order; out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual IDocumentSummaryField GetSummaryField(int i)
        {
            return (IDocumentSummaryField)fields[i];
        }
        internal void AddSummaryField(DocumentSummaryField field)
        {
            fields.Add(field);
            // A second field with the same name makes Hashtable.Add throw ArgumentException.
            fieldIndex.Add(field.Name, field);
        }

        /// <summary>
        /// Unknown names give null.
        /// </summary>
        public virtual IDocumentSummaryField GetSummaryField(string name)
        {
            return (IDocumentSummaryField)fieldIndex[name];
        }

        /// <summary>Returns a <see cref="System.Collections.IEnumerator">iterator</see> over the summaryfield in this document</summary>
        /// <returns>an <see cref="System.Collections.IEnumerator">iterator</see> over the arraylist</returns>
        public virtual System.Collections.IEnumerator SummaryFields()
        {
            return fields.GetEnumerator();
        }

        public virtual int WriteToBuffer(int indent, int increment, StringBuilder b)
        {
            int contentLength = b.Length;

            string ind = new string(' ', indent);
            b.Append(ind);
            b.Append(docNo);
            // Width of the document number plus one for the "[" that follows, used to line later
            // fields up under the first.
            int docNoWrittenLength = docNo.ToString().Length + 1;
            if (this.fields != null)
            {
                if (this.fields.Count >= 1)
                {
                    b.Append("[");
                    for (int i = 0; i < this.fields.Count; i++)
                    {
                        // The first field follows "[" directly, and later fields are indented by
                        // indent plus that width, so docNo 42 at indent 0 puts them 3 spaces in. A
                        // newline follows only a field that wrote something and is not the last,
                        // so a field with a null summary leaves no blank line.
                        if (((DocumentSummaryField)this.fields[i]).WriteToBuffer(i == 0 ? 0 : (indent + docNoWrittenLength), increment, b) > 0)
                        {
                            if (i + 1 < fields.Count)
                            {
                                b.Append("\n");
                            }
                        }
                    }
                    // The closing bracket goes on its own line at the document's indent.
                    b.Append("\n");
                    b.Append(ind);
                    b.Append("]");
                }
            }

            return b.Length - contentLength;
        }
        
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            WriteToBuffer(0, 2, buffer);
            return "DocumentSummary[" + buffer.ToString().Trim() + "]";
        }

        private System.Collections.ArrayList fields;
        private System.Collections.Hashtable fieldIndex;
        private int docNo;
    }
}
