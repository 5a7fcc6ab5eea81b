using System;
using System.Text;
using System.Collections;

namespace no.fast.ds.search
{
	/// <summary>
	/// Container for the search parameters used to customize a search.
	/// Visible when submitting the query.
	/// </summary>
	[Serializable]
	public sealed class SearchParameters:ISearchParameters
	{
		private void InitBlock()
		{
			theParams = new Hashtable();
		}

		private const string qtf_protectquery = "qtf_protectquery";

		private Hashtable theParams;

		/// <returns> the number of parameters </returns>
		public int ParameterCount
		{
			get
			{
				return theParams.Count;
			}
		}

		/// <returns> an IEnumerator of the parameters </returns>
		public IEnumerator Parameters
		{
			get
			{
				return theParams.Values.GetEnumerator();
			}
		}

		/// <summary>
		/// Adds or overrides a search parameter.
		/// </summary>
		/// <param name="param"> the parameter to set </param>
		public ISearchParameter Parameter
		{
			set
			{
				// Replaces any existing parameter with the same name; keys are parameter names.
				if (theParams.ContainsKey(value.Name))
				{
					theParams.Remove(value.Name);
				}
				theParams.Add(value.Name, value);
			}
		}

		/// <summary>
		/// There is always a default search type that will be used if not overridden.
		/// </summary>
		/// <returns> the search type </returns>
		public string SearchType
		{
			get
			{
				return GetStringParameter(BaseParameter.SEARCH_TYPE);
			}
		}
		public string Filter
		{
			get
			{
				return GetStringParameter(BaseParameter.FILTER);
			}
		}
		public string Encoding
		{
			get
			{
				return GetStringParameter(BaseParameter.ENCODING);
			}
		}
		public string Language
		{
			get
			{
				return GetStringParameter(BaseParameter.LANGUAGE);
			}
		}
		public int DataSet
		{
			get
			{
				return GetIntParameter(BaseParameter.DATASET);
			}
		}
		public int RankProfile
		{
			get
			{
				return GetIntParameter(BaseParameter.RANK_PROFILE);
			}
		}

		public SearchParameters()
		{
			InitBlock();
		}
		public SearchParameters(ISearchParameter param) : this(new ISearchParameter[] { param })
		{
		}
		public SearchParameters(ISearchParameter param1, ISearchParameter param2) : this(new ISearchParameter[] { param1, param2 })
		{
		}
		public SearchParameters(ISearchParameter param1, ISearchParameter param2, ISearchParameter param3) : this(new ISearchParameter[] { param1, param2, param3 })
		{
		}
		public SearchParameters(ISearchParameter param1, ISearchParameter param2, ISearchParameter param3, ISearchParameter param4) : this(new ISearchParameter[] { param1, param2, param3, param4 })
		{
		}
		/// <summary>
		/// Create with an array of parameters
		/// <ul>
		/// The API will not check for duplicate parameters
		/// or illegal namespaces/combinations. if this is
		/// done, replace with (or override with) a
		/// SearchParameters instance instead.
		/// </ul> </summary>
		/// <param name="theParams"> the simple search parameters to add </param>
		/// <seealso cref="AddParameters(ISearchParameters)"/>
		public SearchParameters(ISearchParameter[] theParams)
		{
			// Hashtable.Add throws ArgumentException when two parameters share a name.
			InitBlock();
			for (int i = 0; i < theParams.Length; i++)
				this.theParams.Add(theParams[i].Name, theParams[i]);
		}

		/// <summary>
		/// Create a shallow copy of another set of search parameters.
		/// </summary>
		/// <param name="original"> the parameters to copy </param>
		internal SearchParameters(SearchParameters original)
		{
			InitBlock();
			// The clone shares the parameter objects; only the table is new. The table made by
			// InitBlock is discarded.
			theParams = (Hashtable)original.theParams.Clone();
		}

		/// <summary>
		/// Deep copy the contents of an ISearchParameters implementation.
		/// </summary>
		/// <param name="theParams"> </param>
		internal SearchParameters(ISearchParameters theParams)
		{
			InitBlock();
			CopyParameters(theParams);
		}

		/// <summary>
		/// Add a single parameter that is not already present
		/// </summary>
		/// <param name="theParam"> </param>
		public void Add(ISearchParameter theParam)
		{
			// Throws if a parameter with this name is already present; use the Parameter setter to
			// override one.
			theParams.Add(theParam.Name, theParam);
		}

