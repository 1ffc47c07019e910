/*
 * Splits one child entry of a content model into a name and an occurrence marker at construction.
 */
using System;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDTDChildElementEntity
	{
		private string childElementName = "";
		private char occurrences = ' ';

		public PDXXmlDTDChildElementEntity (string childElementName)
		{
			this.childElementName = childElementName;
	
			this.SetOccurrences (childElementName);
		}

		public string ChildElementName
		{
			get	{	return this.childElementName;	}
		}

		public char  Occurrences
		{
			get	{	return this.occurrences;	}
		}


		/// <summary>
		/// If the last character is '*', '?' or '+', it is stored and all such trailing characters
		/// are trimmed from the name, so "Note?" gives the name Note and '?'. Otherwise occurrences
		/// stays a space.
		/// </summary>
		private void SetOccurrences(string childElementName)
		{
			char lastchar = childElementName [childElementName.Length - 1];
					
			switch (lastchar)
			{
				case '*':
				case '?':
				case '+' :
					occurrences = lastchar;
					this.childElementName = childElementName.TrimEnd ('*', '?', '+');
					break;
			}
		}
	}
}
