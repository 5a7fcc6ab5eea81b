/*
 * Holds one named summary value with an integer type tag, which defaults to STRING (1) when no
 * type is given. WriteToBuffer renders it as name:type=summary for the buffer output that
 * DocumentSummary builds.
 */
using System;
using System.Text;

namespace no.fast.ds.search
{
    [Serializable]
    public class DocumentSummaryField : IDocumentSummaryField
    {
        public virtual string Name
        {
            get
            {
                return name;
            }

        }
        public virtual string Summary
        {
            get
            {
                return summary;
            }

        }
        public virtual int Type
        {
            get
            {
                return type;
            }
        }

        //@field.name, @field.summary
        public DocumentSummaryField(string name, string summary) : this(name, summary, STRING)
        {
        }

        //@field.name, @field.summary
        public DocumentSummaryField(string name, string summary, int type)
        {
            this.name = name;
            this.summary = summary;
            this.type = type;
        }

        public virtual int WriteToBuffer(int indent, int increment, StringBuilder b)
        {
            int length = b.Length;
            // A null summary writes nothing and returns 0, which DocumentSummary uses to skip the
            // separating newline.
            if (summary != null)
            {
                string ind = new string(' ', indent);
                b.Append(ind);
                b.Append(name + ":");
                b.Append(type + "=");
                // A summary longer than 50 characters is cut to its first 50, followed by "... [n
                // bytes]" where n is summary.Length; a 120-character summary shows 50 characters
                // and "... [120 bytes]".
                b.Append(summary == null || summary.Length <= 50 ? summary : summary.Substring(0, 50) + "... [" + summary.Length + " bytes]");
            }
            return b.Length - length;
        }
        
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            WriteToBuffer(0, 2, buffer);
            return "DocumentSummaryField[name=" + buffer.ToString().Trim() + "]";
        }

        private string name;
        private string summary;
        private int type;
        
        private const int STRING = 1;
    }

}
