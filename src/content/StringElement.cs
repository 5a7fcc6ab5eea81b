namespace no.fast.ds.content
{
	/// <summary>Represents a top-level element in a document.</summary>
	/// <remarks>Represents a top-level element in a document.</remarks>
	public class StringElement : DocumentElement
	{
		private string data;
		
		public StringElement(string name,string data) : base(name)
		{
			this.Data=data;
		}

		public string Data
		{
			get { return data ;}
			set { this.data = value ;}
		}

		/// <summary>
		/// Returns the value itself, which may be null.
		/// </summary>
		public override string ToString() 
		{
			return data;
		}

		public override void Accept(ContentVisitor v)
		{
			v.Visit(this);
		}
	}
}
