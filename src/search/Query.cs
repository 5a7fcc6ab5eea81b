using System;

namespace no.fast.ds.search
{
	/// <summary> A collection of <tt>Parameter</tt>s; one of them the query itself.
	/// 
	/// <p>
	/// A <tt>Query</tt> is a collection of <tt>Parameter</tt>s.
	/// One of these <tt>Parameter</tt>s is the query itself,
	/// which can be obtained by use of {@link #getQueryString()}.
	/// Other parameters may be obtained using the methods that consume a parameter name.
	/// </p>
	/// 
	/// <p>
	/// Query objects are used by the 
	/// {@link no.fast.ds.search.FastSearchEngine#search(Query) FastSearchEngine} 
	/// to find information in the Search Engines database.
	/// </p>
	/// 
	/// </summary>
	/// <seealso cref="QueryFactory">
	/// </seealso>
	[Serializable()]
	public class Query : IQuery
	{
		/// <summary>
		/// This is always non-null. Every constructor assigns a SearchParameters, either new or
		/// copied.
		/// </summary>
		private SearchParameters theParameters;
		
		/// <summary> Provides access to the query held by this object. Possibly in the
		/// form of an equation. Atomarial, textual, valurial (numeric) and numversal
		/// (textual alternative to numeric) queries are supported.<br>
		/// 
		/// <p><b>Atomarial</b> queries are in the form "foo" or +"foo" or -"foo".<br>
		/// Operators are:<br>
		/// <ul>
		/// <li> <b>+</b>&nbsp; Match the query. If the result set is empty: ignore the query
		/// <li> <b>-</b>&nbsp; "anti-match" the query. Return only those documents that does NOT match the query.
		/// </ul>
		/// 
		/// </p><p><b>Textual</b> queries are simple strings of atomarial ones, e.g. for the user input
		/// <code>foo value:medium currency:+$ bar.size::small</code> the equation returned will be: <br>
		/// <code>+"foo" +iso_953_6_value:"medium" + currency:"$" +"bar" -"size::small"</code>
		/// </p>
		/// 
		/// </p><p><b>Valurial</b> queries are in the form "*:&gt;foo" or "*:&lt;foo" or "*:=&gt;foo" or "*:=&lt;foo" or "*:foo1..foo2".<br>
		/// Operators are:<br>
		/// <ul>
		/// <li>&nbsp; Search for range <i>foo1</i> to <i>foo2</i>
		/// <li> <b>&gt;</b>&nbsp; greater than
		/// <li> <b>&lt;</b>&nbsp; less than
		/// <li> <b>=</b>&nbsp; greater than or equal to (if used before the comparison operator)
		/// </ul>
		/// 
		/// </p><p><b>Numversal</b> queries are in the form "foo:foo2" where foo is the alternative to the numeric
		/// and foo2 is the numeric that the query is matched against.
		/// 
		/// </p><p>Example: The document has three fields: <code>iso_953_6_number</code>, <code>size.number</code>
		/// and <code>size.uni</code>. The size number is 4 and the ISO 953-6 is 60 (25 mill):<br>
		/// <table>
		/// <tr><td colspan="4" align="center"><b>Samples of Numversal queries. Sample document is for
		/// Outside diameter of y with 4 and 25 milliinches: and the same parameter in
		/// millimeters: 0.635</b></td></tr>
		/// <tr><td><b>Form</b></td><td><b>Match</b></td><td><b>Description</b></td></tr>
		/// <tr><td>*:&gt;0.63</td><td>*,0.635,0.64,63.5,Infinity</td><td>Numeric only: greater than 0.63</td></tr>
		/// <tr><td>*:&lt;0.64</td><td>-Infinity,0.635,0.64</td><td>Numeric only: less than 0.64</td></tr>
		/// <tr><td>60..63.5</td><td>Infinity,0.635,0.64,63.5</td><td>Numeric only: between 60 and 63.5</td></tr>
		/// <tr><td>*:&gt;60</td><td>*,0.635,0.64,63.5,Infinity</td><td>Numvector:  greater than 60</td></tr>
		/// <tr><td>*:&lt;63.5</td><td>-Infinity,0.635,0.64,63.5</td><td>Numvector: less than 63.5</td></tr>
		/// <tr><td>60..0.64</td><td>Infinity,0.635,0.64</td><td>Numvector: between 60 and 0.64</td></tr>
		/// <tr><td>0.64:25</td><td>_ISO953 0.635 25</td><td>Numversal: using 0.64 for the partial match prior
		/// to 25 in ISO 953-6</td></tr>
		/// <tr><td>63.5:25</td><td>_ISO953 0.635 25</td><td>Numversal: using 63.5 for the partial match prior
		/// to 25 in ISO 953-6</td></tr>
		/// <tr><td>0.635:25</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 0.635 for the exact match prior
		/// to 25 in ISO 953-6</td></tr>
		/// <tr><td>0.64:&gt;25</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 0.64 for the partial match prior
		/// to greater than 25 in ISO 953-6</td></tr>
		/// <tr><td>63.5:&gt;25</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 63.5 for the partial match prior
		/// to greater than 25 in ISO 953-6</td></tr>
		/// <tr><td>0.635:&gt;25</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 0.635 for the exact match prior
		/// to greater than 25 in ISO 953-6</td></tr>
		/// <tr><td>0.64:20..50</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 0.64 for the partial match prior
		/// to 20 to 50 in ISO 953-6</td></tr>
		/// <tr><td>63.5:20..50</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 63.5 for the partial match prior
		/// to 20 to 50 in ISO 953-6</td></tr>
		/// <tr><td>0.635:20..50</td><td>_ISO953 0.635 25 n v </td><td>Numversal: using 0.635 for the exact match prior
		/// to ISO 953-6 values between 20 and 50 in Combustion lamps/metric</td></tr>
		/// </table>
		/// 
		/// </p>
		/// </summary>
		/// <returns> the query itself as a String; <tt>null</tt> if it does not exist.
		/// </returns>
		/// <seealso cref="no.fast.ds.search.FastSearchEngine">
		/// </seealso>
		/// <seealso cref="no.fast.ds.search.QueryFactory">
		/// </seealso>
		public virtual System.String QueryString
		{
			get
			{
				// This returns null when no QUERY parameter is set, instead of throwing
				// NoSuchParameterException as GetParameter does.
				ISearchParameter q = theParameters.GetPossibleParameter(BaseParameter.QUERY);
				if (q == null) return null;
				return q.StringValue;
			}
		}

