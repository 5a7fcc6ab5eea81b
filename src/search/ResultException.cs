using no.fast.ds.common;

namespace no.fast.ds.search
{
	/// <summary>
	/// Exception for all result-oriented mishaps, including
	/// network, memory and socket hiccups.
	/// <p>
	/// More sub-classes are probably needed for convenient except
	/// handling. Thus, don't get too comfy coding with this class,
	/// as it may change in the future.
	/// </summary>
	public class ResultException:FastException
	{
		internal ResultException() : base()
		{
		}

		internal ResultException(string message) : base(message)
		{
		}

		internal ResultException(string message, System.Exception inner) : base(message, inner)
		{
		}
	}
}
