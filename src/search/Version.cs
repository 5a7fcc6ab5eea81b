namespace no.fast.ds.search
{
	/// <summary>
	/// The API version sent with each search request, for example in the User-Agent header.
	/// </summary>
	internal class Version
	{
		internal static string Digits
		{
			get { return Constants.API_VERSION; }
		}
	}
}
