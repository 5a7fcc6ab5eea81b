namespace no.fast.ds.search 
{
    /// <summary>
    /// A name:value filter term with a + or - prefix.
    /// </summary>
    public class FilterTerm
    {
        //The name of this filter term
        private string name;

        //The value of this filter term
        private string val;
        private bool plus;

        /// <summary>
        /// Constructs a new filter term, initalized to be 
        /// prefixed with +
        /// </summary>
        /// <param name="name">the name of this filter term.</param>
        /// <param name="val">the value of this filter term.</param>
        public FilterTerm(string name, string val) : this(name, val, true)
        {
        }

        /// <summary>
        /// Constructs a new filter term, explicitly setting 
        /// prepending + or - when filterstring is generated
        /// </summary>
        /// <param name="name">the name of this filter term.</param>
        /// <param name="val">the value of this filter term.</param>
        public FilterTerm(string name, string val, bool plus)
        {
            this.plus = plus;
            this.name = name;
            this.val = val;
        }

        public virtual bool IsPlus()
        {
            return plus;
        }

        /// <summary>
        /// Returns a string representation of the filter term.
        /// </summary>
        /// <returns>the string representation of the filter term.</returns>
        public override string ToString()
        {
            return AsString(true);
        }

        /// <summary>
        /// Without the prefix it returns just "name:val", for example "lang:en"; with it,
        /// "+lang:en" or "-lang:en".
        /// </summary>
        public virtual string AsString(bool prefix)
        {
            string buffer = name + ":" + val;
            if (prefix)
                return (plus ? "+" : "-") + buffer;
            return buffer;
        }
    }

}
