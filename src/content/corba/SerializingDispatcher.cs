using System;
using System.Collections;

namespace no.fast.ds.content.corba
{
    using no.fast.messages.documentmessages;

    /// <summary>Serializes document batch messages so that only one batch containing a given document is in transit at any time.</summary>
    /// <remarks>Only one batch message containing a given document will be in transit to the CD at any time. This
    /// assures that a batch with update or remove operations will not be executed before a batch with add
    /// operations containing the same document. With a non-serializing dispatcher, there is no guarantee
    /// that the add batch is <em>received</em> (not <em>completed</em>) before the update or remove batch. This is
    /// advantageous in some cases, speeding up document ingestion.
    /// <p>A batch is sent to the CD when all documents in the batch are pending submission. A document is pending
    /// submisson if no other batch that it is part of is in transit to the CD. A batch is considered completed
    /// and ready for submission of the next batch when the response is received from the CD.</p>
    /// </remarks>
    internal sealed class SerializingDispatcher : AbstractDispatcher
    {
        protected override bool Serialize()
        {
            return true;
        }
        // Maps document ids to list of batch ids containing that document.
        internal IDictionary docMap;
        // Maps batch ids to list of batch ids on which it depends.
        internal IDictionary batchDep;
        // Maps batch ids to ids of document in the batch, consuming memory, but can be used for debugging & statistics.
        // Can also be used for re-starting a feed in the event of a service failure, still consuming a lot of memory in
        // a feed with a high amount of docs.
        // Note: The batch with id batch_id is confirmed by the CD when removed from this map.
        internal IDictionary submittedMap;
        // Contains pending batches with dependencies in the form of a map with key batch_id and mapping to a batch operation.
        // Could also have mapped to the batch itself, but a byte more efficient this way (and no need for expansion in
        // Execute, apart from the type check).
        internal IDictionary waitingBatches;
        private IContentCallback cb;

        private void InitBlock()
        {
            docMap = new Hashtable();
            batchDep = new Hashtable();
            submittedMap = new Hashtable();
            waitingBatches = new Hashtable();
        }

        public SerializingDispatcher(ISessionFactoryHandler sfh, IContentCallback cb, int priority) : base(sfh, cb, priority)
        {
            InitBlock();
            this.cb = cb;
        }

        public override void Add(IDocumentBatch batch)
        {
            String id = batch.GetBatchId();
            IList docs = batch.GetDocuments();
            bool dep = false;

            // dep is set by the first document that already has a batch in flight, but the loop
            // keeps going so CheckDocDeps still registers this batch against every document it
            // holds.
            lock (this)
            {
                foreach (IDocument doc in docs)
                    if (CheckDocDeps(id, doc.GetDocId().GetId()) && !dep)
                        dep = true;
                // A batch with any dependency is parked here and is sent later from Completed once
                // its last dependency finishes.
                if (dep)
                    waitingBatches[id] = new AddOperation(this, batch);
            }
            // The send happens outside the lock because SendAdd retries until it succeeds and
            // would otherwise block Completed from other threads.
            if(!dep)
                SendAdd(batch);
        }

        public override void Update(IDocumentBatch batch)
        {
            String id = batch.GetBatchId();
            IList docs = batch.GetDocuments();
            bool dep = false;

            lock (this)
            {
                // The loop must visit every document even after dep becomes true, because
                // CheckDocDeps records this batch in docMap as it goes.
                foreach (IDocument doc in docs)
                    if (CheckDocDeps(id, doc.GetDocId().GetId()) && !dep)
                        dep = true;
                if (dep)
                    waitingBatches[id] = new UpdateOperation(this, batch);
            }

            if (!dep)
                SendUpdate(batch);
        }


        public override void Remove(IDocumentIdBatch batch)
        {
            String id = batch.GetBatchId();
            IList docs = batch.GetDocIds();
            bool dep = false;

            lock (this)
            {
                // Remove batches carry only document ids, so the ids are checked directly with no
                // document objects.
                foreach (IDocumentId doc in docs)
                    if (CheckDocDeps(id, doc.GetId()) && !dep)
                        dep = true;
                if (dep)
                    waitingBatches[id] = new RemoveOperation(this, batch);
            }

            if (!dep)
                SendRemove(batch);
        }

