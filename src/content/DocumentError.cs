/*
 * Read-only record of one document's failure: its id, the error text and the reporting module, set
 * once by an internal constructor.
 */
namespace no.fast.ds.content
{
	public class DocumentError
	{
		private string id;
		private string error;
		private string module;

		internal DocumentError(string id,string error,string module)
		{
			this.id=id;
			this.error=error;
			this.module=module;
		}

		public string Id
		{
			get { return id; }
		}

		public string Error
		{
			get { return error; }
		}

		public string Module
		{
			get { return module; }
		}
	}
}
