/*
 * Turns the DTD declarations read by PDXXmlReader into object form. Create walks the reader's
 * element declaration strings first and then its attribute-list strings, splitting each string on
 * single spaces. Element declarations become a name plus child entities; attribute lists become a
 * name plus attribute entities with type, choices and default. Parsing is positional, so each
 * string is expected to start with the element name and to have single spaces between tokens. The
 * elapsed time is written to Trace.
 */
using System;
using System.Diagnostics;

using PDXplorer.DataAccess.XmlReader;

namespace PDXplorer.PdxXml
{
	public class PDXXmlDtd
	{
		private PDXXmlDTDElementEntities pdxXmlDtdElementEntities;
        private PDXXmlDTDAttributeListEntities pdxXmlDtdAttributeListEntities;

        private PDXXmlDtd()
        {               
		    pdxXmlDtdElementEntities = new PDXXmlDTDElementEntities ();
		    pdxXmlDtdAttributeListEntities = new PDXXmlDTDAttributeListEntities();
        }
        /// <summary>
        /// Both collections are filled from the reader before the object is returned, so callers
        /// never see a half-built DTD model.
        /// </summary>
        public static PDXXmlDtd Create(PDXXmlReader pdxXmlReader)
		{
            DateTime startTime = DateTime.Now;

			PDXXmlDtd pdxXmlDtd				= new PDXXmlDtd ();

			pdxXmlDtd.SetPDXXmlDTDElementEntities		(pdxXmlReader);
			pdxXmlDtd.SetPDXXmlDTDAttributeListEntities (pdxXmlReader);

            DateTime endTime = DateTime.Now;
            TimeSpan timeSpan = endTime - startTime;
            Trace.WriteLine("PDXXmlDtd.Create " + timeSpan.TotalSeconds  );

			return pdxXmlDtd;
		}

		public PDXXmlDTDElementEntities PDXXmlDTDElementEntities
		{
			get	{ return pdxXmlDtdElementEntities; }
		}

		public PDXXmlDTDAttributeListEntities PDXXmlDTDAttributeListEntities
		{
			get	{ return pdxXmlDtdAttributeListEntities; }
		}

		private void SetPDXXmlDTDElementEntities (PDXXmlReader pdxXmlReader)
		{
			int count	= pdxXmlReader.PDXXmlDTDElementEntities.Count;
			for (int i = 0; i < count; ++ i)
			{
				string elementEntity	= pdxXmlReader.PDXXmlDTDElementEntities [i];
				this.AddPDXXmlDTDElementEntity (elementEntity);
			}
		}

		/// <summary>
		/// For "Items (Item+, Note?)" this stores element Items with the children Item and Note.
		/// The entity is added to the collection only after its children are attached.
		/// </summary>
		private void AddPDXXmlDTDElementEntity (string elementEntity)
		{
			string elementName		= this.GetElementName (elementEntity);

			PDXXmlDTDElementEntity pdxXmlDtdElementEntity	= PDXXmlDTDElementEntity.Create (elementName);

			string childElementNames	= this.GetChildElementNamesString (elementEntity);
			this.AddPDXXmlDTDChildElementEntities (pdxXmlDtdElementEntity, childElementNames);

			this.pdxXmlDtdElementEntities.Add (pdxXmlDtdElementEntity);
		}

		private string GetElementName(string elementEntity)
		{
			string			tempElementEntity	= elementEntity;
			string []		tokenizedElements	= tempElementEntity.Split (' ');
			string			elementName			= tokenizedElements [0].Trim ();
				
			return elementName;
		}

		/// <summary>
		/// Rejoins every token after the first with single spaces; for example, "Items (Item+,
		/// Note?)" gives "(Item+, Note?)". A declaration with no space yields an empty string.
		/// </summary>
		private string GetChildElementNamesString(string elementEntity)
		{
			string			tempElementEntity	= elementEntity;
			string []		tokenizedElements	= tempElementEntity.Split (' ');
			string			tempChildElementNames	= "";
			
			for (int i = 1; i < tokenizedElements.Length; ++ i)
			{
				tempChildElementNames				+= tokenizedElements [i].Trim ();
				tempChildElementNames				+= " ";
			}

			return tempChildElementNames.Trim ();
		}

