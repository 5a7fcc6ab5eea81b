/*
 * Visitor that turns one content item into an IDocument message for the given collection. A
 * Document or XMLDocument visit starts a new message, and each element visit appends one attribute
 * to it. Element visits therefore need such a visit first, or cheetahDoc is still null. CheetahDoc
 * then yields the message; ContentManager reuses one builder per batch and reads it after every
 * Accept.
 */
using System;
using no.fast.ds.content;
using no.fast.messages.documentmessages;

namespace no.fast.ds.content.corba
{
	internal class CheetahBuilder : ContentVisitor {
		private string col;
		private IDocument cheetahDoc;

		public CheetahBuilder(string col) {
			this.col = col;
		}

		/// <summary>
		/// There is nothing to emit for these two base types.
		/// </summary>
		public override void Visit(AbstractContent e) {}

		public override void Visit(DocumentElement e) {}

		public override void Visit(Document d)
		{
			cheetahDoc = DocumentmessagesMessageFactory.CreateDocument(DocumentmessagesMessageFactory.CreateDocumentId(d.GetId(), col));
		}

		public override  void Visit(XMLDocument d)
		{
			cheetahDoc = DocumentmessagesMessageFactory.CreateDocument(DocumentmessagesMessageFactory.CreateDocumentId(d.GetId(), col));
			// The XML text is sent as a single string attribute named 'data'.
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateStringAttribute("data", d.XML));
		}

		public override void Visit(StringElement e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateStringAttribute(e.Name, e.Data));
		}

		public override void Visit(IntegerElement e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateIntegerAttribute(e.Name, e.Data));
		}

		public override void Visit(UnsignedIntegerElement e) {
			// Sent as a string attribute built from the element's own ToString, not as a numeric
			// attribute.
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateStringAttribute(e.Name, e.ToString()));
		}

		public override void Visit(BoolElement e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateBoolAttribute(e.Name, e.Data));
		}

		public override void Visit(DateTimeElement e) {
			// Sent as an integer holding whole seconds since the epoch.
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateIntegerAttribute(e.Name, (int)ConvertToTime_T(e.Data)));
		}
		
		public override void Visit(FloatElement e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateFloatAttribute(e.Name, e.Data));
		}
		
		public override void Visit(DoubleElement e) {
			// Narrowed to float, so digits beyond float precision are lost.
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateFloatAttribute(e.Name, (float)e.Data));
		}


		public override void Visit(BinaryElement e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateBytearrayAttribute(e.Name, e.Data));
		}


		public override void Visit(IntegerCol e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateIntegerCollection(e.Name, e.Values));
		}
		
		/// <summary>
		/// Subtracts the epoch's ticks and divides, truncating toward zero: one day and 1.9 seconds
		/// after the epoch gives 86401. The date's Kind is ignored, and results above int.MaxValue
		/// do not fit the caller's int cast.
		/// </summary>
		private long ConvertToTime_T(DateTime date) {
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			long lngTicks = date.Ticks - epoch.Ticks ;
			lngTicks = lngTicks/TimeSpan.TicksPerSecond;
			return lngTicks;
		}


		public override void Visit(StringCol e) {
			cheetahDoc.GetDocumentAttributes().Add(DocumentmessagesMessageFactory.CreateStringCollection(e.Name, new System.Collections.ArrayList(e.Values)));
		}
		
		public override void Visit(RoutingAttributes e) {
			// Adds per-document routing attributes, casting each key and value to String.
			foreach (System.Collections.DictionaryEntry o in e.Attributes)
				cheetahDoc.GetRoutingAttributes().Add(DocumentmessagesMessageFactory.CreateStringAttribute((String) o.Key, (String) o.Value));
		}


		internal IDocument CheetahDoc {
			get {
				return cheetahDoc;
			}
		}
	}
}
