/*
 * Describes one attribute of a DTD element and gathers extra metadata about it during
 * construction. The constructor runs a series of AttributeEntityDescriptor queries keyed by the
 * element and attribute names. When the lookup flag is "Yes" it copies lookup targets from
 * LookupDescriptor, and when the referential-integrity flag is "Yes" it copies the element
 * returned by ReferentialIntegrityDescriptor. The type, the DTD default and the choices are not
 * read here; IPC257xStandardDTDElements fills them in after construction. The descriptor-derived
 * values are read only once, at construction.
 */
using System.Windows;

namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDAttribute
	{
		#region "Constructors"
		/// <summary>
		/// The collections are created before SetOtherAttributeInformation runs because the lookup
		/// and referential-integrity steps add to them and write to them; in the reverse order
		/// those steps would dereference null fields. AttributeType and AttributeDefaultValue are
		/// not filled here and stay empty until the caller sets them.
		/// </summary>
		public IPC257xStandardDTDAttribute(string elementName, string attributeName)
		{
			this.elementName = elementName;
			this.attributeName = attributeName;
			ipc257xStandardDTDAttributeChoices = new IPC257xStandardDTDAttributeChoices();
			ipc257xStandardDTDLookupElements = new IPC257xStandardDTDLookupElements();
			ipc257xStandardDTDReferentialIntegrityElement = new IPC257xStandardDTDReferentialIntegrityElement();
			SetOtherAttributeInformation();
		}
		#endregion

		#region "Properties"
		/// <summary>
		/// Changing ElementName or AttributeName after construction does not re-read the metadata.
		/// Every descriptor-derived property keeps the values read for the names passed to the
		/// constructor.
		/// </summary>
		public string ElementName
		{
			get { return elementName; }
			set { elementName = value; }
		}

		public string AttributeName
		{
			get { return attributeName; }
			set { attributeName = value; }
		}

		public string AttributeDisplayName
		{
			get { return attributeDisplayName; }
			set { attributeDisplayName = value; }
		}

		/// <summary>
		/// Empty until the caller assigns it. IPC257xStandardDTDElements sets it from the parsed
		/// DTD and then compares it with "ID" and "IDREF" to flag the owning element.
		/// </summary>
		public string AttributeType
		{
			get { return attributeType; }
			set { attributeType = value; }
		}

		public string AttributeDisplayType
		{
			get { return attributeDisplayType; }
			set { attributeDisplayType = value; }
		}

		public string LinkElementName
		{
			get { return linkElementName; }
			set { linkElementName = value; }
		}

		public string LinkAttributeName
		{
			get { return linkAttributeName; }
			set { linkAttributeName = value; }
		}

		/// <summary>
		/// Only the exact string "Yes" makes the constructor fill IPC257xStandardDTDLookupElements.
		/// The comparison is ordinal and case-sensitive, so "yes" leaves the collection empty.
		/// </summary>
		public string Lookup
		{
			get { return lookup; }
			set { lookup = value; }
		}

		public string LookupElement
		{
			get { return lookupElement; }
			set { lookupElement = value; }
		}

		public string LookupAttribute
		{
			get { return lookupAttribute; }
			set { lookupAttribute = value; }
		}

		public string LookupIDREF
		{
			get { return lookupIDREF; }
			set { lookupIDREF = value; }
		}

		public string HasOtherAttribute
		{
			get { return hasOtherAttribute; }
			set { hasOtherAttribute = value; }
		}

		public string OtherAttribute
		{
			get { return otherAttribute; }
			set { otherAttribute = value; }
		}

		public string IsOtherAttribute
		{
			get { return isOtherAttribute; }
			set { isOtherAttribute = value; }
		}

		public string ComplementaryAttribute
		{
			get { return complementaryAttribute; }
			set { complementaryAttribute = value; }
		}

		/// <summary>
		/// Read-only reference to a collection created in the constructor. It starts empty and is
		/// filled through its Add method, which IPC257xStandardDTDElements calls only for
		/// attributes of type "CHOICE".
		/// </summary>
		public IPC257xStandardDTDAttributeChoices IPC257xStandardDTDAttributeChoices
		{
			get { return ipc257xStandardDTDAttributeChoices; }
		}

		/// <summary>
		/// Holds the default taken from the parsed DTD and set by the caller. It is separate from
		/// DefaultValue, which the constructor reads from AttributeEntityDescriptor.
		/// </summary>
		public string AttributeDefaultValue
		{
			get { return attributeDefaultValue; }
			set { attributeDefaultValue = value; }
		}

		public string DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value; }
		}

		/// <summary>
		/// Unlike the choices, this collection can be replaced through the setter, which discards
		/// whatever the constructor copied in.
		/// </summary>
		public IPC257xStandardDTDLookupElements IPC257xStandardDTDLookupElements
		{
			get { return ipc257xStandardDTDLookupElements; }
			set { ipc257xStandardDTDLookupElements = value; }
		}

		/// <summary>
		/// Only "Yes" makes the constructor copy the element named by ReferentialIntegrityElement.
		/// </summary>
		public string EnforceReferentialIntegrity
		{
			get { return enforceReferentialIntegrity; }
			set { enforceReferentialIntegrity = value; }
		}

		public string ReferentialIntegrityElement
		{
			get { return referentialIntegrityElement; }
			set { referentialIntegrityElement = value; }
		}
		#endregion

		private void SetOtherAttributeInformation()
		{
			attributeDisplayName = AttributeEntityDescriptor.GetAttributeDisplayName(elementName, attributeName);
			attributeDisplayType = AttributeEntityDescriptor.GetAttributeDisplayType(elementName, attributeName);
			linkElementName = AttributeEntityDescriptor.GetLinkElementName(elementName, attributeName);
			linkAttributeName = AttributeEntityDescriptor.GetLinkAttributeName(elementName, attributeName);
			lookup = AttributeEntityDescriptor.GetLookup(elementName, attributeName);

			// This step uses only elementName and attributeName, so it does not depend on the
			// lookup fields read after it.
			if (lookup == "Yes")
			{
				SetIPC257xStandardDTDLookupElements();
			}

			lookupElement = AttributeEntityDescriptor.GetLookupElement(elementName, attributeName);
			lookupAttribute = AttributeEntityDescriptor.GetLookupAttribute(elementName, attributeName);
			lookupIDREF = AttributeEntityDescriptor.GetLookupIDREF(elementName, attributeName);
			hasOtherAttribute = AttributeEntityDescriptor.GetHasOtherAttribute(elementName, attributeName);
			otherAttribute = AttributeEntityDescriptor.GetOtherAttribute(elementName, attributeName);
			isOtherAttribute = AttributeEntityDescriptor.GetIsOtherAttribute(elementName, attributeName);
			complementaryAttribute = AttributeEntityDescriptor.GetComplementaryAttribute(elementName, attributeName);
			defaultValue = AttributeEntityDescriptor.GetDefaultValue(elementName, attributeName);
			// Read before the check below because SetIPC257xStandardDTDReferentialIntegrityElement
			// looks up the element by this field. Moving this line after that call would run the
			// query with the initial empty string.
			referentialIntegrityElement = AttributeEntityDescriptor.GetReferentialIntegrityElement(elementName, attributeName);
			enforceReferentialIntegrity = AttributeEntityDescriptor.GetEnforceReferentialIntegrity(elementName, attributeName);

			if (enforceReferentialIntegrity == "Yes")
			{
				SetIPC257xStandardDTDReferentialIntegrityElement();
			}
		}

		/// <summary>
		/// Builds new lookup element and lookup attribute objects and copies only their names
		/// across. Later edits to this attribute's collection therefore do not reach the objects
		/// the descriptor returned, and the reverse holds too. Each call appends, so calling it
		/// twice would add every entry again.
		/// </summary>
		private void SetIPC257xStandardDTDLookupElements()
		{
			IPC257xStandardDTDLookupElements lookupElements = LookupDescriptor.GetLookupElements(elementName, attributeName);

			// When there is no lookup data for this element and attribute pair, the collection
			// stays empty instead of failing.
			if (lookupElements == null)
			{
				return;
			}

			int lookupElementsCount = lookupElements.Count;

			for (int lookupElementIndex = 0; lookupElementIndex < lookupElementsCount; lookupElementIndex++)
			{
				IPC257xStandardDTDLookupElement lookupElement = lookupElements[lookupElementIndex];
				string targetElementName = lookupElement.ElementName;
				IPC257xStandardDTDLookupElement ipc257xStandardDTDLookupElement = new IPC257xStandardDTDLookupElement();

				ipc257xStandardDTDLookupElement.ElementName = targetElementName;

				int ipc257xLookupAttributesCount = lookupElement.IPC257xStandardDTDLookupAttributes.Count;

				for (int ipc257xLookupAttributeIndex = 0; ipc257xLookupAttributeIndex < ipc257xLookupAttributesCount; ipc257xLookupAttributeIndex++)
				{
					IPC257xStandardDTDLookupAttribute ipc257xLookupAttribute = lookupElement.IPC257xStandardDTDLookupAttributes[ipc257xLookupAttributeIndex];
					string sourceAttributeName = ipc257xLookupAttribute.SourceAttributeName;
					string targetAttributeName = ipc257xLookupAttribute.TargetAttributeName;
					IPC257xStandardDTDLookupAttribute ipc257xStandardDTDLookupAttribute = new IPC257xStandardDTDLookupAttribute();

					ipc257xStandardDTDLookupAttribute.SourceAttributeName = sourceAttributeName;
					ipc257xStandardDTDLookupAttribute.TargetAttributeName = targetAttributeName;

					ipc257xStandardDTDLookupElement.IPC257xStandardDTDLookupAttributes.Add(ipc257xStandardDTDLookupAttribute);
				}

				ipc257xStandardDTDLookupElements.Add(ipc257xStandardDTDLookupElement);
			}
		}

		/// <summary>
		/// Unlike the lookup copy, this descriptor is keyed by the referential-integrity element
		/// name alone, not by this attribute's names. The target object already exists, so only its
		/// name and its attribute list are written.
		/// </summary>
		private void SetIPC257xStandardDTDReferentialIntegrityElement()
		{
			IPC257xStandardDTDReferentialIntegrityElement referentialIntegrityDTDElement = ReferentialIntegrityDescriptor.GetReferentialIntegrityDTDElement(referentialIntegrityElement);

			// A null result keeps the empty element created in the constructor, with ElementName
			// "" and no attributes.
			if (referentialIntegrityDTDElement == null)
			{
				return;
			}

			string referentialIntegrityDTDElementName = referentialIntegrityDTDElement.ElementName;

			ipc257xStandardDTDReferentialIntegrityElement.ElementName = referentialIntegrityDTDElementName;

			int referentialIntegrityDTDAttributesCount = referentialIntegrityDTDElement.IPC257xStandardDTDReferentialIntegrityAttributes.Count;

			for (int referentialIntegrityDTDAttributeIndex = 0; referentialIntegrityDTDAttributeIndex < referentialIntegrityDTDAttributesCount; referentialIntegrityDTDAttributeIndex++)
			{
				IPC257xStandardDTDReferentialIntegrityAttribute referentialIntegrityDTDAttribute = referentialIntegrityDTDElement.IPC257xStandardDTDReferentialIntegrityAttributes[referentialIntegrityDTDAttributeIndex];
				string attributeName = referentialIntegrityDTDAttribute.AttributeName;
				IPC257xStandardDTDReferentialIntegrityAttribute ipc257xStandardDTDReferentialIntegrityAttribute = new IPC257xStandardDTDReferentialIntegrityAttribute();

				ipc257xStandardDTDReferentialIntegrityAttribute.AttributeName = attributeName;

				ipc257xStandardDTDReferentialIntegrityElement.IPC257xStandardDTDReferentialIntegrityAttributes.Add(ipc257xStandardDTDReferentialIntegrityAttribute);
			}
		}

		#region "Fields"
		/// <summary>
		/// The three collection fields are assigned once in the constructor; only the lookup
		/// collection can later be replaced through its setter.
		/// </summary>
		private IPC257xStandardDTDAttributeChoices ipc257xStandardDTDAttributeChoices;
		private IPC257xStandardDTDLookupElements ipc257xStandardDTDLookupElements;
		private IPC257xStandardDTDReferentialIntegrityElement ipc257xStandardDTDReferentialIntegrityElement;
		/// <summary>
		/// The string fields start empty, so values the constructor never touches read as "" rather
		/// than null.
		/// </summary>
		private string elementName = "";
		private string attributeName = "";
		private string attributeDisplayName = "";
		private string attributeType = "";
		private string attributeDisplayType = "";
		private string linkElementName = "";
		private string linkAttributeName = "";
		private string lookup = "";
		private string lookupElement = "";
		private string lookupAttribute = "";
		private string lookupIDREF = "";
		private string hasOtherAttribute = "";
		private string otherAttribute = "";
		private string isOtherAttribute = "";
		private string complementaryAttribute = "";
		private string attributeDefaultValue = "";
		private string defaultValue = "";
		private string enforceReferentialIntegrity = "";
		private string referentialIntegrityElement = "";
		#endregion
	}
}
