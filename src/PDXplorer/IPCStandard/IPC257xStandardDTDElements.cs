/*
 * Builds the element graph from a parsed PDXXmlDtd in two passes. The first pass creates one
 * element per DTD element declaration and attaches its attributes, setting the ID and IDREF flags
 * along the way. The second pass resolves each content-model child name to an element in this
 * collection, records its occurrence and sets the child's parent. Each attribute object pulls its
 * own descriptor metadata when constructed, and the builder then adds the DTD type, default and
 * choices. All name lookups are linear scans over this collection.
 */
using PDXplorer.PdxXml;

namespace PDXplorer.IPCStandard
{
	public class IPC257xStandardDTDElements: System.Collections.CollectionBase
	{
		#region "Constructors"
		/// <summary>
		/// The order of these two calls matters. Child links are resolved by searching this
		/// collection by name, so every element must be added first; otherwise a child declared
		/// later in the DTD than its parent would not be found and would be skipped.
		/// </summary>
		public IPC257xStandardDTDElements(PDXXmlDtd pdxXmlDtd)
		{
			CreateIPC257xStandardDTDElements(pdxXmlDtd);
			CreateIPC257xStandardDTDChildElements(pdxXmlDtd);
		}
		#endregion

		public IPC257xStandardDTDElement this[int index]
		{
			get { return ((IPC257xStandardDTDElement)List[index]); }
		}

