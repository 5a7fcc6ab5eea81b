/*
 * Internal contract with one accessor that returns an ISessionFactory.
 */
using no.fast.dsinterfaces.documentprocessing;

namespace no.fast.ds.content.corba
{
	internal interface ISessionFactoryHandler
	{
		ISessionFactory GetSessionFactory();
	}
}