        /// <summary>
        /// Called when the CD confirms a batch. It releases the batch's documents, then collects
        /// the waiting batches whose last dependency was this one and sends them.
        /// </summary>
        public override void Completed(String batch_id)
        {
            IList toExec = new ArrayList(10);
            lock (this)
            {
                // An unknown batch_id (never submitted, or completed twice) skips the document
                // cleanup but still clears any dependency entries that name it.
                if (submittedMap.Contains(batch_id))
                {
                    IList docs = (IList)submittedMap[batch_id];
                    foreach (String doc in docs)
                        RemoveBatchDepForDoc(doc, batch_id);
                }
                submittedMap.Remove(batch_id);

                IList rem_ops = RemoveBatchDependencies(batch_id);

                foreach (String wait_id in rem_ops)
                {
                    // A batch with no dependencies left may already have been taken, so a missing
                    // entry is skipped.
                    if (!waitingBatches.Contains(wait_id))
                        continue;
                    toExec.Add(waitingBatches[wait_id]);
                    waitingBatches.Remove(wait_id);
                }
            }

            // Send batch messages with no dependencies. This is done outside a synchronized section because
            // get on the proxy is a blocking method
            foreach (Operation op in toExec)
            {
                try
                {
                    // A ContentManagerException from a released batch is reported to the callback
                    // as an unsuccessful completion, and the other released batches still get sent.
                    op.Execute();
                }
                catch (ContentManagerException e)
                {
                    if (cb.CompletedByProcessingCallbackEnabled)
                        cb.CompletedByProcessingEngine(op.batchId, false, e.Message, new DocumentErrors(new ArrayList()));
                }
            }
        }

        protected internal void SendAdd(IDocumentBatch batch)
        {
            IList ids = new ArrayList(10);
            IList docs = batch.GetDocuments();

            foreach (IDocument doc in docs)
                ids.Add(doc.GetDocId().GetId());

            // The ids are recorded before sending, so a Completed that arrives at once can already
            // find them.
            lock (this)
            {
                submittedMap[batch.GetBatchId()] = ids;
            }

            bool sent = false;
            // A TimeoutException is retried with no limit or delay. Other exceptions end the loop
            // and reach the caller.
            while(!sent)
            {
                try
                {
                    base.SendAdd(batch);
                    sent = true;
                }
                catch (TimeoutException) //Temporary measure to send single batches serially
                {}
                // A batch that cannot be sent never completes, so its documents are released here.
                catch (ContentManagerException) { Completed(batch.GetBatchId()); throw; }
            }
        }

        protected internal void SendUpdate(IDocumentBatch batch)
        {
            IList ids = new ArrayList(10);
            IList docs = batch.GetDocuments();

            foreach (IDocument doc in docs)
                ids.Add(doc.GetDocId().GetId());
            lock (this)
            {
                submittedMap[batch.GetBatchId()] = ids;
            }

            bool sent = false;
            while(!sent)
            {
                try
                {
                    base.SendUpdate(batch);
                    sent = true;
                }
                catch (TimeoutException) //Temporary measure to send single batches serially
                {}
                catch (ContentManagerException) { Completed(batch.GetBatchId()); throw; }
            }
        }

        protected internal void SendRemove(IDocumentIdBatch batch)
        {
            IList ids = new ArrayList(10);
            IList docs = batch.GetDocIds();
            foreach (IDocumentId doc in docs)
                ids.Add(doc.GetId());
            lock (this)
            {
                submittedMap[batch.GetBatchId()] = ids;
            }
            
            bool sent = false;
            while(!sent)
            {
                try
                {
                    base.SendRemove(batch);
                    sent = true;
                }
                catch (TimeoutException) //Temporary measure to send single batches serially
                {}
                catch (ContentManagerException) { Completed(batch.GetBatchId()); throw; }
            }
        }