        /// <summary>
        /// Provides access to the search parameters held by this object
        /// </summary>
        /// <returns>search parameters associated with this
        /// object</returns>
        public virtual ISearchParameters SearchParameters
        {
            get
            {
                return theParameters;
            }
        }

		/// <summary> Creates a <tt>Query</tt> with no <tt>SearchParameters</tt>.</summary>
		public Query() : this(null, null)
		{
		}
		
		/// <summary> Creates a <tt>Query</tt> with the specified expression and no 
		/// <tt>SearchParameters</tt>.
		/// 
		/// </summary>
		/// <param name="expr">the initial query.
		/// </param>
		public Query(System.String expr) : this(expr, null)
		{
		}
		
		/// <summary> Creates a <tt>Query</tt> with the specified
		/// <tt>SearchParameters</tt>, but
		/// no query.
		/// 
		/// </summary>
		/// <param name="theParameters">the initial <tt>Parameters</tt>.
		/// </param>
		public Query(ISearchParameters theParameters) : this(null, theParameters)
		{
		}
		
		/// <summary> Creates a <tt>Query</tt> with the specified expression and the
		/// specified <tt>SearchParameters</tt>.<br>
		/// The expression may be specified as both a
		/// <tt>Parameter</tt> in <tt>SearchParameters</tt> and with the
		/// query <tt>String</tt> parameter in this case. The query String
		/// parameter will overrule the specified <tt>Parameter</tt>.
		/// 
		/// </summary>
		/// <param name="expr">the initial query.
		/// </param>
		/// <param name="theParameters">the initial <tt>Parameters</tt>.
		/// </param>
		public Query(System.String expr, ISearchParameters theParameters)
		{
			// Supplied parameters are copied into a new SearchParameters, so later changes to the
			// caller's object do not reach this query.
			if (theParameters == null)
                this.theParameters = new SearchParameters();
            else
                this.theParameters = new SearchParameters(theParameters);
			// This is set after the copy, so a non-null expr replaces any QUERY parameter already
			// in theParameters. A null expr keeps it.
			if (expr != null) this.theParameters.Parameter = new SearchParameter(BaseParameter.QUERY, expr);
		}

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="original"></param>
        public Query(Query original)
            : this(new SearchParameters(original.theParameters))
        {
        }
		
