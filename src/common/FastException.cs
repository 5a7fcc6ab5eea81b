/*
 * Abstract base for this library's exceptions, built on ApplicationException with the three usual
 * constructors.
 */
using System;
using no.fast.ds.common.corba;


namespace no.fast.ds.common {
	public abstract class FastException : System.ApplicationException {
		public FastException() {
		}
		
		public FastException(string message) : base(message) {
		}

		public FastException(string message, System.Exception inner) : base(message, inner) {
		}
	}
}