        /// <summary>Check document dependencies, return true if there are previous batches with the document.</summary>
        /// <remarks>Check document dependencies, return true if there are previous batches with the document.
        /// Also, adjust dependency map to accomodate for new dependencies.
        /// </remarks>
        private bool CheckDocDeps(String batch_id, String doc_id)
        {
            bool dep = docMap.Contains(doc_id);
            if (dep)
            {
                IList ids = (IList)docMap[doc_id];
                // Every batch still listed for the document is a dependency, not just the newest.
                // DependOnBatch drops self-references and duplicates.
                foreach (String id in ids)
                    //any old batch is a dependency
                    DependOnBatch(batch_id, id);
                ids.Add(batch_id);
            }
            else
            {
                IList ids = new ArrayList(10);
                ids.Add(batch_id);
                docMap[doc_id] = ids;
            }
            // A document listed twice in one batch finds only that batch, which is no dependency.
            return dep && batchDep.Contains(batch_id);
        }

        private void DependOnBatch(String new_batch, String other_batch)
        {
            // A batch that lists the same document twice would otherwise depend on itself and
            // never be released.
            if (new_batch.Equals(other_batch))
                return;
            if (batchDep.Contains(new_batch))
            {
                IList other = (IList)batchDep[new_batch];
                if (!other.Contains(other_batch))
                {
                    other.Add(other_batch);
                    batchDep[new_batch] = other;
                }
            }
            else
            {
                IList other = new ArrayList(10);
                other.Add(other_batch);
                batchDep[new_batch]=other;
            }
        }

        private void RemoveBatchDepForDoc(String doc_id, String batch_id)
        {
            if (!docMap.Contains(doc_id))
                return;
            IList docs = (IList)docMap[doc_id];
            if (docs.Contains(batch_id))
                docs.Remove(batch_id);
            // An empty list removes the key, so the next batch with this document is treated as
            // having no dependency.
            if (docs.Count == 0)
                docMap.Remove(doc_id);
        }

        /// <summary>
        /// Removes batch_id from every dependency list and returns the batches left with no
        /// dependencies. Example: if B2 depends on {B1} and B3 on {B1, B2}, completing B1 returns
        /// [B2], and B3 keeps waiting on B2.
        /// </summary>
        private IList RemoveBatchDependencies(String batch_id)
        {
            IList batches = new ArrayList(10);
            foreach (String id in batchDep.Keys)
            {
                IList values = (IList)batchDep[id];
                if (values.Contains(batch_id))
                    values.Remove(batch_id);
                //last dependency was in batch_id
                if (values.Count == 0)
                    batches.Add(id);
            }
            // Keys are removed after the loop because a Hashtable cannot change while it is being
            // enumerated.
            foreach (String id in batches)
                batchDep.Remove(id);
            return batches;
        }

        /// <summary>
        /// A deferred send that remembers its dispatcher and batch, so Completed can run it later
        /// outside the lock.
        /// </summary>
        internal abstract class Operation
        {
            internal SerializingDispatcher dispatcher;
            internal String batchId;

            internal Operation(SerializingDispatcher dispatcher, String batchId)
            {
                this.dispatcher = dispatcher;
                this.batchId = batchId;
            }

            internal abstract void Execute();
        }

        internal class AddOperation : Operation
        {
            internal IDocumentBatch batch;
            internal AddOperation(SerializingDispatcher dispatcher, IDocumentBatch batch)
                : base(dispatcher, batch.GetBatchId())
            {
                this.batch = batch;
            }

            internal override void Execute()
            {
                dispatcher.SendAdd(batch);
            }
        }

        internal class UpdateOperation : Operation
        {
            internal IDocumentBatch batch;
            internal UpdateOperation(SerializingDispatcher dispatcher, IDocumentBatch batch)
                : base(dispatcher, batch.GetBatchId())
            {
                this.batch = batch;
            }

            internal override void Execute()
            {
                dispatcher.SendUpdate(batch);
            }
        }

        internal class RemoveOperation : Operation
        {
            internal IDocumentIdBatch batch;
            internal RemoveOperation(SerializingDispatcher dispatcher, IDocumentIdBatch batch)
                : base(dispatcher, batch.GetBatchId())
            {
                this.batch = batch;
            }

            internal override void Execute()
            {
                dispatcher.SendRemove(batch);
            }
        }
    }
}
