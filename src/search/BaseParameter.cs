/*
 * Defines the set of named search parameters as static instances, each with a value type, the
 * parameter name and a flag that marks it redundant on resubmission. Each constructor call takes
 * the next ordinal and records the instance in a shared name table, so Get can map a name back to
 * its definition. When two instances share a name, the one declared first stays in the table.
 * Equality is by reference, and the ordinal serves as the hash code.
 */
using System;
using System.Collections;

namespace no.fast.ds.search
{
  public sealed class BaseParameter
  {
	/// <summary>
	/// nextOrdinal and PARS must stay declared above every static instance: static initializers run
	/// in textual order and the constructor uses both, so PARS would still be null if it came
	/// later.
	/// </summary>
	private static int nextOrdinal = 0;

	/// <summary>
	/// Maps each name to the first instance constructed with it; as a plain Hashtable, its
	/// enumeration order is unspecified.
	/// </summary>
	private static Hashtable PARS = new Hashtable();

    public static BaseParameter SEARCH_TYPE = new BaseParameter(SearchParType.STRING, "type");
    public static BaseParameter QUERY = new BaseParameter(SearchParType.STRING, "query");

    public static BaseParameter HITS = new BaseParameter(SearchParType.STRING, "hits");
    public static BaseParameter RESUBMIT_HITS = new BaseParameter(SearchParType.STRING, "resubmithits");
    public static BaseParameter OFFSET = new BaseParameter(SearchParType.STRING, "offset");

    public static BaseParameter TIMEOUT = new BaseParameter(SearchParType.INT, "timeout");
    public static BaseParameter QUERY_ID = new BaseParameter(SearchParType.STRING, "queryid");
    public static BaseParameter FILTER = new BaseParameter(SearchParType.STRING, "filter");
    public static BaseParameter ENCODING = new BaseParameter(SearchParType.STRING,
        "encoding");
    public static BaseParameter LANGUAGE = new BaseParameter(SearchParType.STRING,
        "language");
    public static BaseParameter DATASET = new BaseParameter(SearchParType.INT, "dataset");
    public static BaseParameter RANK_PROFILE = new BaseParameter(SearchParType.INT,
        "ranking");
    public static BaseParameter RESUBMITFLAGS = new BaseParameter(SearchParType.INT,
        "resubmitflags");
    public static BaseParameter DUPREM_SLOT1 = new BaseParameter(SearchParType.STRING,
       "rff_ddr:slot1");
    public static BaseParameter DUPREM_SLOT2 = new BaseParameter(SearchParType.STRING,
      "rff_ddr:slot2");

    public static BaseParameter COLLAPSING = new BaseParameter(SearchParType.BOOL,
        "collapse");

    public static BaseParameter SPELL = new BaseParameter(SearchParType.STRING,
        "spell");
    /// <summary>
    /// Shares the name qtf_spellcheck with QTF_SPELLCHECK below; this one is registered first, so
    /// Get("qtf_spellcheck") returns SPELLCHECK.
    /// </summary>
    public static BaseParameter SPELLCHECK = new BaseParameter(SearchParType.BOOL, "qtf_spellcheck");
    
    public static BaseParameter QTF_SPELLCHECK = new BaseParameter(
        SearchParType.BOOL, "qtf_spellcheck");
    public static BaseParameter PROPERNAME1 = new BaseParameter(SearchParType.BOOL, "qtf_propername1");
    public static BaseParameter PROPERNAME2 = new BaseParameter(SearchParType.BOOL, "qtf_propername2");
    public static BaseParameter PROPERNAME3 = new BaseParameter(SearchParType.BOOL, "qtf_propername3");
    public static BaseParameter PROPERNAME4 = new BaseParameter(SearchParType.BOOL, "qtf_propername4");
    public static BaseParameter PROPERNAME5 = new BaseParameter(SearchParType.BOOL, "qtf_propername5");
    public static BaseParameter QTF_PROPERNAME = new BaseParameter(SearchParType.BOOL, "qtf_propername");
    /// <summary>
    /// Shares qtf_lemmatize with QTF_LEMMATIZE; Get returns LEMMATIZE, the one declared first.
    /// </summary>
    public static BaseParameter LEMMATIZE = new BaseParameter(SearchParType.BOOL, "qtf_lemmatize");
    public static BaseParameter QTF_LEMMATIZE = new BaseParameter(SearchParType.BOOL, "qtf_lemmatize");

    //security
    public static BaseParameter QTF_SECURITY_ENABLE = new BaseParameter(SearchParType.BOOL, "qtf_security:enable");
    public static BaseParameter QTF_SECURITY_UID = new BaseParameter(
        SearchParType.STRING, "qtf_security:uid");

    public static BaseParameter DATETIME = new BaseParameter(
        SearchParType.STRING, "qtf_freshnessboost:datetime");

    public static BaseParameter RPF_SECURITY_ENABLE = new BaseParameter(SearchParType.BOOL, "rpf_security:enable");
    public static BaseParameter RPF_SECURITY_UID = new BaseParameter(SearchParType.STRING, "rpf_security:uid");

    // clustering (local site only...)
    public static BaseParameter CLUSTERING = new BaseParameter(SearchParType.BOOL, "rpf_clustering:enabled", true);
    /// <summary>
    /// Like CLUSTERING above, passes true as the third argument, so
    /// HttpSearchEngine.GenerateRequest leaves it out of resubmission requests.
    /// </summary>
    public static BaseParameter CLU_OVERRIDEHITS = new BaseParameter(SearchParType.BOOL, "rpf_clustering:overridehits", true);
    public static BaseParameter CLU_ROOT = new BaseParameter(SearchParType.STRING, "rpf_clustering:root", true);
	/// <summary>
	/// When present and IgnoreClusterMembers() holds, GenerateRequest leaves CLU_OVERRIDEHITS out
	/// of the request.
	/// </summary>
	public static BaseParameter CLU_IGNOREMEMBERS = new BaseParameter(SearchParType.BOOL, "rpf_clustering:ignoremembers", false);

