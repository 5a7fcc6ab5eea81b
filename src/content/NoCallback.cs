/*
 * Content callback that does nothing: all three enabled flags return false and the three
 * notification methods have empty bodies. Callers that test the flags, as SerializingDispatcher
 * does before reporting a completion, skip notifying, and a direct call has no effect.
 */
using System;

namespace no.fast.ds.content
{
	class NoCallback : IContentCallback
	{
		public NoCallback() { }

		public bool CompletedByProcessingCallbackEnabled
		{
			get
			{
				return false;
			}
		}
	
		public bool ReceivedByIndexingCallbackEnabled
		{
			get
			{
				return false;
			}
		}
	
		public bool PersistedByIndexingCallbackEnabled
		{
			get
			{
				return false;
			}
		}

		public void CompletedByProcessingEngine(String batchId,bool successful,String batchError,DocumentErrors errors) { }
		public void ReceivedByIndexingEngine(String batchId) { }
		public void PersistedByIndexingEngine(String batchId,bool successful,String batchError,DocumentErrors errors) { }
	}
}
