/*
 * Non-serializing dispatcher: Add, Update and Remove pass each batch straight to the base send
 * methods without tracking dependencies. Batches sharing a document can therefore be in transit
 * together. Completed does nothing, and Serialize returns false, whereas SerializingDispatcher
 * returns true.
 */
namespace no.fast.ds.content.corba
{
    using no.fast.messages.documentmessages;

    internal class SimpleDispatcher : AbstractDispatcher
    {
        public SimpleDispatcher(ISessionFactoryHandler sfh, IContentCallback cb, int priority) : base(sfh, cb, priority) {}

        public override void Add(IDocumentBatch batch)
        {
            SendAdd(batch);
        }

        public override void Update(IDocumentBatch batch)
        {
            SendUpdate(batch);
        }

        public override void Remove(IDocumentIdBatch documentIdBatch)
        {
            SendRemove(documentIdBatch);
        }

        public override void Completed(string batchId) {} // No-op: SimpleDispatcher does not track completion.

        protected override bool Serialize()
        {
            return false;
        }
    }
}