		/// <summary> Obtains a <tt>Parameter</tt> identified by the <tt>String</tt> parameter
		/// name given an argument.
		/// 
		/// <br>
		/// <b>Note</b> that input in <tt>Parameter</tt>s passed to this object
		/// are not affected by the methods called. I.e. the input objects
		/// are cloned before insertion so input objects are safe to reuse.
		/// 
		/// </summary>
		/// <param name="name">of the <tt>Parameter</tt> requested.
		/// </param>
		/// <returns> the <tt>Parameter</tt> requested; <tt>null</tt> if such cannot be
		/// found.
		/// 
        /// </returns>
        /// <seealso cref="ISearchParameter.IsMultiValued"/>
        /// 
		/// <exception cref="no.fast.ds.search.NoSuchParameterException">
		/// is thrown if the <tt>Parameter</tt> cannot be found.
		/// </exception>
		/// <seealso cref="no.fast.ds.search.ISearchParameter">
		/// </seealso>
		public virtual ISearchParameter GetParameter(System.String name)
		{
			return theParameters.GetParameter(name);
		}

        /// <summary>
        /// Get a paraeter identified by <tt>BaseParameter</tt> type
        /// </summary>
        /// <param name="param">parameter type</param>
        /// <returns>a parameter</returns>
        public virtual ISearchParameter GetParameter(BaseParameter param)
		{
			// A null BaseParameter passes a null name on to SearchParameters.GetParameter.
			return theParameters.GetParameter(param == null?null:param.ToString());
		}

		/// <summary> Checks whether a <tt>Parameter</tt> by the name specified
		/// in the argument exists.
		/// 
		/// </summary>
		/// <param name="name">of the <tt>Parameter</tt> requested.
		/// </param>
		/// <returns> true if the <tt>Parameter</tt> exists, false otherwise.
		/// </returns>
		/// <seealso cref="no.fast.ds.search.ISearchParameter">
		/// </seealso>
		public virtual bool HasParameter(System.String name)
		{
			return theParameters.HasParameter(name);
		}

        /// <summary>
        /// Check whether there is a parameter called <tt>par</tt>
        /// </summary>
        /// <param name="par">desired parameter</param>
        /// <returns>true if that parameter exists, false otherwise</returns>
		public virtual bool HasParameter(BaseParameter par)
		{
			return theParameters.HasParameter(par);
		}
		
		/// <summary> Obtains the value of the <tt>Parameter</tt>, if such exists, as a
		/// <tt>String</tt>. You probably want to use this method.
		/// Incorrect usage of other <tt>Parameter</tt> methods, <code>clone()</code> in 
		/// particular, may
		/// lead to subtle bugs.<br>
		/// See the exceptions documented for <tt>getParameter</tt> for further
		/// detail(s) - all those exceptions are also thrown here if there is
		/// any problems retrieving the value of the <tt>Parameter</tt>.
		/// <br>
		/// <b>Use this method with great care (and consider using another
		/// technique)!</b> It can destroy a lot of
		/// rendering attributes in crazy cases. <ul>
		/// <li>Removing the + on "+fast" will change the resultset.
		/// <li>Removing the prefixes on "!! foobar ,, baaz %% yeah!" may change the meaning.
		/// </ul>
		/// (In those cases <code>getParameter().clone().toString()</code> is better to use as this
		/// method retrieves the query WITHOUT any leading or trailing whitespace.)
		/// </summary>
		/// <param name="name">name of the <tt>Parameter</tt>.
		/// </param>
		/// <returns> the string value of the <tt>Parameter</tt> if such exists.
		/// </returns>
		/// <seealso cref="no.fast.ds.search.ISearchParameter.IsMultiValued">
		/// </seealso>
		/// <seealso cref="no.fast.ds.search.Query.GetParameter">
		/// </seealso>
		/// <seealso cref="no.fast.ds.search.Query.GetStringParameter">
		/// </seealso>
		/// <exception cref="no.fast.ds.search.NoSuchParameterException">
		/// is thrown if the <tt>Parameter</tt> cannot be found.
		/// </exception>
		/// <seealso cref="no.fast.ds.search.ISearchParameter">
		/// </seealso>
		public virtual System.String GetStringParameter(System.String name)
		{
			// A missing name throws NoSuchParameterException from GetParameter, before StringValue
			// is read.
			return theParameters.GetParameter(name).StringValue;
		}

