using System;
using System.Collections;


namespace no.fast.ds.search
{
	/// <summary>
	/// A <em>navigation</em> (i.e. a group of adjustment groups) that belongs to a
	/// query result and allows for updating queries from a navigator modifier.
	/// <p></p>
	/// <h1>Usage Example</h1>
	/// Example showing how a server side module can use the navigation API to process
	/// a user's search query with drill-down query refinement. The Example is based on what
	/// was written in <see cref="IQuery">IQuery</see> Example.
	/// <p></p>
	/// This is an extract from a web application class.<p></p>
	/// Two relevant methods called below from the web application class:<br>
	/// 1) one for creating regular search results (objQueryResult = search(urlQuery))<br>
	/// 2) one for creating a result from adjusted queries (objQueryResult = navigate(query, attr, navigatorName))<br>
	/// <pre>
	/// // object variables
	/// IQueryResult objQueryResult;
	/// // instance variables
	/// protected int m_startUrl;
	/// protected int m_res;
	/// protected String m_lang;
	/// // URL parameter variables (one can do this in other ways)
	/// String urlQuery;          // query term
	/// String urlLang;           // a ui parameter
	/// String urlRes;            // a ui parameter
	/// // Example code for query refinement (Drill down navigation)
	/// String cmdAdjust;         // refinement action "ADD", "REMOVE", "REPLACE"
	/// String cmdAttribute;      // modifier name   
	/// String cmdFilter;         // modifier attaribute
	/// String cmdDefFilter;      // navigator default name ("f.pa", "f.ad",...)
	/// </pre>
	/// Retrieving GET variables<br>
	/// <pre>
	/// urlQuery = request.getParameter("query");
	/// urlLang = request.getParameter("filter");
	/// urlRes = request.getParameter("res");
	/// </pre>
	/// <p>
	/// This method is responsible for querying the search server through DS API.<br>
	/// The method is called the first time a web request is made when a user has
	/// submitted a query.
	/// </p>
	/// <pre>
	/// public void search(String query) {
	/// 
	///   m_logger.debug("Search string from user: [" + query + "]");
	///   try {
	///     objQuery = new Query().createFromString(query);
	///     objQuery.setParameter("numdocs", m_nNumDocs);
	///     objQuery.setEncoding("UTF-8");
	///     objQuery.setLanguage(m_lang);
	///     objQuery.setDataSet(m_res);
	///     objQuery.setQueryProtect("1");
	///     objQuery.setParameter("offset", m_startUrl - 1);
	///     objNavigation = Navigation.create();
	///     
	///	//Add the navigators to the navigation request
	///     objNavigation.add(objQueryResult.getNavigator("f.ad"));
	///     objNavigation.add(objQueryResult.getNavigator("f.pa"));
	///     
	///     objResult = objQueryResult.getResult();
	///     
	///   } catch (Exception e) {
	///     objResult = null;
	///     m_logger.warn(new LogMsg("Search engine error when searching for query ["
	///			+ query + "]: ", e), logger.CRITICAL);
	///   }
	/// }
	/// </pre>
	/// <p>
	/// This code is responsible for adjusting the query due to user input, passed
	/// through HTTP GET variables.
	/// </p>
	/// <pre>
	///   userQuery = request.getParameter("query");
	///   if (request.getParameter("refine") != null && queryResult != null) {               
	///        cmdAdjust = request.getParameter("refine");
	///        
	///        cmdAttribute = request.getParameter("attr");
	///        cmdFilter = request.getParameter("filter");
	///        // Test for correct parameter format
	///        cmdDefFilter = "f." + request.getParameter("fn");
	///        if ( cmdAdjust.equals("ADD") || cmdAdjust.equals("REMOVE") ||
	///             cmdAdjust.equals("REPLACE")){
	///             
	///             inavigator = queryResult.getNavigator(cmdDefFilter);
	///             objAttribute = queryResult.getAttributeByAttributeName(cmdAttribute);
	///             Modifier modifyattrfilter = inavigator.getModifier(cmdFilter);
	///                 
	///	//If desired modifierr is found: use the Navigation multi inclusive
	///	//alternative: getNavigator() to get a single navigator
	///             if (modifyattrfilter != null && objAttribute != null ){
	///                 if ("ADD".equals(cmdAdjust) || "REPLACE".equals(cmdAdjust)) {
	///                     objAdjustmentgroup = objQueryResult.getNavigation().getGroup(
	///				objQueryResult.getNavigator(cmdDefFilter));
	///                     
	///	//Add new modifier to the navigator. Existing modifiers can also be
	///	//replaced value
	///                     objAdjustmentgroup.add(NavigatorModify.VALUE, modifyattrfilter);
	///                 }
	///                    
	///	//If remove
	///                 else {
	///                     objQueryResult.getNavigation().getGroup(
	///				queryResult.getNavigator(cmdDefFilter)).remove(modifyattrfilter);
	///                 }
	///             }
	///             
	///	//Evaluate query against search server
	///	//On the ways from navigate(), the query is checked whether it is
	///	//requested again due to user actions
	///             if(objAdjustmentgroup != null &&
	///	(cmdAdjust.equals("ADD") || cmdAdjust.equals("REPLACE"))){
	///                 objQueryResult = navigate(userQuery, objAttribute.getName(),
	///			objAdjustmentgroup.getNavigator().name());
	///             }
	///             else{}
	///                 objQueryResult = navigate(userQuery);
	///         }
	///   }
	///   else objQueryResult = search(userQuery);
	///   request.setAttribute("queryResult", objQueryResult);
	/// </pre>
	/// <p>
	/// Examples of methods used for navigating through already attained
	/// query results. The adjustments have been made in the previous code.
	/// </p>
	/// <pre>
	/// //The specified parameters have already been set.
	/// public IQueryResult navigate(string query) {
	///   objSearchParameters.setParameter(SearchParAttr.NUMDOCS, m_nNumDocs);
	///   objSearchParameters.setEncoding("UTF-8");
	///   objSearchParameters.setLanguage(m_lang);
	///   objSearchParameters.setDataSet(m_res);
	///   objSearchParameters.setQueryProtect(true);
	///   objSearchParameters.setParameter(SearchParAttr.OFFSET, m_startUrl - 1);
	///
	///   objFastSearchEngine = m_objSearchEngine;
	///   objCluster = m_objClusterInfo;
	///
	///   // Creates a navigated query from the existing NavigatedQuery object 
	///   // which includes the previous navigation adjustments
	///	IQuery  objNavQuery = objNavigation.createNavigatedQuery(
	///		objQueryFactory.createQuery(query, objSearchParameters));
	///		
	///   // Submits navigation and returns the query result to the application
	///   return objRetval = objFastSearchEngine.search(objNavQuery);
	/// }
	/// //Typed Qualifier is used for appending comercial terms
	/// public IQueryResult navigate(string query, String qualifier){
	///   objSearchParameters.setParameter(SearchParAttr.NUMDOCS, m_nNumDocs);
	///   objSearchParameters.setEncoding("UTF-8");
	///   objSearchParameters.setLanguage(m_lang);
	///   objSearchParameters.setDataSet(m_res);
	///   objSearchParameters.setQueryProtect(true);
	///   objSearchParameters.setParameter(SearchParAttr.OFFSET, m_startUrl - 1);
	///   objCluster = m_objClusterInfo;
	///   
	///   RankProfile rProf;
	///   if (!"ht".equals(qualifier))
	///     rProf = objCluster.getRankProfile(
	///	no.fast.ds.config.RankProfileUnit.ALLDOCUMENTS);
	///   else 
	///     rProf = objCluster.getRankProfile(
	///	no.fast.ds.config.RankProfileUnit.PRIMARYDOCUMENTS);
	///     
	///   objNavQuery = objQuery.withTyped(qualifier);
	///   objNavSearchParams.setParameter(objNavQuery.getParameter(
	///     SearchParTypeValue.RANKPROFILE));
	///   
	///   objSearchParameters.setParameter(new NumberParSearchParType(
	///	SearchParTypeAttr.RANKPROFILE, rProf.getID()));
	///	
	///   objFastSearchEngine = m_objSearchEngine;
	///   objNavigation = objQueryResult.getNavigation();
	///   // Does navigation on the typed query an submits it to search server
	///   objQueryResult = objFastSearchEngine.search(objNavigation.createNavigatedQuery(
	///	objFastSearchEngine.getQueryFactory().createQuery(objNavQuery.getQueryString(),
	///		objNavSearchParams)));
	///		
	///   return objQueryResult;
	/// }
	/// 	// Navigation through a query where the adjustment has been made upon a specific modifier value
	///public IQueryResult navigate(string query, String attr, String navigatorName) {
	///   searchParameters.setParameter(SearchParAttr.NUMDOCS, m_nNumDocs);
	///   searchParameters.setEncoding("UTF-8");
	///   searchParameters.setLanguage(m_lang);
	///   searchParameters.setDataSet(m_res);
	///   searchParameters.setQueryProtect(true);
	///   searchParameters.setParameter(SearchParAttr.OFFSET, m_startUrl - 1);
	///
	///   fastSearchEngine = m_objSearchEngine;
	///   cluster = m_objClusterInfo;
	///
	///   // Creates a navigated query (from the existing NavigatedQuery object 
	///   // which includes the previous navigation adjustments)
	///	IQuery navQuery = objNavigation.createNavigatedQuery(
	///		queryFactory.createQuery(query, searchParameters));
	///		
	///   // Submits navigation and returns the query result to the application
	///	objRetval = fastSearchEngine.search(navQuery);
	///		
	///   // Iterates through all the documents and sets the document
	///   for (int i = 0 ; i < objRetval.getDocCount() ; i++){		
	///	objRetval.getDocument(i).set(i, attr, objRetval.getDocument(i).getSummaryField(attr));					
	///   }
	///   return objRetval;
	/// }
	/// </pre>
	/// </summary>
	public interface INavigation
	{
		/// <summary>
		/// Adds a new adjustment group based on the given navigator. If this navigation
		/// already contains one or more adjustment groups having the same navigator as
		/// this new adjustment group, their indexes will increase to make room for the
		/// new group.
		/// </summary>
		/// <param name="navigator"></param>
		/// <returns>The newly created adjustment group.</returns>
		IAdjustmentGroup Add(INavigator navigator);