		/// <summary>
		/// Add all parameters from another instance of
		/// SearchParameters. Are not deep-copies.
		/// </summary>
		/// <param name="theParams"> the parameters to add </param>
		public void AddParameters(ISearchParameters theParams)
		{
			for (IEnumerator it = theParams.Parameters; it.MoveNext(); )
			{
				ISearchParameter param = (ISearchParameter)it.Current;
				this.theParams.Add(param.Name, param);
			}
		}
        /// <summary>
        /// Create copies of all the parameters from another
        /// SearchParameter
        /// </summary>
        /// <param name="theParams"></param>
        public void CopyParameters(ISearchParameters theParams) {
            for (IEnumerator it = theParams.Parameters; it.MoveNext(); ) {
                // The cast requires SearchParameter instances; other ISearchParameter
                // implementations throw InvalidCastException.
                ISearchParameter param = new SearchParameter((SearchParameter)it.Current);
                this.theParams.Add(param.Name, param);
            }
        }
		/// <summary>
		/// let it throw exception when being asked for
		/// unknown property, such that problems are
		/// reported but not let in as defaults. </summary>
		/// <param name="name"> name of search parameter
		/// </param>
		public ISearchParameter GetParameter(string name)
		{
			ISearchParameter param = GetPossibleParameter(name);
			if (param == null)
			{
				throw new NoSuchParameterException(this + " was asked for unspecified parameter " + name);
			}
			return param;
		}

		/// <summary>
		/// Only used for internal operation, let the user check the SearchParameters content
		/// </summary>
		internal ISearchParameter GetPossibleParameter(string name)
		{
			// Null names are rejected up front, because a Hashtable lookup with a null key throws
			// ArgumentNullException.
			if (name == null)
				throw new NullReferenceException(this + " was asked for null parameter");
			return (ISearchParameter)theParams[name];
		}

		internal ISearchParameter GetPossibleParameter(BaseParameter param)
		{
			return GetPossibleParameter((param == null) ? null : param.ToString());
		}

		public ISearchParameter GetParameter(BaseParameter param)
		{
			return GetParameter((param == null) ? null : param.ToString());
		}

		public bool HasParameter(string name)
		{
			if (name == null)
				throw new NullReferenceException(this + " was asked for null name");
			return theParams.ContainsKey(name);
		}

		public bool HasParameter(BaseParameter param)
		{
			return HasParameter((param == null) ? null : param.ToString());
		}

		public int GetIntParameter(string name)
		{
			return GetParameter(name).IntValue;
		}

		public int GetIntParameter(BaseParameter param)
		{
			return GetIntParameter((param == null) ? null : param.ToString());
		}

		public bool GetBoolParameter(string name)
		{
			return GetParameter(name).BoolValue;
		}

		public bool GetBoolParameter(BaseParameter param)
		{
			return GetBoolParameter((param == null) ? null : param.ToString());
		}

		public string GetStringParameter(string name)
		{
			return GetParameter(name).StringValue;
		}

		public string GetStringParameter(BaseParameter param)
		{
			return GetStringParameter((param == null) ? null : param.ToString());
		}

		private bool Enabled(BaseParameter par)
		{
			return Enabled(par.ToString());
		}

		private bool Enabled(string name)
		{
			try
			{
				// A parameter that is absent counts as disabled rather than an error. A present
				// but non-bool parameter throws ParameterTypeException, which the catch does not
				// handle.
				return HasParameter(name) && GetBoolParameter(name);
			}
			catch (NoSuchParameterException e)
			{
				throw new ParameterException(this + " claimed to have parameter "
						+ name + ", yet GetBoolParameter(\n" + name + "\n) threw " +
						e.Message, e);
			}
		}

        public bool IsCollapsingEnabled() {
            return Enabled(BaseParameter.COLLAPSING);
        }
		public bool IsClusteringEnabled() {
            return Enabled(BaseParameter.CLUSTERING);
		}
		public bool IgnoreClusterMembers() {
            return Enabled(BaseParameter.CLU_IGNOREMEMBERS);
		}
		public bool IsSpellcheckEnabled() {
			return Enabled(BaseParameter.SPELLCHECK);
		}
		public bool IsPropernameEnabled() {
			// True if any of the five propername parameters is enabled.
			return Enabled(BaseParameter.PROPERNAME1)
				|| Enabled(BaseParameter.PROPERNAME2)
				|| Enabled(BaseParameter.PROPERNAME3)
				|| Enabled(BaseParameter.PROPERNAME4)
				|| Enabled(BaseParameter.PROPERNAME5);
		}
        public bool IsLemmatizeEnabled() {
            return Enabled(BaseParameter.LEMMATIZE);
        }

        public bool IsQueryProtected() {
            return Enabled(qtf_protectquery);
        }

		public override string ToString()
		{
            StringBuilder b = new StringBuilder();
            bool first = true;
            IEnumerator it = this.Parameters;
            while (it.MoveNext()) {
                ISearchParameter sp = (ISearchParameter)it.Current;
                if (first)
                    first = false;
                else
                    b.Append(", ");
                b.Append(sp.ToString());
            }
            return b.ToString();
		}

		public override bool Equals(object obj)
		{
			// Two instances are equal when they hold equal parameters under the same names.
			return this == obj || obj != null && obj is SearchParameters && SameParams(((SearchParameters)obj).theParams);
		}

		private bool SameParams(Hashtable other)
		{
			if (other.Count != theParams.Count)
				return false;
			foreach (DictionaryEntry entry in theParams)
				if (!entry.Value.Equals(other[entry.Key]))
					return false;
			return true;
		}
	}
}
