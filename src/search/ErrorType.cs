/*
 * Implements a fixed set of error kinds as shared instances, each with a name, a description and
 * an ordinal taken from a static counter at construction. The four public statics receive ordinals
 * in declaration order, and PRIVATE_VALUES lists them in that same order. ReadResolve maps an
 * ordinal back to the shared instance, and equality is reference identity.
 */
using System;
using System.Collections;

namespace no.fast.ds.search
{
    /// <summary>
    /// Strict types. 
    /// </summary>
    public sealed class ErrorType
    {
        /// <summary>
        /// Declared before the static instances so it is already 0 when their constructors run,
        /// since static field initializers run in textual order.
        /// </summary>
        private static int nextOrdinal = 0;

        public static ErrorType TIMEOUT = new ErrorType("TIMEOUT", "A query was not completed within the timeout specified by the search parameter 'timeout'");
        public static ErrorType NO_SUCH_RESULT = new ErrorType("NO_SUCH_RESULT", "There exists no search result with the given ID. This could simply be that it hasn't finished yet");
        public static ErrorType SOCKET_EXCEPTION = new ErrorType("SOCKET_EXCEPTION", "A System.Net.Sockets.SocketException occurred. Are you using too many threads?");
        public static ErrorType UNKNOWN = new ErrorType("UNKNOWN", "An unknown error has occurred");

        /* private members for implementation of "typesafe enum" pattern */
        private int ordinal;
        private string name;
        private string description;


        public string Name
        {
            get
            {
                return name;
            }
        }
        public string Description
        {
            get
            {
                return description;
            }
        }

        /// <summary>Constructor for the ErrorType class.</summary>
        /// <param name="name">the name of the type</param>
        public ErrorType(string name)
        {
            InitBlock();
            this.name = name;
        }

        public ErrorType(string name, string description)
        {
            InitBlock();
            this.name = name;
            this.description = description;
        }

        private void InitBlock()
        {
            // Every constructor call takes the next ordinal, including objects made through the
            // public constructors after the four statics; those get 4 and up, which PRIVATE_VALUES
            // has no slot for.
            ordinal = nextOrdinal++;
        }

        /// <summary>
        /// In the order of the ordinals: TIMEOUT is 0, NO_SUCH_RESULT 1, SOCKET_EXCEPTION 2 and
        /// UNKNOWN 3.
        /// </summary>
        private static ErrorType[] PRIVATE_VALUES = new ErrorType[]{TIMEOUT, NO_SUCH_RESULT, SOCKET_EXCEPTION, UNKNOWN};

        /// <summary>
        /// Returns a new list on each call, so callers can change it without affecting
        /// PRIVATE_VALUES.
        /// </summary>
        public System.Collections.ArrayList Values
        {
            get
            {
                System.Collections.ArrayList values = new System.Collections.ArrayList(PRIVATE_VALUES.Length);
                for (System.Collections.IEnumerator iter = PRIVATE_VALUES.GetEnumerator(); iter.MoveNext(); )
                {
                    ErrorType errorType = (ErrorType)iter.Current;
                    values.Add(errorType);
                }

                return values;
            }

        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Defers to object, so two ErrorType objects are equal only when they are the same
        /// instance.
        /// </summary>
        public override bool Equals(object that)
        {
            return base.Equals(that);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Maps this object to the shared instance with the same ordinal.
        /// </summary>
        internal System.Object ReadResolve()
        {
            return PRIVATE_VALUES[ordinal];
        }
    }

}
