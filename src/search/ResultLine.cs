/*
 * Parses one line of a result buffer into a type code, a field name and a value. The constructor
 * splits the line at its first two spaces and picks the type from the first token. Fixed tokens
 * such as "#CLU" or "#QTF" take the second and third parts as name and value. "####" marks a
 * document start or a separator. Any other token is a normal field named after its text past the
 * first character.
 */
using System.Text;

namespace no.fast.ds.search
{
	/// <summary>
	/// Tokenizer for QRServerpipe buffer lines.
	/// URLDecodes the rhs results.
	/// </summary>
	internal sealed class ResultLine
	{
		#region static tokens

		internal const string CAT_TOKEN = "#CAT";
		internal const string MTA_TOKEN = "#MTA";
		internal const string QTF_TOKEN = "#QTF";
		internal const string BEGIN_TOKEN = "####";
		internal const string CLU_TOKEN = "#CLU";
		internal const string TGO_TOKEN = "#NAV";
		internal const string END_TOKEN = "###/";
		internal const string QR_ERRCODE_TOKEN = "#ERC";
		internal const string QR_ERRTEXT_TOKEN = "#ERT";
		#endregion

		// 0: MTA
		// 1: normal result field
		// 2: QTF
		// 3: separator
		// 4: BeginResultField
		// 5: EndResultField
		// 6: CLU
		// 7: Navigator
		// 8: Category
		// 9: queryresult error
		internal const int MTA_FIELD = 0;
		internal const int NORMAL_FIELD = 1;
		internal const int QTF_FIELD = 2;
		internal const int SEP_FIELD = 3;
		internal const int BEGIN_DOC_FIELD = 4;
		internal const int END_DOC_FIELD = 5;
		internal const int CLU_FIELD = 6;
		internal const int TGO_FIELD = 7;
		internal const int CAT_FIELD = 8;
		internal const int QR_ERRCODE_FIELD = 9;
		private string fieldname;
		private string theValue;
		private int type;

		internal string FieldName
		{
			get
			{
				return fieldname;
			}
		}
		internal string Value
		{
			get
			{
				return theValue;
			}
		}
		internal int Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// Counts parts up to the first null, since Split leaves unused slots null; a line with no
		/// space gives 1.
		/// </summary>
		private static int Length(string[] split)
		{
			int max = split.Length;
			for (int i = 0; i < max; i++)
				if (split[i] == null)
					return i;
			return max;
		}

		//
		// tokenize...
		//

		private static string[] Split(string line)
		{
			// Splits at no more than two spaces, so the third part keeps any later spaces: "#QTF
			// name a b" gives ["#QTF", "name", "a b"]. Two spaces in a row yield an empty part
			// rather than being skipped.
			string[] bits = new string[3];
			int s = 0;

			for (int i = 0; i < 2; i++)
			{
				int indx = line.IndexOf(" ", s);
				if (indx == -1)
				{
					bits[i] = line.Substring(s);
					return bits;
				}
				bits[i] = line.Substring(s, indx - s);
				s = indx + 1;
			}
			bits[2] = line.Substring(s);
			return bits;
		}

		internal ResultLine(string line)
		{
			string[] lineparts = Split(line);
			int parts = Length(lineparts);
			if (parts == 0)
			{
				type = SEP_FIELD;
				return;
			}
			string fn = lineparts[0];
			switch (fn)
			{
				case BEGIN_TOKEN:
					{
						// A bare "####" counts as a separator; with a following token it starts a
						// document whose id is that token.
						if (parts == 1)
							type = SEP_FIELD;
						else
						{
							type = BEGIN_DOC_FIELD;
							theValue = lineparts[1];
						}
						break;
					}
				case END_TOKEN:
					type = END_DOC_FIELD;
					break;
				// For the name-and-value tokens, a line of only two parts leaves the value null,
				// and a single part leaves both null.
				case CLU_TOKEN:
					type = CLU_FIELD;
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				case QTF_TOKEN:
					type = QTF_FIELD;
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				case TGO_TOKEN:
					type = TGO_FIELD;
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				case MTA_TOKEN:
					type = MTA_FIELD;
					// METADATA-FIELD
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				case CAT_TOKEN:
					type = CAT_FIELD;
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				case QR_ERRCODE_TOKEN:
					type = QR_ERRCODE_FIELD;
					fieldname = lineparts[1];
					theValue = lineparts[2];
					break;
				default:
					{
						// findings... (char 'X')
						type = NORMAL_FIELD;
						// The value is everything in the whole line after the token and its
						// following space, so it may contain spaces. Example: "Xtitle A B" gives
						// name "title" and value "A B", while a bare "Xtitle" gives a null value.
						fieldname = fn.Substring(1);
						int bound = (1 + fn.Length);
						theValue = bound < line.Length ? line.Substring(bound) : null;
						break;
					}
			}
		}

		public override string ToString()
		{
			StringBuilder b = new StringBuilder("ResultLine[");
			switch (this.type)
			{
				// A type outside the known constants prints as an empty ResultLine[].
				default:
					break;
				case CAT_FIELD:
					{
						b.Append("CAT Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case MTA_FIELD:
					{
						b.Append("META Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case NORMAL_FIELD:
					{
						b.Append("DocSumField Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case QTF_FIELD:
					{
						b.Append("QTF Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case CLU_FIELD:
					{
						b.Append("CLU Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case TGO_FIELD:
					{
						b.Append("TGO Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case QR_ERRCODE_FIELD:
					{
						b.Append("QRE Name:");
						b.Append(fieldname + " Value:" + theValue);
						break;
					}
				case SEP_FIELD:
					b.Append("SEPARATOR");
					break;
				case BEGIN_DOC_FIELD:
					b.Append("BEGIN FIELD DocID:" + theValue);
					break;
				case END_DOC_FIELD:
					{
						b.Append("END DOC FIELD");
						break;
					}
			}
			b.Append("]");
			return b.ToString();
		}
	}
}
