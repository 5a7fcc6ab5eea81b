/*
 * Wraps an internally supplied error list without copying it and exposes that list only for
 * enumeration.
 */
namespace no.fast.ds.content
{
	using System.Collections;

	public class DocumentErrors : IEnumerable
	{
		private ArrayList errors;

		internal DocumentErrors(ArrayList errors)
		{
			this.errors=errors;
		}

		public IEnumerator GetEnumerator()
		{
			return errors.GetEnumerator();
		}
	}
}
