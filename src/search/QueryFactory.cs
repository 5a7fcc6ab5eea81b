using System;
using System.Configuration;

namespace no.fast.ds.search
{
	/// <summary> A factory for creating queries. A query may be more simple than just one
	/// <tt>String</tt> representing search phrases or more advanced, having
	/// <tt>Parameter</tt>s associated which controls the query in detail.
	/// <br>
	/// 
	/// <p>
	/// <b>Note the difference between <tt>Parameter</tt>s and <tt>ManagementParameter</tt>s.</b> Some of the <tt>Parameter</tt>s will NOT be
	/// passed to the Search Engine, e.g. those that controls the management
	/// part in this client-API. They're in the
	/// {@link no.fast.ds.management.ManagementParameter ManagementParameter}
	/// subclass of <tt>Parameter</tt>.
	/// </p>
	/// 
	/// </summary>
	/// <seealso cref="Query">
	/// </seealso>
	public class QueryFactory : AbstractQueryFactory
	{
		private const System.String className = "no.fast.ds.search.QueryFactory";
		private const System.String propName = "queryfactory";
		
		/// <summary> Creates an empty <tt>Query</tt>.</summary>
		/// <returns> a new, empty query.
		/// </returns>
		public static IQueryFactory NewInstance()
		{
			return CreateInstance(className);
		}

        /// <summary>
        /// Creates an empty <tt>IQueryFactory</tt>.
        /// 
        /// </summary>
        /// <param name="properties">application settings that hold the factory class name
        /// under the key <code>queryfactory</code>
        /// </param>
        /// <returns> a new, empty queryfactory.
        /// </returns>
        public static IQueryFactory NewInstance(System.Configuration.AppSettingsReader properties)
		{
			// A configured class name overrides the default. A missing key or a null value falls
			// back to this QueryFactory; GetValue throws for a missing key.
			System.String factoryClassName = null;
			try
			{
				factoryClassName = (System.String) properties.GetValue(propName, typeof(System.String));
			}
			catch (System.InvalidOperationException)
			{
			}
			if (factoryClassName == null)
				factoryClassName = className;
			
			return CreateInstance(factoryClassName);
		}

        /// <summary>
        /// Creates an empty <tt>IQueryFactory</tt>.
        /// 
        /// </summary>
        /// <param name="factoryClassName">name of the factory to create
        /// </param>
        /// <returns> a new, empty queryfactory.
        /// </returns>
        public static IQueryFactory NewInstance(System.String factoryClassName)
		{
			return CreateInstance(factoryClassName);
		}

		/// <summary>
		/// The name must be resolvable by Type.GetType. An unknown name yields a null type, and
		/// that failure, like a type that is not an IQueryFactory, ends up in the general catch.
		/// Every failure is rethrown as ConfigurationException with the original as inner
		/// exception.
		/// </summary>
		private static IQueryFactory CreateInstance(System.String className)
		{
			System.Object o;
			try
			{
				System.Type t = System.Type.GetType(className);
				// The type needs a public parameterless constructor for Activator.CreateInstance
				// to build it.
				o = (IQueryFactory) System.Activator.CreateInstance(t);
			}
			catch (System.TypeLoadException e)
			{
                throw new ConfigurationException("Could not find factory class " + className + ". Exception was: " + e, e);
			}
			catch (System.TypeInitializationException e)
			{
				throw new ConfigurationException("Failed to instantiate factory " + className + ". Exception was: " + e, e);
			}
			catch (System.UnauthorizedAccessException e)
			{
				throw new ConfigurationException("Got illegal access while instantiating " + className + ". Exception was: " + e, e);
			}
			catch (System.Exception e)
			{
				throw new ConfigurationException("Failed to instantiate factory " + className + ". Exception was: " + e, e);
			}
			return (IQueryFactory) o;
		}
	}
}
