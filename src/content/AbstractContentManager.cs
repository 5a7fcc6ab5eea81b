/*
 * Base for content managers that fixes the target collection at construction and leaves every add,
 * update and remove operation abstract. In ContentManager, each of these operations returns the id
 * of the batch it sent.
 */
using System.Collections.Specialized;

namespace no.fast.ds.content
{
	public abstract class AbstractContentManager : IContentManager
	{
		protected readonly string collectionName;

		public abstract bool HasContent(string contentId);
		public abstract string AddContent(IContent content);
		public abstract string AddContents(System.Collections.ArrayList contents);
		public abstract string AddContents(System.Collections.ArrayList contents, RoutingAttributes routing);
		public abstract string RemoveContent(string contentId);
		public abstract string RemoveContents(StringCollection contentIds);
		public abstract string UpdateContent(IContent content);
		public abstract string UpdateContents(System.Collections.ArrayList contents);
		public abstract string UpdateContents(System.Collections.ArrayList contents, RoutingAttributes routing);

 		public AbstractContentManager(string collection)
		{
			this.collectionName = collection;
		}

		/// <summary>
		/// Returns the collection name given to the constructor; the field is readonly, so it never
		/// changes afterwards.
		/// </summary>
		public string GetCollection() {
			return collectionName;
		}
	}
}