		/// <summary>
		/// Strips the outer parentheses and splits only on commas, so "(Item+, Note?)" becomes the
		/// units "Item+" and "Note?". Each unit becomes a child entity that reads its own
		/// occurrence marker. A '|' between names is not split and stays inside one unit.
		/// </summary>
		private void AddPDXXmlDTDChildElementEntities(PDXXmlDTDElementEntity pdxXmlDtdElementEntity, string childElementNames)
		{
			PDXXmlDTDChildElementEntities pdxXmlDTDChildElementEntities	= new PDXXmlDTDChildElementEntities ();
			
			string tempChildElementNames		= childElementNames.TrimEnd (')').TrimStart ('(').Trim ();

			string [] tokenizedChildElementName	= tempChildElementNames.Split (',');
			foreach (string unit in tokenizedChildElementName)
			{
				string tempChildElementNameUnit		= unit.Trim ();
				PDXXmlDTDChildElementEntity	pdxXmlDTDChildElementEntity= new PDXXmlDTDChildElementEntity (tempChildElementNameUnit);
				pdxXmlDTDChildElementEntities.Add (pdxXmlDTDChildElementEntity);
			}

			pdxXmlDtdElementEntity.PDXXmlDTDChildElementEntities	= pdxXmlDTDChildElementEntities;
		}

        
		/// <summary>
		/// Runs after the element declarations. Each attribute-list string yields one list entity,
		/// appended in reader order.
		/// </summary>
		private void SetPDXXmlDTDAttributeListEntities(PDXXmlReader pdxXmlReader)
		{
			int count	= pdxXmlReader.PDXXmlDTDAttributeListEntities.Count;
			for (int i = 0; i < count; ++ i)
			{
				string attributeListEntity	= pdxXmlReader.PDXXmlDTDAttributeListEntities [i];
				this.AddPDXXmlDTDAttributeListEntity (attributeListEntity);
			}
		}

		/// <summary>
		/// The element name is the first token; the same full string is then parsed again for the
		/// attributes that follow the name.
		/// </summary>
		private void AddPDXXmlDTDAttributeListEntity(string attributeListEntity)
		{
			string elementName					= this.GetAttributeListEntityElementName (attributeListEntity);

			PDXXmlDTDAttributeListEntity	pdxXmlDTDAttributeListEntity
										    = new PDXXmlDTDAttributeListEntity (elementName);

			this.AddPDXXmlDTDAttributeEntities (pdxXmlDTDAttributeListEntity, attributeListEntity);

			this.pdxXmlDtdAttributeListEntities.Add (pdxXmlDTDAttributeListEntity);
		}

		private string GetAttributeListEntityElementName(string attributeListEntity)
		{
			string			tempText			= attributeListEntity;
			string []		tokens				= tempText.Split (' ');
			string			elementName			= tokens [0].Trim ();

			return elementName;
		}

		/// <summary>
		/// Takes three tokens per attribute (name, type, default), and the value after a #FIXED
		/// default as a fourth. A quoted default that contains a space makes tokens[count] go out of
		/// range.
		/// </summary>
		private void AddPDXXmlDTDAttributeEntities(PDXXmlDTDAttributeListEntity pdxXmlDTDAttributeListEntity, string attributeListEntity)
		{
			PDXXmlDTDAttributeEntities	pdxXmlDTDAttributeEntities	= new PDXXmlDTDAttributeEntities ();

			// Skip 1 & +3 token, because the tokens include <Property version CDATA #FIXED "1.00">

			string tempAttributeListEntity	= attributeListEntity;
			string []		tokens				= tempAttributeListEntity.Split (' ');

		
			// For "Property version CDATA #FIXED "1.00"" the tokens after the name are taken in
			// groups of three, starting with "version CDATA #FIXED", and "1.00" is skipped.
			for (int index = 1; index < tokens.Length; index += 3)
			{
				// Each pass builds "name type default" from three tokens. For example, "Item id ID
				// #REQUIRED kind (a|b) #IMPLIED" gives "id ID #REQUIRED" at index 1 and "kind
				// (a|b) #IMPLIED" at index 4.
				string	attributeEntityComponentString	= "";
				
				for (int count = index; count < index + 3; ++ count)
				{
					attributeEntityComponentString	+= tokens [count].Trim ();
					attributeEntityComponentString	+= " ";					
				}
				attributeEntityComponentString			= attributeEntityComponentString.Trim ();
				// A #FIXED default is followed by its value token. This extra step, together with
				// the loop's += 3, moves past that value to the next attribute name.
				if (tokens [index + 2].Trim () == "#FIXED")
				{
					++ index;
				}

				PDXXmlDTDAttributeEntity	pdxXmlDTDAttributeEntity	= this.GetPDXXmlDTDAttributeEntity (attributeEntityComponentString);

				pdxXmlDTDAttributeEntities.Add (pdxXmlDTDAttributeEntity);
			}

			pdxXmlDTDAttributeListEntity.PDXXmlDTDAttributeEntities	= pdxXmlDTDAttributeEntities;
		}