		public void Add(IPC257xStandardDTDElement element)
		{
			List.Add(element);
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive comparison. It returns the first element with the
		/// name, so a later duplicate is never found, and it returns null when no element has the
		/// name.
		/// </summary>
		public IPC257xStandardDTDElement GetIPC257xStandardDTDElement(string elementNamePassed)
		{
			int ipc257xStandardDTDElementsCount = this.Count;

			for (int ipc257xStandardDTDElementIndex = 0; ipc257xStandardDTDElementIndex < ipc257xStandardDTDElementsCount; ipc257xStandardDTDElementIndex++)
			{
				IPC257xStandardDTDElement ipc257xStandardDTDElement = this[ipc257xStandardDTDElementIndex];
				string elementName = ipc257xStandardDTDElement.ElementName;

				if (elementName == elementNamePassed)
				{
					return ipc257xStandardDTDElement;
				}
			}

			return null;
		}

		/// <summary>
		/// Creates one element per declaration, in DTD order. Attributes are attached before each
		/// element is added, so the ID and IDREF flags are final once this first pass ends.
		/// </summary>
		private void CreateIPC257xStandardDTDElements(PDXXmlDtd pdxXmlDtd)
		{
			int pdxXmlDtdElementsCount = pdxXmlDtd.PDXXmlDTDElementEntities.Count;

			for (int pdxXmlDtdElementIndex = 0; pdxXmlDtdElementIndex < pdxXmlDtdElementsCount; pdxXmlDtdElementIndex++)
			{
				PDXXmlDTDElementEntity pdxXmlDTDElementEntity = pdxXmlDtd.PDXXmlDTDElementEntities[pdxXmlDtdElementIndex];
				IPC257xStandardDTDElement ipc257xStandardDTDElement = CreateIPC257xStandardDTDElement(pdxXmlDTDElementEntity);

				CreateIPC257xStandardDTDAttributes(ipc257xStandardDTDElement, pdxXmlDtd);
				this.Add(ipc257xStandardDTDElement);
			}
		}

		private IPC257xStandardDTDElement CreateIPC257xStandardDTDElement(PDXXmlDTDElementEntity pdxXmlDTDElementEntity)
		{
			string elementName = pdxXmlDTDElementEntity.ElementName;
			IPC257xStandardDTDElement ipc257xStandardDTDElement = new IPC257xStandardDTDElement(elementName);

			return ipc257xStandardDTDElement;
		}

		private void CreateIPC257xStandardDTDAttributes(IPC257xStandardDTDElement ipc257xStandardDTDElement, PDXXmlDtd pdxXmlDtd)
		{
			string elementName = ipc257xStandardDTDElement.ElementName;
			PDXXmlDTDAttributeListEntity pdxXmlDTDAttributeListEntity = pdxXmlDtd.PDXXmlDTDAttributeListEntities.GetPDXXmlDTDAttributeListEntity(elementName);

			// An element with no attribute list keeps an empty attribute collection, and both of
			// its flags stay false.
			if (pdxXmlDTDAttributeListEntity == null)
			{
				return;
			}

			int pdxXmlDTDAttributeEntitiesCount = pdxXmlDTDAttributeListEntity.PDXXmlDTDAttributeEntities.Count;

			for (int pdxXmlDTDAttributeEntityIndex = 0; pdxXmlDTDAttributeEntityIndex < pdxXmlDTDAttributeEntitiesCount; pdxXmlDTDAttributeEntityIndex++)
			{
				PDXXmlDTDAttributeEntity pdxXmlDTDAttributeEntity = pdxXmlDTDAttributeListEntity.PDXXmlDTDAttributeEntities[pdxXmlDTDAttributeEntityIndex];
				IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute = CreateIPC257xStandardDTDAttribute(pdxXmlDTDAttributeEntity, elementName);
				
				ipc257xStandardDTDElement.IPC257xStandardDTDAttributes.Add(ipc257xStandardDTDAttribute);
				
				// The flags are only ever set to true, so one ID attribute is enough. For an
				// element whose attributes have the types "CDATA" and "ID", IsIDElement becomes
				// true and IsIDREFElement stays false. This works only because
				// CreateIPC257xStandardDTDAttribute assigns AttributeType before returning.
				if (ipc257xStandardDTDAttribute.AttributeType == "ID")
				{
					ipc257xStandardDTDElement.IsIDElement = true;
				}

				if (ipc257xStandardDTDAttribute.AttributeType == "IDREF")
				{
					ipc257xStandardDTDElement.IsIDREFElement = true;
				}
			}
		}

		private IPC257xStandardDTDAttribute CreateIPC257xStandardDTDAttribute(PDXXmlDTDAttributeEntity pdxXmlDTDAttributeEntity, string elementName)
		{
			string attributeName = pdxXmlDTDAttributeEntity.AttributeName;
			// The constructor has already pulled all descriptor metadata for these names; the type
			// and DTD default are assigned afterwards.
			IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute = new IPC257xStandardDTDAttribute(elementName, attributeName);
			string attributeType = pdxXmlDTDAttributeEntity.AttributeType;

			// Only the exact type "CHOICE" copies the enumerated values; every other type leaves
			// the choices empty.
			if (attributeType == "CHOICE")
			{
				CreateIPC257xStandardDTDAttributeChoices(ipc257xStandardDTDAttribute, pdxXmlDTDAttributeEntity);
			}

			string attributeDefaultValue = pdxXmlDTDAttributeEntity.AttributeDefaultValue;

			ipc257xStandardDTDAttribute.AttributeName = attributeName;
			ipc257xStandardDTDAttribute.AttributeType = attributeType;
			ipc257xStandardDTDAttribute.AttributeDefaultValue = attributeDefaultValue;

			return ipc257xStandardDTDAttribute;
		}

		private void CreateIPC257xStandardDTDAttributeChoices(IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute, PDXXmlDTDAttributeEntity pdxXmlDTDAttributeEntity)
		{
			int pdxXmlDTDAttributeEntityChoicesCount = pdxXmlDTDAttributeEntity.PDXXmlDTDAttributeEntityChoices.Count;

			for (int pdxXmlDTDAttributeEntityChoiceIndex = 0; pdxXmlDTDAttributeEntityChoiceIndex < pdxXmlDTDAttributeEntityChoicesCount; pdxXmlDTDAttributeEntityChoiceIndex++)
			{
				string choice = pdxXmlDTDAttributeEntity.PDXXmlDTDAttributeEntityChoices[pdxXmlDTDAttributeEntityChoiceIndex];
				ipc257xStandardDTDAttribute.IPC257xStandardDTDAttributeChoices.Add(choice);
			}
		}

		/// <summary>
		/// Runs only after the first pass, when every declared element is already in this
		/// collection.
		/// </summary>
		private void CreateIPC257xStandardDTDChildElements(PDXXmlDtd pdxXmlDtd)
		{
			int ipc257xStandardDTDElementsCount = this.Count;

			for (int ipc257xStandardDTDElementIndex = 0; ipc257xStandardDTDElementIndex < ipc257xStandardDTDElementsCount; ipc257xStandardDTDElementIndex++)
			{
				IPC257xStandardDTDElement ipc257xStandardDTDElement = this[ipc257xStandardDTDElementIndex];
				CreateIPC257xStandardDTDChildElement(ipc257xStandardDTDElement, pdxXmlDtd);
			}
		}

		private void CreateIPC257xStandardDTDChildElement(IPC257xStandardDTDElement ipc257xStandardDTDElement, PDXXmlDtd pdxXmlDtd)
		{
			string elementName = ipc257xStandardDTDElement.ElementName;
			PDXXmlDTDElementEntity pdxXmlDTDElementEntity = pdxXmlDtd.PDXXmlDTDElementEntities.GetPDXXmlDTDElementEntity(elementName);
			int pdxXmlDTDChildElementEntitiesCount = pdxXmlDTDElementEntity.PDXXmlDTDChildElementEntities.Count;

			for (int pdxXmlDtdChildElementIndex = 0; pdxXmlDtdChildElementIndex < pdxXmlDTDChildElementEntitiesCount; pdxXmlDtdChildElementIndex++)
			{
				PDXXmlDTDChildElementEntity pdxXmlDtdChildElementEntity = pdxXmlDTDElementEntity.PDXXmlDTDChildElementEntities[pdxXmlDtdChildElementIndex];
				string childElementName = pdxXmlDtdChildElementEntity.ChildElementName;
				char childElementOccurrence = pdxXmlDtdChildElementEntity.Occurrences;

				// EMPTY and #PCDATA are DTD content keywords, not element names, so they produce
				// no child entry.
				if (childElementName == "EMPTY" || childElementName == "#PCDATA")
				{
					continue;
				}

				IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = new IPC257xStandardDTDChildElement();

				ipc257xStandardDTDChildElement.Occurrence = childElementOccurrence;
				// A child name that is not declared as an element gets no child entry.
				ipc257xStandardDTDChildElement.IPC257xStandardDTDElement = this.GetIPC257xStandardDTDElement(childElementName);
				if (ipc257xStandardDTDChildElement.IPC257xStandardDTDElement == null)
				{
					continue;
				}
				// The child element object is shared by every parent that lists it, so
				// ParentDTDElement is overwritten on each link and ends up as the last parent
				// processed. If X and Y both contain Z and X comes first, Z.ParentDTDElement is Y.
				// An element that lists itself becomes its own parent.
				ipc257xStandardDTDChildElement.IPC257xStandardDTDElement.ParentDTDElement = ipc257xStandardDTDElement;
				ipc257xStandardDTDElement.IPC257xStandardDTDChildElements.Add(ipc257xStandardDTDChildElement);
			}
		}
	}
}
