/*
 * Holds one query transformation as six settable values and renders it as indented text.
 * WriteToBuffer appends a block of six lines and returns how many characters it added, so a larger
 * dump can tell whether anything was written. ToString reuses it with no indent and trims the
 * result.
 */
using System;
using System.Text;

namespace no.fast.ds.search
{
	[Serializable]
	internal class QueryTransformation:IQueryTransformation
	{
		private string name, action, query, custom, message;
		/// <summary>
		/// MessageID stays -1 until a value is assigned.
		/// </summary>
		private int messageID = -1;

		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				this.name = value;
			}
		}
		public virtual string Action
		{
			get
			{
				return action;
			}
			set
			{
				this.action = value;
			}
		}
		public virtual string Query
		{
			get
			{
				return query;
			}
			set
			{
				this.query = value;
			}
		}
		public virtual string Custom
		{
			get
			{
				return custom;
			}
			set
			{
				this.custom = value;
			}
		}
		public virtual string Message
		{
			get
			{
				return message;
			}
			set
			{
				this.message = value;
			}
		}
		public virtual int MessageID
		{
			get
			{
				return messageID;
			}
			set
			{
				this.messageID = value;
			}
		}

        public QueryTransformation()
		{
		}

		public override string ToString()
		{
			StringBuilder tempBuilder = new StringBuilder();
			WriteToBuffer(0, 2, tempBuilder);
			return "QueryTransformation[" + tempBuilder.ToString().Trim() + "]";
		}

		public virtual int WriteToBuffer(int indent, int increment, StringBuilder b)
		{
			int length = b.Length;
			string pre = new string(' ', indent);
			b.Append(pre + "QTF[Name=" + name + ":\n");
			b.Append(pre + "  Action=" + action + "\n");
			b.Append(pre + "  Query=" + query + "\n");
			b.Append(pre + "  Custom=" + custom + "\n");
			b.Append(pre + "  Message=" + message + "\n");
			b.Append(pre + "  MessageID=" + messageID + "]");
			// Counts only the characters added here, measured from the length taken on entry, so
			// text already in b is not included.
			return b.Length - length;
		}
	}
}
