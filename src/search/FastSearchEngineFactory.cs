/*
 * Creates an IFastSearchEngineFactory by reflection from a type name. The name is the built-in
 * default, the "fastsearchenginefactory" application setting, or one passed by the caller. The
 * type is resolved with Type.GetType and built through its public parameterless constructor. Each
 * failure reaches the caller as a ConfigurationException carrying the type name.
 */
using System;
using System.Configuration;

namespace no.fast.ds.search
{
    public class FastSearchEngineFactory
    {
        private const string CLASS_NAME = "no.fast.ds.search.http.HttpSearchEngineFactory";
        private const string propName = "fastsearchenginefactory";

        /// <summary>
        /// Create an instance of the default search engine factory
        /// </summary>
        /// <returns></returns>
        public static IFastSearchEngineFactory NewInstance()
        {
            return CreateInstance(CLASS_NAME);
        }

        /// <summary>
        /// Create an instance using explicit configuration.
        /// </summary>
        /// <param name="properties"></param>
        public static IFastSearchEngineFactory NewInstance(AppSettingsReader properties)
        {
            // AppSettingsReader.GetValue throws when the key is absent, which falls back to the
            // default as a null value does.
            string className = null;
            try
            {
                className = (string)properties.GetValue(propName, typeof (string));
            }
            catch (InvalidOperationException)
            {
            }
            if (className == null)
                className = CLASS_NAME;
            return CreateInstance(className);
        }

        public static IFastSearchEngineFactory NewInstance(string factoryClassName)
        {
            return CreateInstance(factoryClassName);
        }

        private static IFastSearchEngineFactory CreateInstance(string className)
        {
            try
            {
                // Type.GetType returns null for an unknown name, and Activator then throws
                // ArgumentNullException, which the last catch reports as "Failed to instantiate".
                // Without an assembly-qualified name, only the calling assembly and mscorlib are
                // searched.
                Type factoryClass = Type.GetType(className);
                return (IFastSearchEngineFactory) Activator.CreateInstance(factoryClass);
            }
            catch (TypeLoadException tlex)
            {
                throw new ConfigurationException("Could not find factory class " + className + ". Exception was: " + tlex);
            }
            catch (TypeInitializationException tiex)
            {
                throw new ConfigurationException("Failed to instantiate factory " + className + ". Exception was: " + tiex);
            }
            catch (UnauthorizedAccessException uaex)
            {
                throw new ConfigurationException("Got illegal access while instantiating " + className + ". Exception was: " + uaex);
            }
            catch (Exception t)
            {
                // The general handler comes last because C# rejects a catch for a base type placed
                // before its derived types. It also handles the InvalidCastException raised when
                // the type does not implement IFastSearchEngineFactory.
                throw new ConfigurationException("Failed to instantiate factory " + className + ". Exception was: " + t.Message, t);
            }
        }
    }

}
