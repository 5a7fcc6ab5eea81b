// Stand-in for the status service client (no.fast.dsinterfaces.statusservice): the stand-in
// node records the last stage each document reached.
using System;
using no.fast.messages.documentmessages;
using no.fast.middleware;

namespace no.fast.dsinterfaces.statusservice
{
	public enum BatchStage { Undefined, Processed, Persisted, Removed }

	public interface IDocumentStatus
	{
		BatchStage GetLastStage();
	}

	public interface IStatus
	{
		IDocumentStatus GetDocumentStatus(IDocumentId id);
	}

	public static class StatusFactory
	{
		public static IStatus CreateStatus(string name)
		{
			NodeClient.Call("resolve?name=" + Uri.EscapeDataString(name), null);
			return new Status();
		}
	}

	internal class Status : IStatus, IDocumentStatus
	{
		private BatchStage stage;

		public IDocumentStatus GetDocumentStatus(IDocumentId id)
		{
			DocumentId docId = (DocumentId)id;
			Status status = new Status();
			string stage = NodeClient.Call("status?collection=" + Uri.EscapeDataString(docId.Collection) + "&id=" + Uri.EscapeDataString(docId.Id), null).Trim();
			status.stage = stage.Length == 0 ? BatchStage.Undefined : (BatchStage)Enum.Parse(typeof(BatchStage), stage);
			return status;
		}

		public BatchStage GetLastStage() { return stage; }
	}

	public class InRecoveryMode : Exception {}
}
