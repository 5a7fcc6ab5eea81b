using no.fast.ds.common;

namespace no.fast.ds.search
{
	/// <summary>
	/// Exception for errors that result from using invalid parameters
	/// </summary>
	public class SearchEngineException:FastException
	{
		internal SearchEngineException(string message) : base(message)
		{
		}

		internal SearchEngineException(string message, System.Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Records an error category along with the message; the other constructors leave it unset.
		/// </summary>
		internal SearchEngineException(string message, ErrorType type) : base(message)
		{
			this._type = type;
		}

		private ErrorType _type;
		public ErrorType type
		{
			get
			{
				return _type;
			}
		}
	}
}
