using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
	/// <summary>
	/// Internal utility methods used for parsing.
	/// 
	/// </summary>
	sealed class ParseUtils
	{
        private static System.String[] EMPTY_ARRAY = new System.String[0];

        public ParseUtils()
        {
        }

        /// <summary>Returns a copy of the source string with leading occurences of the
        /// specified padding removed.
        /// 
        /// </summary>
        internal static System.String StripFront(System.String source, System.String padding)
        {
            // The source is trimmed before any padding is removed. padding must be non-empty,
            // because StartsWith with "" is always true and the loop would never end.
            System.String strippedSource = source.Trim();
            int paddingLength = padding.Length;
            while (strippedSource.StartsWith(padding))
            {
                strippedSource = strippedSource.Substring(paddingLength);
            }
            return strippedSource;
        }


        /// <summary>Splits a character string into its different words. The words are assumed
        /// to be separated by whitespace. An empty array is returned if only
        /// whitespace is found.
        /// 
        /// </summary>
        /// <param name="source">the string to be split.
        /// </param>
        /// <returns> the words as member strings of an array.
        /// </returns>
        internal static System.String[] Split(System.String source)
        {
            return Split(source, -1, " ");
        }

        /// <summary>Splits a character string into its different words using the supplied
        /// separator(s) for identifying word delimiters. An empty array is returned
        /// if only separator(s) was/were found.
        /// 
        /// </summary>
        /// <param name="source">the string to be split.
        /// </param>
        /// <param name="separator">string of separator character(s).
        /// </param>
        /// <returns> the words as member strings of an array
        /// </returns>
        internal static System.String[] Split(System.String source, System.String separator)
        {
            return Split(source, -1, separator);
        }

        /// <summary>Splits a character string into its different words. The words are assumed
        /// to be separated by whitespace. An empty array is returned if only
        /// whitespace is found. No more than <code>max</code> substrings are
        /// returned.
        /// 
        /// </summary>
        /// <param name="source">the string to be split
        /// </param>
        /// <param name="max">the maximum number of words to be returned.
        /// </param>
        /// <returns> the words as member strings of an array
        /// </returns>
        internal static System.String[] Split(System.String source, int max)
        {
            return Split(source, max, " ");
        }

        /// <summary>Splits a character string into its different words using the supplied
        /// separator(s) for identifying word delimiters. An empty array is returned
        /// if only separator(s) was/were found.<br>
        /// No more than <code>max</code> substrings are
        /// returned.
        /// 
        /// </summary>
        /// <param name="source">the string to be split
        /// </param>
        /// <param name="separator">string of separator character(s).
        /// </param>
        /// <param name="max">the maximum number of words to be returned.
        /// </param>
        /// <returns> the words as member strings of an array
        /// </returns>
        internal static System.String[] Split(System.String source, int max, System.String separator)
        {
            if (source == null) return EMPTY_ARRAY;

            System.String workString = source.Trim();
            if (workString.Length == 0) return EMPTY_ARRAY;

            // Multi-character separators go through this loop. It trims the input, skips empty
            // pieces and honours max. For example, "a::b::::c" with "::" gives [a,b,c], and with
            // max 2 "a::b::c" gives [a, b::c].
            if (separator.Length > 1)
            {
                System.Collections.ArrayList parts = new ArrayList();
                int index = - 1;
                bool checkMore = true;
                do
                {
                    // Once max - 1 parts exist, the rest of the string becomes the last part
                    // unsplit.
                    if (max != - 1 && parts.Count == max - 1)
                    {
                        if (workString.Length > 0)
                            parts.Add(workString);
                        checkMore = false;
                    }
                    else
                    {
                        index = workString.IndexOf(separator);
                        if (index == - 1)
                        {
                            if (workString.Length > 0)
                                parts.Add(workString);
                        }
                        else
                        {
                            // An index of 0 means a separator at the front or two in a row, so no
                            // empty part is added.
                            if (index > 0)
                                parts.Add(workString.Substring(0, index));
                            workString = workString.Substring(index + separator.Length);
                        }
                        checkMore = index >= 0;
                    }
                }
                while (checkMore);
                return (System.String[]) parts.ToArray(typeof(System.String));
            }
            else
            {
                // Single-character separators use String.Split on the trimmed source, honour max
                // and drop empty entries, so "a  b" on " " gives [a, b].
                char[] separatorch = separator.ToCharArray();
                return workString.Split(separatorch, max == - 1 ? int.MaxValue : max, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>Folds a character string array into one character string with each member
        /// string followed by a single space. The end result is a query string.
        /// 
        /// </summary>
        /// <param name="strings">the strings to be folded.
        /// </param>
        /// <returns> the full concatenated query string.
        /// </returns>
        internal static System.String Fold(System.String[] strings)
        {
            return Fold(strings, 0);
        }

        /// <summary>Folds a character string array starting at the specified index
        /// into one character string with each member
        /// string followed by a single space. The end result is a query string.
        /// 
        /// </summary>
        /// <param name="strings">the strings to be folded.
        /// </param>
        /// <param name="index">the first string in the array to fold
        /// </param>
        /// <returns> the full concatenated query string.
        /// </returns>
        internal static System.String Fold(System.String[] strings, int index)
        {
            return Fold(strings, " ", index);
        }


        /// <summary>Folds a character string array starting at the specified index into one
        /// character string with each member string followed by the specificed
        /// separator(s). The end result is a query string. When the index is set to
        /// the last string in the array, that string is returned as it is.
        /// 
        /// </summary>
        /// <param name="strings">the strings to be folded.
        /// </param>
        /// <param name="index">the first string in the array to fold
        /// </param>
        /// <param name="sep">the separator(s) between the strings.
        /// </param>
        /// <returns> the full concatenated query string.
        /// </returns>
        internal static System.String Fold(System.String[] strings, System.String sep, int index)
        {
            // When index is the last element, that string is returned with no separator. Otherwise
            // every string gets one appended, so [a,b] gives "a b ". An empty array with index 0
            // gives "".
            if (index == strings.Length - 1)
            {
                return strings[index];
            }
            else
            {
                System.Text.StringBuilder buff = new System.Text.StringBuilder();
                for (int i = index; i < strings.Length; i++)
                {
                    buff.Append(strings[i]);
                    buff.Append(sep);
                }
                return buff.ToString();
            }
        }

        /// <summary>Converts a string array of integers into an int array. Throws a
        /// <code>FormatException</code> if an element is not an integer and an
        /// <code>OverflowException</code> if it exceeds an int.
        /// 
        /// </summary>
        /// <param name="ints">the string to convert.
        /// </param>
        /// <returns> the int array.
        /// </returns>
        internal static int[] ParseInts(System.String[] ints)
        {
            int[] ret = new int[ints.Length];
            for (int l = 0; l < ints.Length; l++)
            {
                // A non-integer element throws FormatException, and a value outside int range
                // throws OverflowException. The whole conversion stops at the first bad element.
                ret[l] = Int32.Parse(ints[l]);
            }
            return ret;
        }

        /// <summary>Returns the tag type of a FAST doctid. The doctid is a ShortText and
        /// looks something like this: "L 380332.148020". The tagName of this gives
        /// the value "L".
        /// 
        /// </summary>
        /// <param name="nid">the docid
        /// </param>
        /// <returns> the tagName
        /// </returns>
        internal static System.String Type(System.String nid)
        {
            // This is the first character of the id. An empty string throws.
            return nid.Substring(0, 1);
        }

        /// <summary>Returns the tag position of a FAST doc ID. The doc ID looks something
        /// like this: "L 380332.148020". The tagPosition of this is
        /// [380332,148020].
        /// 
        /// </summary>
        /// <param name="nid">the doc ID.
        /// </param>
        /// <returns>tagPosition the tag position.
        /// </returns>
        internal static int[] Pos(System.String nid)
        {
            return Pos(nid, ".");
        }

        /// <summary>Returns the tag position of a FAST doc ID. The doc ID looks something
        /// like this: "L 380332.148020" using the specified split string to divide
        /// the position numbers. The tagPosition of this is [380332,148020].
        /// 
        /// </summary>
        /// <param name="nid">the doc ID.
        /// </param>
        /// <param name="split">the split(s) between the numbers
        /// </param>
        /// <returns>tagPosition the tag position.
        /// </returns>
        internal static int[] Pos(System.String nid, System.String split)
        {
            // The first two characters (tag and space) are skipped. For example, "L 380332.148020"
            // leaves "380332.148020", which gives [380332,148020].
            System.String[] ints = Split(nid.Substring(2), split);
            int[] ret = new int[ints.Length];
            for (int l = 0; l < ints.Length; l++)
            {
                ret[l] = Int32.Parse(ints[l]);
            }
            return ret;
        }

    }
}
