using System;
using no.fast.ds.common;

namespace no.fast.ds.search
{
	/// <summary> Indicates a problem regarding threads used in searching.
	/// 
	/// It may also indiciate a search problem , such as a problem connecting
	/// the DSAPI.NET instance with the search engine or problem communicating
	/// with any of the directed searchnodes.
	/// 
	/// </summary>
	public class ParallelException : FastException
	{
        /// <summary>
        /// This is thrown for a full query queue and for failed waits. Worker threads also store it
        /// in a StateInfo instead of letting it escape.
        /// </summary>
        internal ParallelException() : base()
        {
        }
        internal ParallelException(string message) : base(message)
        {
        }
        internal ParallelException(string message, System.Exception inner) : base(message, inner)
        {
        }

    }
}