		/// <summary>
		/// Returns an array because one navigator can back several adjustment groups (see Add).
		/// </summary>
		IAdjustmentGroup[] GetGroups(INavigator navigator);
			
		/// <summary>
		/// Same lookup as above, by navigator name instead of navigator object.
		/// </summary>
		IAdjustmentGroup[] GetGroups(string navigatorName);

		/// <summary>
		/// n picks one of the groups that share this navigator.
		/// </summary>
		IAdjustmentGroup GetGroup(INavigator navigator,int n);
			
		/// <summary>
		/// Same as the indexed overload, without choosing an index.
		/// </summary>
		IAdjustmentGroup GetGroup(INavigator navigator);

		/// <summary>
		/// Name-based form of GetGroup(INavigator, int).
		/// </summary>
		IAdjustmentGroup GetGroup(string navigatorName, int n);
			
		IAdjustmentGroup GetGroup(string navigatorName);

		/// <summary>
		/// Removes a single group. The Remove(INavigator) and Remove(string) overloads take every
		/// group for a navigator.
		/// </summary>
		void Remove(IAdjustmentGroup group);
			
		/// <summary>
		/// Walks all adjustment groups. The overloads below walk only those for one navigator.
		/// </summary>
		System.Collections.IEnumerator Iterator();

		System.Collections.IEnumerator Iterator(INavigator navigator);
			
		System.Collections.IEnumerator Iterator(string navigatorName);

		/// <summary>
		/// Counts every group. The overloads count only one navigator's groups.
		/// </summary>
		int Size();

		int Size(INavigator navigator);
			
		int Size(string navigatorName);

		/// <summary>
		/// Drops all groups built on this navigator, not just one.
		/// </summary>
		void Remove(INavigator navigator);
			
		void Remove(string navigatorName);

		/// <summary>
		/// Removes every adjustment group from this navigation.
		/// </summary>
		void Clear();

		/// <summary>
		/// Builds a query from the given original with this navigation's adjustments applied.
		/// </summary>
		IQuery CreateNavigatedQuery(IQuery original);
			
		/// <summary>
		/// Same as above, but with no original query passed in.
		/// </summary>
		IQuery CreateNavigatedQuery();
	}
}
