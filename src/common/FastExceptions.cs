/*
 * Defines two exceptions over FastException: ConfigException for configuration and setup failures,
 * and the internal ConfigServerException for failed configuration-server queries.
 */
using System;
using no.fast.ds.common.corba;


namespace no.fast.ds.common
{
	/// <summary>
	/// Given an invalid configuration setting.
	/// </summary>
	public class ConfigException : FastException {
		private Exception e;

		public ConfigException(string msg) : this(msg, null) {
		}

		/// <summary>
		/// The cause goes only into the private field, not to the base, so InnerException stays
		/// null; it can be read only through initCause.
		/// </summary>
		public ConfigException(string msg, Exception e) : base(msg) {
			this.e = e;
		}

		public virtual Exception initCause() {
			return e;
		}
	}

	internal class ConfigServerException : FastException {

		public ConfigServerException() {
		}

		public ConfigServerException(string message) : base(message) {
		}

		public ConfigServerException(string message, Exception inner) : base(message, inner) {
		}
	}
}
