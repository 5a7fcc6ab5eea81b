using System;
namespace no.fast.ds.search
{
	[Serializable]
	public sealed class SearchParameter:ISearchParameter
	{
		private SearchParType type;
		[NonSerialized]
		private BaseParameter param;
		private string name;
		private string theNamespace;
		private string theValue;
		private int code;

		public BaseParameter BaseParameter
		{
			get
			{
				// Resolved lazily by name because the field is not serialized, so it is rebuilt
				// after deserialization.
				if (param == null)
					param = BaseParameter.Get(this.name);
				return param;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
		}
		public string Namespace
		{
			get
			{
				return this.theNamespace;
			}
		}
		public SearchParType Type
		{
			get
			{
				return this.type;
			}
		}
		public string StringValue
		{
			get
			{
				return theValue;
			}
			set
			{
				if (this.type != SearchParType.STRING)
					throw new ParameterTypeException(this + " has no string value");
				this.theValue = value;
			}
		}

		public int IntValue
		{
			get
			{
				if (this.type != SearchParType.INT)
					throw new ParameterTypeException(this + " has no int value");
				// The value is stored as text and parsed on every read, so a malformed string
				// throws here rather than at construction.
				return int.Parse(this.theValue);
			}
			set
			{
				if (this.type != SearchParType.INT)
					throw new ParameterTypeException(this + " has no int value");
				this.theValue = value.ToString();
			}
		}

		public bool BoolValue
		{
			get
			{
				if (this.type != SearchParType.BOOL)
					throw new ParameterTypeException(this + " has no bool value");
				return Boolean.Parse(theValue);
			}
			set
			{
				if (this.type != SearchParType.BOOL)
					throw new ParameterTypeException(this + " has no bool value");
				this.theValue = value.ToString();
			}
		}

		/// <param name="type"> the type of the parameter (may be null if param is given) </param>
		/// <param name="param"> an object representing the parameter (may be null) </param>
		/// <param name="name"> the name of the parameter (may be null) </param>
		/// <param name="theNamespace"> the namespace of the parameter, if any </param>
		/// <param name="theValue"> the value of the parameter </param>
		public SearchParameter(SearchParType type, BaseParameter param, string name, string theNamespace, string theValue)
		{
			// An explicit type wins over the type of param; either one is required.
			if (type == null && param == null)
				throw new System.ArgumentException(this + " got null type");
			this.type = type == null ? param.Type : type;
			if (name == null && param == null)
				throw new System.ArgumentException(this + " got null name");
			// When no name is given, the name comes from param.ToString(), which is also the
			// lookup key used by BaseParameter.Get.
			this.name = name == null ? param.ToString() : name;
			this.param = param;
			if (theValue == null)
				throw new System.ArgumentException(this + " got null value");
			this.theValue = theValue;
			this.theNamespace = theNamespace;
		}

		public override string ToString()
		{
			return type + "[" + name + "=" + theValue + "]";
		}

		/// <summary>
		/// The hash is cached after first use and mixes name, value, type and namespace. A computed
		/// hash of 0 is recomputed each time. The fields are not readonly, but only the typed
		/// setters change theValue, and a change made after hashing leaves the cached code stale.
		/// </summary>
		public override int GetHashCode()
		{
			if (code == 0)
			{
				int h = 17;
				h = h + 19 * name.GetHashCode();
				h = h + 23 * theValue.GetHashCode();
				h = h + 29 * type.GetHashCode();
				if (theNamespace != null)
					h = h + theNamespace.GetHashCode();
				code = h;
			}
			return code;
		}

		public override bool Equals(object o)
		{
			if (this == o)
				return true;
			else if (!(o is SearchParameter))
				return false;
			SearchParameter p2 = (SearchParameter)o;
			// Type is compared by reference, which matches the instance-identity equality of
			// SearchParType.
			return ((p2.type == type) && p2.name.Equals(name) &&
							p2.theValue.Equals(theValue) &&
						(p2.theNamespace == null ? theNamespace == null :
						p2.theNamespace.Equals(theNamespace)));
		}

		/// <summary>
		/// Copying constructor, aka. copy constructor. </summary>
		/// <param name="original"> the SearchParameter to copy </param>
		internal SearchParameter(ISearchParameter original) : this(original.Type, original.BaseParameter, original.Name, original.Namespace, original.StringValue)
		{
		}

		/// <summary>
		/// Combined Constructor. Keeps care of user granularies.
		/// </summary>
		/// <param name="par"> a BaseParameter instance </param>
		/// <param name="theNamespace"> the namespace of the parameter </param>
		/// <param name="theValue"> the value of the parameter </param>
		internal SearchParameter(BaseParameter par, string theNamespace, string theValue) : this(SearchParType.STRING, par, null, theNamespace, theValue)
		{
		}
		internal SearchParameter(BaseParameter par, string theNamespace, int theValue) : this(SearchParType.INT, par, null, theNamespace, theValue.ToString())
		{
		}
		internal SearchParameter(BaseParameter par, string theNamespace, bool theValue) : this(SearchParType.BOOL, par, null, theNamespace, theValue.ToString())
		{
		}

		/// <summary>
		/// Combined Constructor. Keeps care of user granularies.
		/// </summary>
		/// <param name="name"> the name of the parameter </param>
		/// <param name="theNamespace"> the namespace of the parameter </param>
		/// <param name="theValue"> the value of the parameter </param>
		internal SearchParameter(string name, string theNamespace, string theValue) : this(SearchParType.STRING, null, name, theNamespace, theValue)
		{
		}
		internal SearchParameter(string name, string theNamespace, int theValue) : this(SearchParType.INT, null, name, theNamespace, theValue.ToString())
		{
		}
		internal SearchParameter(string name, string theNamespace, bool theValue) : this(SearchParType.BOOL, null, name, theNamespace, theValue.ToString())
		{
		}

		/// <summary>
		/// Convenience constructor. 
		/// </summary>
		/// <param name="par"> a BaseParameter instance </param>
		/// <param name="theValue"> the value of the parameter </param>
		public SearchParameter(BaseParameter par, string theValue) : this(SearchParType.STRING, par, null, null, theValue)
		{
		}
		public SearchParameter(BaseParameter par, int theValue) : this(SearchParType.INT, par, null, null, theValue.ToString())
		{
		}
		public SearchParameter(BaseParameter par, bool theValue) : this(SearchParType.BOOL, par, null, null, theValue.ToString())
		{
		}

		/// <summary>
		/// Convenience constructor. 
		/// </summary>
		/// <param name="name"> the name of the parameter </param>
		/// <param name="theValue"> the value of the parameter </param>
		public SearchParameter(string name, string theValue) : this(SearchParType.STRING, null, name, null, theValue)
		{
		}
		public SearchParameter(string name, int theValue) : this(SearchParType.INT, null, name, null, theValue.ToString())
		{
		}
		public SearchParameter(string name, bool theValue) : this(SearchParType.BOOL, null, name, null, theValue.ToString())
		{
		}
	}
}
