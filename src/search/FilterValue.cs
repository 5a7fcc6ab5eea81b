/*
 * Collects FilterTerms and renders them as one filter string, terms separated by spaces, in AND or
 * OR mode set by the nested Type marker. In AND mode each term keeps its + or - prefix, as in
 * "+a:1 -b:2". In OR mode with at least one plus term, prefixes are dropped and the group is
 * wrapped as "+(a:1 b:2)"; with no plus term it renders like AND. No terms give an empty string.
 */
using System;
using System.Collections;
using System.Text;

namespace no.fast.ds.search
{
    
    internal class FilterValue
    {
        
        private System.Collections.ArrayList filterTerms;
        private Type type;
        
        public FilterValue()
        {
            InitBlock();
        }

        private void InitBlock()
        {
            filterTerms = new System.Collections.ArrayList();
            type = Type.AND;
        }
        
        public virtual void  Add(FilterTerm term)
        {
            filterTerms.Add(term);
        }
        
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            
            bool orType = Type.OR == type;
            // Set once any term is a plus term; it decides whether OR mode drops the prefixes and
            // wraps the group.
            bool plusCount = false;
            for (System.Collections.IEnumerator iter = filterTerms.GetEnumerator(); iter.MoveNext(); )
            {
                FilterTerm term = (FilterTerm) iter.Current;
                plusCount = plusCount || term.IsPlus();
            }
            
            bool isFirst = true;
            for (System.Collections.IEnumerator iter = filterTerms.GetEnumerator(); iter.MoveNext(); )
            {
                FilterTerm term = (FilterTerm) iter.Current;
                if (isFirst)
                    isFirst = false;
                else
                    buffer.Append(" ");
                buffer.Append(term.AsString(!orType || !plusCount));
            }
            
            return orType && plusCount ? "+(" + buffer + ")" : buffer.ToString();
        }

        /// <summary>
        /// A proper generic enum alternative.
        /// </summary>
        private sealed class Type
        {
            /// <summary>
            /// Two distinct instances compared by reference; FilterValue starts as AND in
            /// InitBlock.
            /// </summary>
            internal static Type OR = new Type();
            internal static Type AND = new Type();
        }
    }
}
