/*
 * HTTP query factory that inherits all query and parameter creation from AbstractQueryFactory
 * unchanged.
 */
namespace no.fast.ds.search.http
{
	public class HttpQueryFactory : AbstractQueryFactory
	{
		public HttpQueryFactory() : base() {}
	}
}
