using System;

namespace no.fast.ds.search
{
	/// <summary> Indicates that a <code>Parameter</code> has a different type than the
	/// desired.
	/// 
	/// </summary>
	public class ParameterTypeException : ParameterException
	{
        /// <summary>
        /// This is raised when a parameter exists but its value cannot be read as the requested
        /// type.
        /// </summary>
        internal ParameterTypeException() : base()
        {
        }
       
        internal ParameterTypeException(string message) : base(message)
        {
        }
        internal ParameterTypeException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
