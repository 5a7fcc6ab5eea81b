/*
 * One named summary field with its text and an integer type code.
 */
using System;

namespace no.fast.ds.search
{
	public interface IDocumentSummaryField
	{
		string Name { get; }

		string Summary { get; }

		int Type { get; }
	}
}
