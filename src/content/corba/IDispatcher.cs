/*
 * Internal contract for dispatching document batches as adds, updates or removes, and for creating
 * and completing batch ids.
 */
using no.fast.dsinterfaces.documentprocessing;
using no.fast.messages.documentmessages;

namespace no.fast.ds.content.corba
{
	internal interface IDispatcher
	{
		void Add(IDocumentBatch documentBatch);
			
		void Update(IDocumentBatch documentBatch);
			
		void Remove(IDocumentIdBatch documentIdBatch);

		void Completed(string batchId);
			
		void Deactivate();

		string CreateBatchId();
	}
}