        /// <summary>
        /// get a string parameter based on the <tt>BaseParameter</tt> key.
        /// </summary>
        /// <param name="param">desired parameter</param>
        /// <returns>this parameter as a string</returns>
        /// <seealso cref="GetStringParameter(String)"/>
		public virtual System.String GetStringParameter(BaseParameter param)
		{
			return GetStringParameter(param == null?null:param.ToString());
		}
		
		/// <summary> Obtains the value of the <tt>Parameter</tt>, if such exists, as an
		/// <code>int</code>. As all primitives are implicitly cloneable
		/// the source code may be viewed as the documentation(!?)
		/// 
		/// </summary>
		/// <param name="name">name of the <tt>Parameter</tt>.
		/// </param>
		/// <returns> the <code>int</code> value of the <tt>Parameter</tt> if such exists.
		/// </returns>
		/// <seealso cref="no.fast.ds.search.Query.GetParameter">
		/// </seealso>
		/// <seealso cref="no.fast.ds.search.Query.GetIntParameter">
		/// </seealso>
		/// <exception cref="no.fast.ds.search.NoSuchParameterException">
		/// is thrown if the <tt>Parameter</tt> cannot be found.
		/// </exception>
		/// <seealso cref="no.fast.ds.search.ISearchParameter">
		/// </seealso>
		public virtual int GetIntParameter(System.String name)
		{
			return theParameters.GetParameter(name).IntValue;
		}

        /// <summary>
        /// get a integer parameter based on the <tt>BaseParameter</tt> key.
        /// </summary>
        /// <param name="param">desired parameter</param>
        /// <returns>this parameter as an integer</returns>
        /// <seealso cref="GetIntParameter(String)"/>
		public virtual int GetIntParameter(BaseParameter param)
		{
			return GetIntParameter(param == null?null:param.ToString());
		}
		
		/// <summary> Obtains the value of the <tt>Parameter</tt>, if such exists, as a
		/// <code>boolean</code>. As all primitives are implicitly cloneable
		/// the source code may be viewed as the documentation(!?)
		/// 
		/// </summary>
		/// <param name="name">name of the <tt>Parameter</tt>.
		/// </param>
		/// <returns> the <code>boolean</code> value of the <tt>Parameter</tt> if such exists.
		/// </returns>
		/// <seealso cref="no.fast.ds.search.Query.GetParameter">
		/// </seealso>
		/// <seealso cref="no.fast.ds.search.Query.GetBoolParameter">
		/// </seealso>
		/// <exception cref="no.fast.ds.search.NoSuchParameterException">
		/// is thrown if the <tt>Parameter</tt> cannot be found.
		/// </exception>
		/// <seealso cref="no.fast.ds.search.ISearchParameter">
		/// </seealso>
		public virtual bool GetBoolParameter(System.String name)
		{
			return theParameters.GetParameter(name).BoolValue;
		}

        /// <summary>
        /// get a boolean parameter based on the <tt>BaseParameter</tt> key.
        /// </summary>
        /// <param name="param">desired parameter</param>
        /// <returns>this parameter as a boolean</returns>
        /// <seealso cref="GetBoolParameter(string)"/>
        public virtual bool GetBoolParameter(BaseParameter param)
		{
			return GetBoolParameter(param == null?null:param.ToString());
		}

        /// <summary>
        /// Get a string representation of this query
        /// </summary>
        /// <returns>a string</returns>
        public override System.String ToString()
        {
            return "Query[" + this.theParameters + "]";
        }

        /// <summary>
        /// Check whether the argument is equal to this
        /// </summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>true if equal</returns>
        public override bool Equals(object obj)
        {
            // Two queries are equal when their parameter sets are equal. Subclasses of Query also
            // compare equal on that basis.
            return this == obj || (obj != null && obj is Query &&
                theParameters.Equals(((Query) obj).theParameters));
        }
    }
}
