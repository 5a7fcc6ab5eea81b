using System;
using System.Collections.Specialized;

using no.fast.middleware;

namespace no.fast.ds.common
{
	public class Initializer
	{
		/// <summary>
		/// Static, so each Init call appends more arguments to the ones left by earlier calls.
		/// </summary>
		private static StringCollection args = new StringCollection();
		private static bool initialized = false;

		public static void InitSSL(string certificateFriendlyName) {
			Middleware.InitializeSSL(certificateFriendlyName);
		}

		public static void Init(string nameServiceLocation)
		{
			// Initialize middleware
			args.Add("-ORBInitRef");
			// The prefix is added only when missing, so "host:port" and "corbaname::host:port"
			// give the same reference.
			if (nameServiceLocation.StartsWith("corbaname::"))
				args.Add("NameService=" + nameServiceLocation);
			else
				args.Add("NameService=corbaname::" + nameServiceLocation);

			string[] args2 = new string[args.Count];
			args.CopyTo(args2, 0);
			Middleware.Initialize(args2);

			// Activate the middleware
			Middleware.Activate();
			// Set only after activation succeeds, so a failed Init leaves VerifyInitialized
			// throwing.
			initialized = true;
		}

		/// <summary>
		/// Sample methode returns true/false class variable initialized:
		/// True initialized otherwise false.
		/// </summary>
		/// <returns>returns true/false: True initialized otherwise false</returns>
		public static bool IsInitialized() {
			return initialized;
		}

		/// <summary>
		/// Verifies that the initializer has been initialized,
		/// raises exception otherwise
		/// </summary>
		public static void VerifyInitialized() 
		{
			if (!initialized)
				throw new ConfigException("no.fast.ds.common.Initializer.Init has not been called");
		}
	}
}