		/// <summary>
		/// The stored default is the third token, so for a #FIXED attribute it is "#FIXED" itself,
		/// not the quoted value. Choices are built only when the type is CHOICE and stay null
		/// otherwise.
		/// </summary>
		private PDXXmlDTDAttributeEntity GetPDXXmlDTDAttributeEntity(string attributeEntityComponentString)
		{
			string attributeName		= this.GetAttributeName         (attributeEntityComponentString);
			string attributeType		= this.GetAttributeType			(attributeEntityComponentString);

			PDXXmlDTDAttributeEntityChoices pdxXmlDtdAttributeEntityChoices = null;

			if (attributeType == "CHOICE")
			{
				pdxXmlDtdAttributeEntityChoices = this.GetPDXXmlDTDAttributeEntityChoices(attributeEntityComponentString);
			}

			string attributeDefaultValue= this.GetAttributeDefaultValue	(attributeEntityComponentString);

			PDXXmlDTDAttributeEntity pdxXmlDtdAttributeEntity = new PDXXmlDTDAttributeEntity();
			pdxXmlDtdAttributeEntity.AttributeName = attributeName;
			pdxXmlDtdAttributeEntity.AttributeType = attributeType;
			pdxXmlDtdAttributeEntity.PDXXmlDTDAttributeEntityChoices  = pdxXmlDtdAttributeEntityChoices;
			pdxXmlDtdAttributeEntity.AttributeDefaultValue = attributeDefaultValue;
            
			return pdxXmlDtdAttributeEntity;
		}

		private string GetAttributeName(string attributeEntityComponentString)
		{
			// <Property version CDATA #FIXED "1.00">
			string			tempText			= attributeEntityComponentString;
			string []		tokens				= tempText.Split (' ');
			string			attributeName		= tokens [0].Trim ();
				
			return attributeName;
		}

		/// <summary>
		/// Any type token that starts with '(' is reported as "CHOICE" instead of being returned as
		/// written. Other types, such as CDATA or ID, come back unchanged. An enumeration must be
		/// written without spaces, because the component string is split on single spaces.
		/// </summary>
		private string GetAttributeType(string attributeEntityComponentString)
		{
			// <Property version CDATA #FIXED "1.00">
			string			tempText			= attributeEntityComponentString;
			string []		tokens				= tempText.Split (' ');
			string			attributeType		= tokens [1].Trim ();
					
			if (attributeType [0] == '(') 
			{
				return "CHOICE";
			}
			else
			{
				return attributeType;
			}
		}

		/// <summary>
		/// For "kind (a|b) #IMPLIED" the second token loses its parentheses and is split on '|',
		/// giving the choices a and b in declared order.
		/// </summary>
		private PDXXmlDTDAttributeEntityChoices GetPDXXmlDTDAttributeEntityChoices(string attributeEntityComponentString)
		{
			PDXXmlDTDAttributeEntityChoices pdxXmlDTDAttributeEntityChoices	= new PDXXmlDTDAttributeEntityChoices ();
			
			string			tempText			= attributeEntityComponentString;
			string []		tokens				= tempText.Split (' ');
			string			attributeType		= tokens [1].Trim ().TrimEnd(')').TrimStart('(');

            char[] charsToTrim ={ '|' };
			foreach (string unit in attributeType.Split(charsToTrim))
			{
				string			attributeEntityChoice	= unit.Trim ();
				pdxXmlDTDAttributeEntityChoices.Add (attributeEntityChoice);
			}
				
			return pdxXmlDTDAttributeEntityChoices;
		}
			
		private string GetAttributeDefaultValue(string attributeEntityComponentString)
		{
			// <Property version CDATA #FIXED "1.00">
			string			tempText			= attributeEntityComponentString;
			string []		tokens				= tempText.Split (' ');
			string			attributeDefaultValue= tokens [2].Trim ();
				
			return attributeDefaultValue;
		}
	}
}
