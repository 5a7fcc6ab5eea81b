using System;

namespace no.fast.ds.search
{
    /// <summary>
    /// The base type for errors in building or running a query.
    /// </summary>
    public class QueryException : no.fast.ds.common.FastException
    {
        internal QueryException()
            : base()
        {
        }

        internal QueryException(string message)
            : base(message)
        {
        }

        internal QueryException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    /// <summary>
    /// A query error raised by a modifier.
    /// </summary>
    public class ModifierException : QueryException
    {
        /// <summary>Constructor for the modifier exception. Only to be
        /// called from within the API.</summary>
        internal ModifierException()
            : base()
        {
        }

        /// <summary>Constructor for the modifier exception
        /// specifying the message. Only to be called from within
        /// the API.</summary>
        internal ModifierException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor for the modifier exception
        /// specifying the message and the inner exception. Only
        /// to be called from within the API.</summary>
        internal ModifierException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    /// <summary>
    /// A modifier error raised when the modifier is detached.
    /// </summary>
    public class ModifierDetachedException : ModifierException
    {
        /// <summary>Constructor for the modifier exception. Only to be
        /// called from within the API.</summary>
        internal ModifierDetachedException()
            : base()
        {
        }

        /// <summary>Constructor for the modifier exception
        /// specifying the message. Only to be called from within
        /// the API.</summary>
        internal ModifierDetachedException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor for the modifier exception
        /// specifying the message and the inner exception. Only
        /// to be called from within the API.</summary>
        internal ModifierDetachedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
