/*
 * Keeps a static list of opened product-data packages and combines them into one master element
 * tree for comparison and navigation. Adding a package loads it through a lazily created standard
 * reader, then rebuilds the master from scratch. The rebuild turns each package's instance tree
 * into a comparer tree, copies the first one into a fresh master and merges each later one into
 * it. Lookup helpers then search that shared master, and they need at least one package to have
 * been loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NLog;
using PDXplorer;

namespace PDXComparerUI
{
	/// <summary>
	/// Class for processing methods used by the PDXplorer when big Xml Instances file content is being processed
	/// </summary>
	public class PDXComparerUIProcessor
	{
		static readonly Logger m_log = LogManager.GetCurrentClassLogger();

		public enum StatusMessageType
		{
			Error,
			Warning,
			Info
		};

		private static ObservableCollection<PDXComparerPackageUI> m_pdxComparerPackagesUI = new ObservableCollection<PDXComparerPackageUI>();
		private static PDXComparerUIMasterElement m_masterElement = null;

		private static PDXplorer.IPCStandard.IPC257xStandard m_standard = null;

		/// <summary>
		/// Fills an image list from every icon in the resource set, keyed by the lower-cased
		/// resource name, so GetImageIndex can find images by a normalised key.
		/// </summary>
		public static void LoadNavigationTreeViewImageList(TreeView treeView)
		{
			ImageList imageList1 = new ImageList();
			imageList1.ColorDepth = ColorDepth.Depth32Bit;

			foreach (System.Collections.DictionaryEntry valueEntry in PDXplorer.Images.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false))
			{
				imageList1.Images.Add(valueEntry.Key.ToString().ToLower(), valueEntry.Value as Icon);
			}



			treeView.ImageList = imageList1;
		}

		/// <summary>
		/// Looks up a tree image index for a key and returns defaultIndex when no image matches.
		/// </summary>
		public static int GetImageIndex(TreeView treeViewNavigation, string imageKey, int defaultIndex = 0 )
		{
			// Keys that contain one of the known markers collapse to that marker, so "itemmarkups"
			// resolves to "Markups". "Markups" is tested before "Markup" because any key
			// containing the former also contains the latter.
			var valueKey = imageKey.ToLower();
			if (valueKey.Contains("RowNew".ToLower()))
			{
				valueKey = "RowNew";
			}
			else if (valueKey.Contains("RowOld".ToLower()))
			{
				valueKey = "RowOld";
			}
			else if (valueKey.Contains("Markups".ToLower()))
			{
				valueKey = "Markups";
			}
			else if (valueKey.Contains("Markup".ToLower()))
			{
				valueKey = "Markup";
			}

			int index = treeViewNavigation.ImageList.Images.IndexOfKey(valueKey);
			// IndexOfKey gives -1 for a key that is not in the list.
			if (index >= 0)
			{
				return index;
			}

			return defaultIndex;
		}

		public static string GetUIText(string lookupGroup, string lookupName)
		{
			return PDXComparerUI.UITextLookup.GetUIText(lookupGroup, lookupName);
		}

		/// <summary>
		/// Loads a package file, records it in the opened list and returns the master tree rebuilt
		/// from all opened packages, including this one.
		/// </summary>
		public static PDXComparerUIMasterElement AddPDXPackage(string fileName)
		{
			// The reader is created on the first call and reused for every later package and for
			// lazy child loading.
			if (m_standard == null)
			{
				m_standard = PDXplorer.IPCStandard.IPC257xStandard.Create();
			}
			var packageElement = m_standard.GetProductDataeXchangePackageElement(fileName);
			// The reader's current package is read right after the load call, and its directory is
			// kept as this package's temporary folder.
			var pdxPackage = m_standard.PdxPackage;

			string packageUnzipPath = pdxPackage.PDXDirectory;

			var packageUI = new PDXComparerPackageUI();
			packageUI.AbsolutePDXPackagePath = fileName;
			packageUI.PackageElement = packageElement;
			packageUI.PDXPackageTemporaryFolder = packageUnzipPath;
			packageUI.ProcessingInstruction = pdxPackage.ProcessingInstruction;

			//Check to see if we are running in a mode where we only compare the items with attribute isTopLevel="Yes"
			var filter = new List<KeyValuePair<string, string>>();
			filter.Add(new KeyValuePair<string, string>("isTopLevel", "Yes"));
			var count = packageElement.GetChildInstanceElementsByNameAndAttributesCount("Item", filter);

			// Top-level match mode is on only when exactly one top-level Item exists. Zero or two
			// or more leave it off.
			if (count == 1)
			{
				packageUI.TopLevelItemMatchMode = true;
			}


			m_pdxComparerPackagesUI.Add(packageUI);

			m_masterElement = LoadOpenedPDXPackages();

			return m_masterElement;
		}

		/// <summary>
		/// Creates the master from the first tree passed in after a reset, and merges every later
		/// tree into the existing master.
		/// </summary>
		private static PDXComparerUIMasterElement MergePDXComparerUIMasterElement(PDXComparerUIElement secondFileRootElement)
		{
			if (m_masterElement == null)
			{
				m_masterElement = new PDXComparerUIMasterElement();
				CopyComparerUIElementToMasterElement(secondFileRootElement, m_masterElement);
				return m_masterElement;
			}

			PDXComparerMerger.Merge(m_masterElement, secondFileRootElement);

			return m_masterElement;
		}



		/// <summary>
		/// Deep-copies a comparer tree into the master's root. Each copied element flagged
		/// top-level is also registered with the master, and the copies keep a reference to the
		/// same standard instance elements.
		/// </summary>
		private static void CopyComparerUIElementToMasterElement(PDXComparerUIElement comparerUIElement, PDXComparerUIMasterElement masterElement)
		{
			var comparerElementCopy = new PDXComparerUIElement();


			masterElement.PDXPackageElement = comparerElementCopy;

			comparerElementCopy.ElementName = comparerUIElement.ElementName;
			comparerElementCopy.ElementDisplayName = comparerUIElement.ElementDisplayName;
			comparerElementCopy.IsTopLevelElement = comparerUIElement.IsTopLevelElement;
			if (comparerUIElement.IsTopLevelElement)
			{
				masterElement.AddTopLevelElement(comparerElementCopy);
			}

			comparerElementCopy.StandardInstanceElement = comparerUIElement.StandardInstanceElement;

			CopyComparerUIElementAttributes(comparerElementCopy, comparerUIElement);
			CopyComparerUIElementChildren(masterElement, comparerElementCopy, comparerUIElement);

			masterElement.PDXPackageElement = comparerElementCopy;
		}



		/// <summary>
		/// Recurses depth-first, and adds children to the copy in the same order as the source.
		/// </summary>
		private static void CopyComparerUIElementChildren(PDXComparerUIMasterElement masterElement, PDXComparerUIElement comparerUIElementCopy, PDXComparerUIElement comparerUIElement)
		{
			var count = comparerUIElement.CountOfChildren;
			for (int i = 0; i < count; i++)
			{
				var childComparerElementToBeAdded = comparerUIElementCopy.AddChildComparerElement();
				var childComparerElement = comparerUIElement.GetChildElementAt(i);

				childComparerElementToBeAdded.ElementName = childComparerElement.ElementName;
				childComparerElementToBeAdded.ElementDisplayName = childComparerElement.ElementDisplayName;
				childComparerElementToBeAdded.IsTopLevelElement = childComparerElement.IsTopLevelElement;
				if (childComparerElementToBeAdded.IsTopLevelElement)
				{
					masterElement.AddTopLevelElement(childComparerElementToBeAdded);
				}

				childComparerElementToBeAdded.StandardInstanceElement = childComparerElement.StandardInstanceElement;


				CopyComparerUIElementAttributes(childComparerElementToBeAdded, childComparerElement);
				CopyComparerUIElementChildren(masterElement, childComparerElementToBeAdded, childComparerElement);
			}
		}

		/// <summary>
		/// Each copied attribute receives exactly one value, taken from GetAttributeValue on the
		/// source attribute.
		/// </summary>
		private static void CopyComparerUIElementAttributes(PDXComparerUIElement comparerUIElementCopy, PDXComparerUIElement comparerUIElement)
		{
			var count = comparerUIElement.CountOfAttributes;
			for (int i = 0; i < count; i++ )
			{
				var attributeCopy = comparerUIElementCopy.AddComparerUiAttribute();
				var attribute = comparerUIElement.GetAttributeAt(i);

				attributeCopy.AttributeName = attribute.AttributeName;
				attributeCopy.AttributeDisplayName = attribute.AttributeDisplayName;
				attributeCopy.StandardDTDAttribute = attribute.StandardDTDAttribute;

				var attributeValueCopy = attributeCopy.AddAttributeValue();
				attributeValueCopy.AttributeValue = attribute.GetAttributeValue();
			}
		}

		/// <summary>
		/// Rebuilds the package's comparer tree from its instance element on every call and
		/// replaces any tree stored before.
		/// </summary>
		private static void BuildComparerUiElement(PDXComparerPackageUI packageUI, bool isTopLevelMatchMode)
		{
			var packageElement = packageUI.PackageElement;

			var comparerElement = BuildComparerUiElement(packageElement,isTopLevelMatchMode);

			packageUI.ComparerUiElement = comparerElement;
		}



		private static PDXComparerUIElement BuildComparerUiElement(PDXplorer.IPCStandard.IPC257xStandardInstanceElement packageElement, bool isTopLevelItemMatchMode)
		{
			var comparerElement = new PDXComparerUIElement();

			comparerElement.ElementName = packageElement.ElementName;
			comparerElement.ElementDisplayName = packageElement.ElementDisplayName;

			//If the element name is "Item" and the "isTopLevel" attribute is present and is "yes" then set the IsTopLevelElement to true
			var isTopLevelAttributeValue = packageElement.GetAttributeValue("isTopLevel");
			// The comparison is case-sensitive. An Item with isTopLevel="yes" or any other value
			// is not flagged.
			if (isTopLevelAttributeValue == "Yes" && packageElement.ElementName == "Item")
			{
				comparerElement.IsTopLevelElement = true;
			}

			comparerElement.StandardInstanceElement = packageElement;

			BuildComparerUIElementAttributes(packageElement, comparerElement);

			BuildComparerUiElementChildren(packageElement, comparerElement);

			return comparerElement;
		}






		/// <summary>
		/// Mirrors instance children into comparer children in order, and recurses into each child.
		/// </summary>
		private static void BuildComparerUiElementChildren(PDXplorer.IPCStandard.IPC257xStandardInstanceElement packageElement, PDXComparerUIElement comparerUIElement)
		{
			var childElements = packageElement.IPC257xStandardInstanceChildElements;
			int count = childElements.Count;
			for (int i = 0; i < count; i++)
			{
				var packageChildElement = comparerUIElement.AddChildComparerElement();

				var childElement = childElements[i];

				if (childElement.HasChildElements)
				{
					// Children are loaded on demand. Loading must happen before the recursive
					// call, because that call reads the child's child collection. This relies on
					// m_standard having been created by AddPDXPackage.
					if (!childElement.ChildElementsLoaded)
					{
						m_standard.LoadChildInstanceElements(childElement);
					}
				}

				packageChildElement.ElementName = childElement.ElementName;
				packageChildElement.ElementDisplayName = childElement.ElementDisplayName;

				//If the element name is "Item" and the "isTopLevel" attribute is present and is "yes" then set the IsTopLevelElement to true
				var isTopLevelAttributeValue = childElement.GetAttributeValue("isTopLevel");
				if (isTopLevelAttributeValue == "Yes" && childElement.ElementName == "Item")
				{
					packageChildElement.IsTopLevelElement = true;
				}

				packageChildElement.StandardInstanceElement = childElement;

				BuildComparerUIElementAttributes(childElement, packageChildElement);

				BuildComparerUiElementChildren(childElement, packageChildElement);
			}
		}

		private static void BuildComparerUIElementAttributes(PDXplorer.IPCStandard.IPC257xStandardInstanceElement packageElement, PDXComparerUIElement comparerUIElement)
		{
			var instanceAttributes = packageElement.IPC257xStandardInstanceAttributes;

			int count = instanceAttributes.Count;
			for (int i = 0; i < count; i++)
			{
				var iPC257xStandardInstanceAttribute = instanceAttributes[i];

				var comparerUIAttribute = comparerUIElement.AddComparerUiAttribute();

				comparerUIAttribute.AttributeName = iPC257xStandardInstanceAttribute.AttributeName;
				comparerUIAttribute.AttributeDisplayName = iPC257xStandardInstanceAttribute.AttributeDisplayName;

				// The DTD attribute is looked up again by attribute name through the same instance
				// collection's indexer.
				comparerUIAttribute.StandardDTDAttribute = packageElement.IPC257xStandardInstanceAttributes[iPC257xStandardInstanceAttribute.AttributeName].IPC257xStandardDTDAttribute;

				BuildComparerUiElementAttributeValue(iPC257xStandardInstanceAttribute, comparerUIAttribute);
			}
		}

		private static void BuildComparerUiElementAttributeValue(PDXplorer.IPCStandard.IPC257xStandardInstanceAttribute instanceAttribute, PDXComparerUIAttribute comparerUIAttribute)
		{
			var attributeValue = instanceAttribute.AttributeValue;

			var comparerUIAttributeValue = comparerUIAttribute.AddAttributeValue();
			comparerUIAttributeValue.AttributeValue = attributeValue;
		}

		/// <summary>
		/// Returns the live collection. Later adds and closes show through it.
		/// </summary>
		public static IEnumerable<PDXComparerPackageUI> GetOpenedPDXPackageFiles()
		{
			return m_pdxComparerPackagesUI;
		}

		public static string GetFileNameAt(int index)
		{
			var packageUi = m_pdxComparerPackagesUI[index];
			return packageUi.PDXPackageFileName;
		}

		public static string[] GetSummaryAttributesOfElement(string elementName)
		{
			var value = SummaryAttributesLookup.GetSummaryAttributesOfElement(elementName);

			return value;
		}



		public static int CountOfOpenedFiles
		{
			get
			{
				return m_pdxComparerPackagesUI.Count;
			}
		}

		/// <summary>
		/// Describes the generator of the most recently opened package from its processing
		/// instruction. With no package opened, the index is -1 and the indexer throws.
		/// </summary>
		public static string GetPDXGenerator()
		{
			string result = "generator not identified";

			var pdxComparerUIPackage = m_pdxComparerPackagesUI[m_pdxComparerPackagesUI.Count -1];



			System.Xml.XmlProcessingInstruction processingInstructionRoot = pdxComparerUIPackage.ProcessingInstruction;
			if (processingInstructionRoot != null)
			{
				// The padding guarantees at least four parts after splitting. For example, "A/B"
				// becomes "A/B/-/-/-", which splits into A, B, -, -, -, so parts [2] and [3] exist
				// and read "-".
				result = processingInstructionRoot.Data + "/-/-/-";

				string[] processingInstructionRootData = result.Split('/');

				// A first known generator name yields "packaged by ... release x.y", built from
				// parts 2 and 3. For "X/Y/3/2", that gives "3.2".
				if (processingInstructionRoot.Data.Contains("CalveVel"))
				{
					result = "packaged by CalveVel PLM release " + processingInstructionRootData[2] + "." + processingInstructionRootData[3];
				}
				else
				{
					// Other known names format parts 1–3 in their own way. Any unknown generator
					// falls back to the raw data text after "generator ".
					result = "generator ";
					if (processingInstructionRoot.Data.Contains("PDXplorer"))
					{
						result += "PDXplorer Editor release " + processingInstructionRootData[2] + "." + processingInstructionRootData[3];
					}
					else if (processingInstructionRoot.Data.Contains("Arena"))
					{
						result += "AS/" + processingInstructionRootData[2] + "/" + processingInstructionRootData[3];
					}
					else if (processingInstructionRoot.Data.Contains("Agile") || processingInstructionRoot.Data.Contains("Oracle"))
					{
						result += "OR/" + processingInstructionRootData[1].Replace("Agile", "").Trim() + "/" + processingInstructionRootData[2] + "/" + processingInstructionRootData[3];
					}
					else
					{
						result += processingInstructionRoot.Data;
					}
				}
			}

			return result;
		}

		public static string GetPDXPackageTempDirectoryAt(int valueNo)
		{
			var pdxComparerUIPackage = m_pdxComparerPackagesUI[valueNo];
			return pdxComparerUIPackage.PDXPackageTemporaryFolder;
		}

		/// <summary>
		/// Removes every entry whose path equals packagePath. The master tree is not rebuilt here,
		/// so it keeps its old content until LoadOpenedPDXPackages runs.
		/// </summary>
		public static void ClosePDXPackage(string packagePath)
		{
			var count = m_pdxComparerPackagesUI.Count;
			int i = 0;
			while (i < count)
			{
				var pdxComparerUIPackage = m_pdxComparerPackagesUI[i];
				var valuePackagePath = pdxComparerUIPackage.AbsolutePDXPackagePath;
				// After a removal the index stays put, because the next item shifts into slot i.
				// For paths A, B, B, closing B removes slot 1 twice and leaves only A.
				if (packagePath == valuePackagePath)
				{
					m_pdxComparerPackagesUI.RemoveAt(i);
					count = m_pdxComparerPackagesUI.Count;
				}
				else
				{
					i++;
				}

			}
		}

		/// <summary>
		/// Clearing the master first makes the first package copy into a new master and every later
		/// one merge. With no packages opened, the method returns null.
		/// </summary>
		public static PDXComparerUIMasterElement LoadOpenedPDXPackages()
		{
			m_masterElement = null;
			bool isTopLevelItemMatchMode = IsTopLevelItemMatchMode();

			var count = m_pdxComparerPackagesUI.Count;
			for (int i = 0; i < count; i++)
			{
				var pdxComparerUIPackage = m_pdxComparerPackagesUI[i];

				BuildComparerUiElement(pdxComparerUIPackage, isTopLevelItemMatchMode);

				var current = pdxComparerUIPackage.ComparerUiElement;
				m_masterElement = MergePDXComparerUIMasterElement(current);
			}



			return m_masterElement;
		}

		/// <summary>
		/// With one package, the top-level count is recomputed from its element. With several, all
		/// of them must carry the flag. With none, the loop is skipped and the method returns true.
		/// </summary>
		public static bool IsTopLevelItemMatchMode()
		{
			var count = m_pdxComparerPackagesUI.Count;
			if (count == 1)
			{
				var pdxComparerUIPackage = m_pdxComparerPackagesUI[0];
				var filter = new List<KeyValuePair<string, string>>();
				filter.Add(new KeyValuePair<string, string>("isTopLevel", "Yes"));
				var countOfItem = pdxComparerUIPackage.PackageElement.GetChildInstanceElementsByNameAndAttributesCount("Item", filter);
				if (countOfItem == 1)
				{
					return true;
				}
				return false;
			}

			for (int i = 0; i < count; i++)
			{
				var pdxComparerUIPackage = m_pdxComparerPackagesUI[i];
				if (pdxComparerUIPackage.TopLevelItemMatchMode == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Used only internally during Merge from the second package root element
		/// </summary>
		/// <param name="childElementToBeAdded"></param>
		internal static void AddTopLevelElement(PDXComparerUIElement childElementToBeAdded)
		{
			// Needs a master element to exist already. Calling this before any load throws.
			m_masterElement.AddTopLevelElement(childElementToBeAdded);
		}

		/// <summary>
		/// Searches only the first "Items" child of the master's root. It returns the first Item
		/// whose named attribute has any value equal to value, or null when there is no Items, no
		/// Item or no match.
		/// </summary>
		public static PDXComparerUIElement GetItemElementByItemUniqueItdentifer(string attributeName, string value)
		{
			var pdxPackageElement = m_masterElement.PDXPackageElement;

			var childElements = pdxPackageElement.GetChildElementsByName("Items");
			if (childElements.Count == 0)
			{
				return null;
			}

			var firstChildElement = childElements[0];

			var itemElements = firstChildElement.GetChildElementsByName("Item");
			if (itemElements.Count == 0)
			{
				return null;
			}

			for (int i = 0; i < itemElements.Count; i++)
			{
				var itemElement = itemElements[i];
				var itemNumberAttribute = itemElement.GetAttributeByAttributeName(attributeName);

				foreach (var itemNumberAttributeValue in itemNumberAttribute.AttributeValues)
				{
					var valueValue = itemNumberAttributeValue.AttributeValue;
					if (value == valueValue)
					{
						return itemElement;
					}
				}

			}

			return null;
		}

		public static string GetPDXPackageTempDirectoryAt(string packagePath)
		{
			var count = m_pdxComparerPackagesUI.Count;
			for (int i = 0; i < count; i++)
			{
				var pdxComparerUIPackage = m_pdxComparerPackagesUI[i];
				var valuePackagePath = pdxComparerUIPackage.AbsolutePDXPackagePath;
				if (packagePath == valuePackagePath)
				{
					return pdxComparerUIPackage.PDXPackageTemporaryFolder;
				}
			}
			return null;
		}



		/// <summary>
		/// ID and IDREF types are matched case-insensitively through ToUpper. The three attribute
		/// names are matched case-sensitively.
		/// </summary>
		public static bool UninterestingAttribute(PDXplorer.IPCStandard.IPC257xStandardDTDAttribute iPC257xStandardDTDAttribute)
		{
			return (iPC257xStandardDTDAttribute.AttributeType.ToUpper() == "ID" ||
			iPC257xStandardDTDAttribute.AttributeType.ToUpper() == "IDREF" ||
			iPC257xStandardDTDAttribute.AttributeName == "contactIdentifier" ||
			iPC257xStandardDTDAttribute.AttributeName == "fileIdentifier" ||
			iPC257xStandardDTDAttribute.AttributeName == "isTopLevel");
		}

		/// <summary>
		/// Returns the DTD element's attribute names in the order of its attribute collection.
		/// </summary>
		public static string[] GetAllAttributesFromDtdElement(PDXplorer.IPCStandard.IPC257xStandardDTDElement iPC257xStandardDTDElement)
		{
			var result = new List<string>();
			var attributes = iPC257xStandardDTDElement.IPC257xStandardDTDAttributes;
			foreach (PDXplorer.IPCStandard.IPC257xStandardDTDAttribute iPC257xStandardDTDAttribute in attributes)
			{
				result.Add(iPC257xStandardDTDAttribute.AttributeName);
			}

			return result.ToArray();
		}

		/// <summary>
		/// An Item matches when its attribute's value at position j equals identifier j for every
		/// j. Values past the list's length are ignored, so A, B matches values A, B, C. An empty
		/// list matches the first Item.
		/// </summary>
		public static PDXComparerUIElement GetItemElementByItemUniqueItdentifer(string attributeName, List<string> billOfMaterialItemUniqueIdentifiers)
		{
			var pdxPackageElement = m_masterElement.PDXPackageElement;

			var childElements = pdxPackageElement.GetChildElementsByName("Items");
			if (childElements.Count == 0)
			{
				return null;
			}

			var firstChildElement = childElements[0];

			var itemElements = firstChildElement.GetChildElementsByName("Item");
			if (itemElements.Count == 0)
			{
				return null;
			}

			for (int i = 0; i < itemElements.Count; i++)
			{
				var itemElement = itemElements[i];
				var itemNumberAttribute = itemElement.GetAttributeByAttributeName(attributeName);

				var isMatch = true;
				for (int j = 0, len = billOfMaterialItemUniqueIdentifiers.Count; j < len; j++)
				{
					var billOfMaterialItemUniqueIdentifier = billOfMaterialItemUniqueIdentifiers[j];

					var valueValue = itemNumberAttribute.GetAttributeValueAt(j);

					if (billOfMaterialItemUniqueIdentifier != valueValue)
					{
						isMatch = false;
						break;
					}
				}
				if (isMatch == true)
				{
					return itemElement;
				}
			}

			return null;
		}


	}
}
