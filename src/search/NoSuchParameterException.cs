using System;

namespace no.fast.ds.search
{
	/// <summary> Indicates that a <code>Parameter</code> was not found.</summary>
	public class NoSuchParameterException : ParameterException
	{
		/// <summary> Creates an <code>NoSuchParameterException</code> with <code>null</code> as
		/// error message. <br>
		/// 
		/// </summary>
		internal NoSuchParameterException() : base()
		{
		}
		/// <summary> Creates an <code>NoSuchParameterException</code> with then specified
		/// error message. <br>
		/// 
		/// </summary>
        internal NoSuchParameterException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates an <code>NoSuchParameterException</code> with then specified
        /// error message and inner exception. <br>
        /// 
        /// </summary>
        internal NoSuchParameterException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
