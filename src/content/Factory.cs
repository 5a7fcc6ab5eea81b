/*
 * Static entry points that create factories. The parameterless overload builds a CORBA content
 * manager factory for the name "fds/contentdistributor", the single-string overload uses the
 * caller's name, and CreateContentFactory returns a new ContentFactory.
 */
using no.fast.ds.content.corba;
namespace no.fast.ds.content
{
			public class Factory
			{
				public static IContentManagerFactory CreateContentManagerFactory()
				{
					return new no.fast.ds.content.corba.ContentManagerFactory("fds/contentdistributor");
				}

				public static IContentManagerFactory CreateContentMangaerFactory(string cdName)
				{
					return new no.fast.ds.content.corba.ContentManagerFactory(cdName);
				}

				public static IContentManagerFactory CreateContentManagerFactory(string csHost, int csPort)
				{
					return CreateContentManagerFactory();
				}

				public static IContentFactory CreateContentFactory()
				{
					return new ContentFactory();
				}
			}
}
