/*
 * Holds one query's progress inside ParallelSearchHandler: its id, the query until a worker runs
 * it, and then the result or error with its queue and ready times.
 */
using System;

namespace no.fast.ds.search
{
    internal class StateInfo
    {
        // Member variables
        private IQuery _query;
        private long _id;
        /// <summary>
        /// Stays null when the search failed, so GetResult then returns null.
        /// </summary>
        private IQueryResult _result = null;
        /// <summary>
        /// Set from a SearchEngineException's type and null after a success.
        /// </summary>
        private ErrorType _errorType = null;
        private System.Exception _innerException = null;
        private DateTime _resultQueued;
        /// <summary>
        /// Set when a worker stores the entry; a sweep removes entries older than its discard
        /// limit.
        /// </summary>
        private DateTime _resultReady;

        // Constructors
        internal StateInfo(IQuery query, long id)
        {
            _query = query;
            _id = id;
        }

        // Properties
        internal IQuery query
        {
            get { return _query; }
            set { _query = value; }
        }

        internal IQueryResult result
        {
            get { return _result; }
            set { _result = value; }
        }

        internal long id
        {
            get { return _id; }
        }

        internal ErrorType errorType
        {
            get { return _errorType; }
            set { _errorType = value; }
        }

        internal System.Exception InnerException
        {
            get { return _innerException; }
            set { _innerException = value; }
        }

        internal DateTime resultReady
        {
            get { return _resultReady; }
            set { _resultReady = value; }
        }

        internal DateTime resultQueued
        {
            get { return _resultQueued; }
            set { _resultQueued = value; }
        }
	}
}