    public static BaseParameter PROXIMITYBOOST = new BaseParameter(SearchParType.BOOL, "rpf_proximityboost:enabled");
    public static BaseParameter PROXIMITYBOOST_THRESHOLD = new BaseParameter(SearchParType.INT, "rpf_proximityboost:threshold");
    public static BaseParameter PROXIMITYBOOST_HITS = new BaseParameter(SearchParType.INT, "rpf_proximityboost:hits");
    public static BaseParameter PROXIMITYBOOST_PARAMS = new BaseParameter(SearchParType.STRING, "juniper");
    
    // Generalisation from filter or advanced-pars...
    public static BaseParameter SIMILAR_TO = new BaseParameter(SearchParType.STRING, "similarto");
    public static BaseParameter SIMILAR_TYPE = new BaseParameter(SearchParType.STRING, "similartype");    

    public static BaseParameter SORTSIMILAR = new BaseParameter(SearchParType.BOOL, "rpf_sortsimilar:enabled");

    // result-page-pars:
    public static BaseParameter RESULT_VIEW = new BaseParameter(
        SearchParType.STRING, "resultview");
    public static BaseParameter SORT_BY = new BaseParameter(SearchParType.STRING, "sortby");
    public static BaseParameter SORT_DIRECTION = new BaseParameter(
        SearchParType.STRING, "sortdirection");
    /// <summary>
    /// Plain values for SORT_DIRECTION, not registered parameters.
    /// </summary>
    public const String ASCENDING = "ascending";
    public const String DESCENDING = "descending";
    public static BaseParameter NAVIGATION = new BaseParameter(SearchParType.BOOL, "rpf_navigation:enabled", true);
    public static BaseParameter NAVIGATIONS = new BaseParameter(
        SearchParType.STRING, "rpf_navigation:navigators");
    /// <summary>
    /// Internal, so code outside this assembly cannot reference the field, yet Get still returns
    /// the instance by name because the constructor registers it.
    /// </summary>
    internal static BaseParameter NAVIGATION_FILTERTERM = new BaseParameter(
        SearchParType.BOOL, "rpf_navigation:filterterm", true);
    public static BaseParameter NAVIGATION_RESULTVIEW = new BaseParameter(SearchParType.STRING, "rpf_navigation:resultview");
    public static BaseParameter NAVIGATION_HITS = new BaseParameter(
        SearchParType.STRING, "rpf_navigation:hits");
    public static BaseParameter NAVIGATION_DEEPHITS = new BaseParameter(SearchParType.STRING, "rpf_navigation:deephits");

    //pipeline settings
    public static BaseParameter QT_PIPELINE = new BaseParameter(SearchParType.STRING, "qtpipeline");
    public static BaseParameter RP_PIPELINE = new BaseParameter(SearchParType.STRING, "rppipeline");

    internal static BaseParameter VERSION = new BaseParameter(SearchParType.STRING,
        "version");

	private int ordinal;
	private string name;
    private SearchParType type;
    private bool resubmitRedundant;

	/// <summary>
	/// Takes the next counter value as this instance's ordinal, which GetHashCode returns; the
	/// counter advances on each construction, so distinct instances get distinct ordinals.
	/// </summary>
	private void InitBlock()
	{
		ordinal = nextOrdinal++;
	}

	  public SearchParType Type
	  {
		  get
		  {
			return type;
		  }
		  
	  }

	  /// <summary>
	  /// Exact, case-sensitive lookup; a name that no instance was constructed with gives null.
	  /// </summary>
	  public static BaseParameter Get(String name)
	  {
		return (BaseParameter)PARS[name];
	  }

	  /// <summary>
	  /// Yields DictionaryEntry items keyed by name, in Hashtable order rather than declaration
	  /// order.
	  /// </summary>
	  internal static IEnumerator Iterator()
	  {
		return PARS.GetEnumerator();
	  }

	  /// <summary>
	  /// True means GenerateRequest drops this parameter when it builds a resubmission request.
	  /// </summary>
	  public bool IsResubmitRedundant()
	  {
		return resubmitRedundant;
	  }

      /// <summary>
      /// Chains to the three-argument constructor with resubmitRedundant false.
      /// </summary>
      public BaseParameter(SearchParType type, string name)
          : this(type, name, false)
	{
		InitBlock();
	}

	public BaseParameter(SearchParType type, string name, bool resred)
	{
		InitBlock();
		this.type = type;
		this.name = name;
		this.resubmitRedundant = resred;
		// An instance whose name is already registered is still created and usable but is not
		// added, so Get keeps returning the earlier one.
		if (!PARS.ContainsKey(name))
			PARS.Add(name, this);
	}


	/// <summary>
	/// Reference equality from object: two instances with the same name and type are still unequal.
	/// </summary>
	public override bool Equals(object that) 
	{ // final
      return base.Equals(that);
    }

    /// <summary>
    /// Matches the reference-based Equals, since each instance holds its own ordinal.
    /// </summary>
    public override int GetHashCode() 
	{ // final
      return ordinal;
    }

    /// <summary>
    /// The bare name; HttpSearchEngine compares it with ISearchParameter.Name to recognize offset,
    /// hits and resubmithits.
    /// </summary>
    public override string ToString()
	{ // final
      return name;
    }
  }

}
