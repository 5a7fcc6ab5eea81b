using System;
using System.Collections;

namespace no.fast.ds.search
{
    /// <summary>
    /// FAST ESP navigator types
    /// </summary>
    /// <remarks>
    /// Navigator types tell the system what kind of data you have in that field. This will affect the end user interface, 
    /// which will allow the end users to better drill down and refine searches.
    /// <ul>
    /// <li>STRING - This is the more vanilla "text" type of field.</li>
    /// <li>VECTOR - This is used to unite multiple strings. </li>
    /// <li>INTEGER - This is a integer field.</li>
    /// <li>FIXEDPOINT - This is a "fixedpoint" field, i.e - field values with one (or more) decimals. The interpretation of such a field is limited.</li>
    /// <li>DISCRETENUMERIC - This is a "discrete numeric" field", useful for telling whether a document (for instance) is published in the last 30 days, the last 60 days, or the last 90 days.</li>
    /// <li>DOUBLE - This is a number field, where the values can be integers or doubles.</li>
    /// <li>DATETIME - This is a date-time value</li>
    /// </ul>
    /// </remarks>
    [Serializable]
    public sealed class NavigatorType : System.Runtime.Serialization.IObjectReference
    {
        /// <summary>
        /// Ordinals follow construction order. The static fields below are initialised in textual
        /// order, so INTEGER gets 0 and DATETIME gets 6, the same positions they hold in
        /// PRIVATE_VALUES.
        /// </summary>
        private void InitBlock()
        {
            ordinal = nextOrdinal++;
        }
        /// <seealso cref="NavigatorType"/>
        public static NavigatorType INTEGER = new NavigatorType("INTEGER", true);
        /// <seealso cref="NavigatorType"/>
        public static NavigatorType STRING = new NavigatorType("STRING", false);
        /// <seealso cref="NavigatorType"/>
        public static NavigatorType VECTOR = new NavigatorType("VECTOR", false);
        /// <seealso cref="NavigatorType"/>
        public static NavigatorType FIXEDPOINT = new NavigatorType("FIXEDPOINT", true);
        /// <seealso cref="NavigatorType"/>
        public static NavigatorType DISCRETENUMERIC = new NavigatorType("DISCRETENUMERIC", true);
		/// <seealso cref="NavigatorType"/>
		public static NavigatorType DOUBLE = new NavigatorType("DOUBLE", true);
		/// <seealso cref="NavigatorType"/>
		public static NavigatorType DATETIME = new NavigatorType("DATETIME", true);
		
        
#pragma warning disable
        private int ordinal ;
        private static int nextOrdinal;
        /// <summary>
        /// This must stay declared after the seven instances so that its initializer sees them
        /// already built. Its order must match their declaration order, because ReadResolve indexes
        /// it by ordinal.
        /// </summary>
        private static NavigatorType[] PRIVATE_VALUES= new NavigatorType[]{INTEGER, STRING, VECTOR, FIXEDPOINT, DISCRETENUMERIC,DOUBLE,DATETIME};
        private bool range;
        private static Hashtable VALUEMAP = new Hashtable();		
		/// <summary>
		/// Returns true if this NavigatorType supports ranged queries, see <see href="ds-java-manual.pdf">5.14 DS API Java guide</see>
		/// </summary>
		/// <returns>true if this NavigatorType supports ranged queries</returns>
		public bool IsRange()
        {
            return range;
        }
		/// <summary>
		/// Return a <code>String</code> representation of this NavigatorType
		/// </summary>
		/// <returns>the name of the NavigatorType</returns>
		public override string ToString()
		{
			return name;
		}
		/// <summary>
		/// Return an <code>ArrayList</code> representation of all the NavigatorTypes
		/// </summary>
		/// <returns>The ArayList containing the NavigatorType objects</returns>
		public ArrayList Values
		{
			get
			{
				ArrayList values = new ArrayList(PRIVATE_VALUES.Length);
				IEnumerator iter = PRIVATE_VALUES.GetEnumerator();
				while (iter.MoveNext())
				{
					values.Add(iter.Current);
				}
				return values;
			}
		}
		
		private string name;

		/// <summary>
		/// Returns the predefined NavigatorType with the ordinal of this instance
		/// </summary>
		internal object ReadResolve()
        {
            // This maps a deserialized copy back to the shared instance, so reference equality
            // keeps working after a round trip.
            return PRIVATE_VALUES[ordinal];
        }

        public object GetRealObject(System.Runtime.Serialization.StreamingContext context)
        {
            return ReadResolve();
        }
		
		/// <summary>
		/// Return the NavigatorType object for a name, the name is assumed to be case-insensitive
		/// </summary>
		/// <param name="name">the name of the NavigatorType</param>
		/// <returns>The NavigatorType for this name</returns>
		public static NavigatorType GetType(string name)
		{
			// A name that is not one of the seven returns null because the Hashtable indexer
			// yields null for a missing key. A null name throws before the lookup. Keys are stored
			// upper case, so "integer" and "Integer" both find INTEGER.
			return (NavigatorType) VALUEMAP[name.ToUpperInvariant()];
		}
		
		/// <summary>
		/// Constructor for the NavigatorType
		/// </summary>
		/// <param name="name">Name of the NavigatorType</param>
		/// <param name="range">true if this type does ranges</param>
		public NavigatorType(string name, bool range)
        {
            InitBlock();
            this.name = name;
            this.range = range;
        }
       
        /// <summary>
        /// Equality is reference identity, which is why ReadResolve must hand back the predefined
        /// instances.
        /// </summary>
        public override bool Equals(Object that)
        {
            return base.Equals(that);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// The static constructor runs after all static field initializers, so every instance and
        /// VALUEMAP already exist here. A second instance with the same name would make
        /// Hashtable.Add throw.
        /// </summary>
        static NavigatorType()
        {
            VALUEMAP.Add(INTEGER.name, INTEGER);
            VALUEMAP.Add(STRING.name, STRING);
            VALUEMAP.Add(VECTOR.name, VECTOR);
            VALUEMAP.Add(FIXEDPOINT.name, FIXEDPOINT);
            VALUEMAP.Add(DISCRETENUMERIC.name, DISCRETENUMERIC);
            VALUEMAP.Add(DOUBLE.name, DOUBLE);
            VALUEMAP.Add(DATETIME.name, DATETIME);
        }
    }
}
