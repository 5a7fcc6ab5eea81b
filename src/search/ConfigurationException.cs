using System;

namespace no.fast.ds.search
{
    /// <summary>
    /// Raised when the search engine factory cannot be found or instantiated.
    /// </summary>
    public class ConfigurationException : no.fast.ds.common.FastException
    {
        /// <summary>Constructor for the configuration exception. Only to be
        /// called from within the API.</summary>
        internal ConfigurationException() :
            base()
        {
        }

        /// <summary>Constructor for the configuration exception
        /// specifying the message. Only to be called from within
        /// the API.</summary>
        internal ConfigurationException(string message) :
            base(message)
        {
        }

        /// <summary>Constructor for the configuration exception
        /// specifying the message and the inner exception. Only
        /// to be called from within the API.</summary>
        internal ConfigurationException(string message, Exception inner) :
            base(message, inner)
        {
        }
    }

}
