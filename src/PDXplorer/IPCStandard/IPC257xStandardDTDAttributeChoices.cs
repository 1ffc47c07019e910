/*
 * Stores the permitted values of an enumerated attribute in the order they were added; the indexer
 * casts each stored item back to string.
 */
using System.Collections.Generic;

namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDAttributeChoices: System.Collections.CollectionBase
	{
		public string this[int index]
		{
			get { return ((string)List[index]); }
		}

		public void Add(string choice)
		{
			List.Add(choice);
		}
	}
}
