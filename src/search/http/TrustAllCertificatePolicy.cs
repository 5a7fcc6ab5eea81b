/*
 * Accepts a server certificate only when the reported problem code is zero, and rejects any
 * certificate with a validation problem.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace no.fast.ds.search.http
{

	public class TrustAllCertificatePolicy : ICertificatePolicy
	{
		public TrustAllCertificatePolicy()
		{
		}
		
		public Boolean CheckValidationResult(ServicePoint sp, X509Certificate cert, 
			WebRequest req, int problem)
		{
			return problem == 0;
		}
	}
}
