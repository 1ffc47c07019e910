/*
 * Turns an IPC-257x PDX package into an editable tree of IPC257xStandardInstanceElement objects,
 * and writes that tree back as pdx.xml inside a package. Loading runs in a fixed order: the
 * package is opened, the DTD model is built, and only then is the root instance element built,
 * because every instance element is constructed against that DTD model. Child elements are built
 * one level at a time. Subtrees that are not expanded yet wait in a deferred list until
 * LoadChildInstanceElements or a save expands them. The ID and IDREF registries, created once per
 * object, are shared by every element in the tree, which lets IDREF attributes be checked against
 * IDs right after loading.
 */
namespace PDXplorer.IPCStandard
{
    using System;

    public class IPC257xStandard
    {
        /// <summary>
        /// Built from the package's DTD before any instance element exists, and passed into each
        /// instance element so it can look up its DTD definition.
        /// </summary>
        private IPC257xStandardDTDElements ipc257xStandardDTDElements = null;
        /// <summary>
        /// Holds a copy of the attachment names taken at load time, so clearing the package's own
        /// list in Save does not empty it; only the load path sets it.
        /// </summary>
        private PdxXml.PDXFileAttachments fileAttchments;
        /// <summary>
        /// Created once in the constructor and shared with every instance element in the tree.
        /// ValidateIDREFElements searches this registry for link targets.
        /// </summary>
        private IPC257xStandardIDElements ipc257xStandardIDElements = null;
        private IPC257xStandardIDREFElements ipc257xStandardIDREFElements = null;
        private IPC257xStandardInstanceElement productDataeXchangePackageElement = null;
        private PdxXml.PDXPackage pdxPackage = null;
        /// <summary>
        /// Each entry pairs a model element, whose children are not built yet, with its source XML
        /// element, so the children can be built later from the original data.
        /// </summary>
        private System.Collections.ArrayList unloadedIPC257xStandardInstanceElements = null; // UnloadedIPC257xStandardInstanceElement

        public PdxXml.PDXPackage PdxPackage 
        { 
            get 
            { 
                return pdxPackage; 
            } 
        }

        /// <summary>
        /// Package folder path, joined directly to file names such as "pdx.xml" with no separator
        /// added.
        /// </summary>
        private string absoluteDirectoryNameOfPDXPackage = "";

        /// <summary>
        /// The constructor is private, so instances come from Create. The shared registries and the
        /// deferred list are allocated here before any load or create call uses them.
        /// </summary>
        private IPC257xStandard()
        {
            ipc257xStandardIDElements = new IPC257xStandardIDElements();
            ipc257xStandardIDREFElements = new IPC257xStandardIDREFElements();
            unloadedIPC257xStandardInstanceElements = new System.Collections.ArrayList();
        }

        public static IPC257xStandard Create()
        {
            return new IPC257xStandard();
        }

        /// <summary>
        /// Opens an existing package and returns its root element, or null if the package could not
        /// be created; each step's duration is written to the trace output.
        /// </summary>
        public IPC257xStandardInstanceElement GetProductDataeXchangePackageElement(string absolutePDXPackageFileName)
        {
            DateTime dateTime1 = DateTime.Now;
            // On a null result the method returns at once, leaving pdxPackage null and the rest of
            // the state unchanged.
            pdxPackage = PdxXml.PDXPackage.Create(absolutePDXPackageFileName);
            if (pdxPackage == null)
            {
                return null;
            }

            absoluteDirectoryNameOfPDXPackage = pdxPackage.PDXDirectory;
            PdxXml.PDXXmlFile pdxXmlFile = pdxPackage.PDXXmlFile;
            PdxXml.PDXXmlDtd pdxXmlDtd = pdxXmlFile.PDXXmlDtd;
            // Must run before the instance tree is built, because
            // BuildIPC257xStandardInstanceElement passes ipc257xStandardDTDElements to every
            // element it creates.
            BuildIPC257xStandardDTDElements(pdxXmlDtd);
            PdxXml.PDXXmlInstance pdxXmlinstance = pdxXmlFile.PDXXmlInstance;
            PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement = pdxXmlinstance.RootInstanceElement;
            // A null parent marks this element as the root of the tree.
            productDataeXchangePackageElement = BuildIPC257xStandardInstanceElement(pdxXmlInstanceElement, null);
            // Copies the file names, so the list exposed by fileAttachmentList survives Save
            // clearing pdxPackage.PDXFileAttachments.
            SetAttachments(pdxPackage.PDXFileAttachments);

            DateTime dateTime2 = DateTime.Now;
            TimeSpan timeSpan = dateTime2.Subtract(dateTime1);
            System.Diagnostics.Trace.WriteLine("GetProductDataeXchangePackageElement " + timeSpan.TotalSeconds);
            return productDataeXchangePackageElement;
        }

        /// <summary>
        /// Starts a new package from the file named in the configuration and gives its root a
        /// default contact; unlike the load path, it does not check for a null package and does not
        /// call SetAttachments.
        /// </summary>
        public IPC257xStandardInstanceElement CreateNewProductDataeXchangePackageElement()
        {
            Configuration configuration = new Configuration();
            // Uses the same configuration entry that Save passes to pdxPackage.Save.
            pdxPackage = PdxXml.PDXPackage.CreateNew(configuration.GetFileName("IPC2571xStandard"));
            absoluteDirectoryNameOfPDXPackage = pdxPackage.PDXDirectory;
            PdxXml.PDXXmlFile pdxXmlFile = pdxPackage.PDXXmlFile;
            PdxXml.PDXXmlDtd pdxXmlDtd = pdxXmlFile.PDXXmlDtd;
            BuildIPC257xStandardDTDElements(pdxXmlDtd);
            PdxXml.PDXXmlInstance pdxXmlinstance = pdxXmlFile.PDXXmlInstance;
            PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement = pdxXmlinstance.RootInstanceElement;
            productDataeXchangePackageElement = BuildIPC257xStandardInstanceElement(pdxXmlInstanceElement, null);
            
            // Runs after the tree is built, so the root already has its DTD definition when the
            // Contacts child is added.
            CreateDefaultContact(productDataeXchangePackageElement);
            return productDataeXchangePackageElement;
        }

        public IPC257xStandardDTDElements GetIPC257xStandardDTDElements()
        {
            return ipc257xStandardDTDElements;
        }

        public IPC257xStandardIDElements GetIPC257xStandardIDElements()
        {
            return ipc257xStandardIDElements;
        }

        public IPC257xStandardIDREFElements GetIPC257xStandardIDREFElements()
        {
            return ipc257xStandardIDREFElements;
        }

        public string AbsoluteDirectoryNameOfPDXPackage
        {
            get
            {
                return absoluteDirectoryNameOfPDXPackage;
            }
        }

        /// <summary>
        /// Returns null until a package has been loaded through
        /// GetProductDataeXchangePackageElement.
        /// </summary>
        public PdxXml.PDXFileAttachments fileAttachmentList
        {
            get
            {
                return fileAttchments;
            }
        }

        /// <summary>
        /// Needs a package from GetProductDataeXchangePackageElement or
        /// CreateNewProductDataeXchangePackageElement first, because pdxPackage is used without a
        /// check; the return value is always 0.
        /// </summary>
        public int Save(string absolutePackageName)
        {
            // The attachment list is rebuilt from scratch: CreatePartialXmlFile adds back every
            // file that an isFileIn="Yes" element points to and that exists on disk.
            pdxPackage.PDXFileAttachments.Clear();
            // Has to come before the Save below, because it writes the pdx.xml file that
            // PartialPDXXmlFile points to.
            CreatePartialXmlFile();
            // Must match the path that CreatePartialXmlFile wrote to.
            pdxPackage.PartialPDXXmlFile = absoluteDirectoryNameOfPDXPackage + "pdx.xml";

            // Write the zip file.
            Configuration configuration = new Configuration();
            pdxPackage.Save(absolutePackageName, configuration.GetFileName("IPC2571xStandard"));

            return 0;
        }

        /// <summary>
        /// Builds the direct children of an element that was deferred, for example when the user
        /// expands it. The children it builds can add new deferred entries, and the element's own
        /// entry is then removed so it is not built twice.
        /// </summary>
        public void LoadChildInstanceElements(IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
        {
            UnloadedIPC257xStandardInstanceElement unloadedIPC257xStandardInstanceElement = GetUnloadedIPC257xStandardInstanceElement(ipc257xStandardInstanceElement);
            // Only elements recorded in the deferred list can be expanded; any other element,
            // including one already loaded, produces a trace message and nothing else.
            if (unloadedIPC257xStandardInstanceElement == null)
            {
                System.Diagnostics.Trace.WriteLine("ASSERT: Cannot be null");
                return;
            }

            IPC257xStandardInstanceElement passedIPC257xStandardInstanceElement = unloadedIPC257xStandardInstanceElement.IPC257xStandardInstanceElement;
            PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement = unloadedIPC257xStandardInstanceElement.PDXXmlInstanceElement;

            BuildIPC257xStandardInstanceChildElements(passedIPC257xStandardInstanceElement, pdxXmlInstanceElement);
            // LoadUnloadedChildInstanceElements relies on this removal, because its loop does not
            // advance the index.
            unloadedIPC257xStandardInstanceElements.Remove(unloadedIPC257xStandardInstanceElement);
        }

        private void SetAttachments(PdxXml.PDXFileAttachments fileList)
        {
            DateTime dateTime1 = DateTime.Now;

            // A new list is made on each call, so an earlier load's names are dropped instead of
            // added to.
            fileAttchments = new PdxXml.PDXFileAttachments();
            int count = fileList.Count;
            for (int index = 0; index < count; index++)
            {
                string absoluteToRelativePdxFileName = fileList[index];
                fileAttchments.Add(absoluteToRelativePdxFileName);
            }

            DateTime dateTime2 = DateTime.Now;
            TimeSpan timeSpan = dateTime2.Subtract(dateTime1);
            System.Diagnostics.Trace.WriteLine("SetAttachments " + timeSpan.TotalSeconds);
        }

        private void BuildIPC257xStandardDTDElements(PdxXml.PDXXmlDtd pdxXmlDtd)
        {
            DateTime dateTime1 = DateTime.Now;
            // Replaces any DTD model from an earlier load on this object.
            ipc257xStandardDTDElements = new IPC257xStandardDTDElements(pdxXmlDtd);
            DateTime dateTime2 = DateTime.Now;
            TimeSpan timeSpan = dateTime2.Subtract(dateTime1);
            System.Diagnostics.Trace.WriteLine("BuildIPC257xStandardDTDElements " + timeSpan.TotalSeconds);
        }

        /// <summary>
        /// Builds the root element with its attributes and direct children. It then expands every
        /// deferred subtree that can hold IDs, so the ID registry is complete, and checks all IDREF
        /// values against it.
        /// </summary>
        private IPC257xStandardInstanceElement BuildIPC257xStandardInstanceElement(PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement, IPC257xStandardInstanceElement parentElement)
        {
            DateTime dateTime1 = DateTime.Now;
            string elementName = pdxXmlInstanceElement.ElementName;
            // The element receives the shared DTD, ID and IDREF collections through its
            // constructor.
            IPC257xStandardInstanceElement ipc257xStandardInstanceElement = new IPC257xStandardInstanceElement(elementName, parentElement, false, ipc257xStandardDTDElements, ipc257xStandardIDElements, ipc257xStandardIDREFElements);

            int countChildDTDElements = pdxXmlInstanceElement.PDXXmlChildInstanceElements.Count;
            // Marks the element as having children from the source count, so callers can see this
            // without counting the built children.
            if (countChildDTDElements > 0)
            {
                ipc257xStandardInstanceElement.HasChildElements = true;
            }

            BuildIPC257xStandardInstanceAttributes(ipc257xStandardInstanceElement, pdxXmlInstanceElement);
            // Builds one level only; children that have children of their own go into the deferred
            // list.
            BuildIPC257xStandardInstanceChildElements(ipc257xStandardInstanceElement, pdxXmlInstanceElement);

            // Runs before ValidateIDREFElements so that IDs inside deferred subtrees are
            // registered; otherwise valid references into those subtrees would be reported as
            // "Missing ID".
            BuildIDIPC257xStandardInstanceChildElements();

            // Set after the attributes are filled in, as is done for each child element.
            ipc257xStandardInstanceElement.ValidateIDandIDREF = true;
            // Reports each IDREF that has no matching ID as a validation error on its attribute.
            ValidateIDREFElements();

            DateTime dateTime2 = DateTime.Now;
            TimeSpan timeSpan = dateTime2.Subtract(dateTime1);
            System.Diagnostics.Trace.WriteLine("BuildIPC257xStandardInstanceElement " + timeSpan.TotalSeconds);
            
            return ipc257xStandardInstanceElement;
        }

        private void BuildIPC257xStandardInstanceAttributes(IPC257xStandardInstanceElement ipc257xStandardInstanceElement, PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement)
        {
            int count = pdxXmlInstanceElement.PDXXmlInstanceAttributes.Count;

            for (int index = 0; index < count; index++)
            {
                PdxXml.PDXXmlInstanceAttribute pdxXmlInstanceAttribute = pdxXmlInstanceElement.PDXXmlInstanceAttributes[index];
                string attributeName = pdxXmlInstanceAttribute.AttributeName;
                string attributeValue = pdxXmlInstanceAttribute.AttributeValue;
                ipc257xStandardInstanceElement.SetAttributeValue(attributeName, attributeValue);
            }

            // Called after every attribute value is set, so the display name is computed from the
            // element's final values.
            ipc257xStandardInstanceElement.ElementDisplayName = ElementEntityDescriptor.GetElementDisplayName(ipc257xStandardInstanceElement);
        }

        /// <summary>
        /// Builds one level of children under an element, in source order, and defers each child's
        /// own children. Grandchildren are never built here.
        /// </summary>
        private void BuildIPC257xStandardInstanceChildElements(IPC257xStandardInstanceElement ipc257xStandardInstanceElement, PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement)
        {
            int count = pdxXmlInstanceElement.PDXXmlChildInstanceElements.Count;
            // Set before the loop, so an element with no children still counts as loaded.
            ipc257xStandardInstanceElement.ChildElementsLoaded = true;

            for (int index = 0; index < count; index++)
            {
                PdxXml.PDXXmlInstanceElement childPDXXmlInstanceElement = pdxXmlInstanceElement.PDXXmlChildInstanceElements[index];
                string elementName = childPDXXmlInstanceElement.ElementName;

                // The false argument is the same flag the root constructor receives.
                IPC257xStandardInstanceElement childInstanceElement = ipc257xStandardInstanceElement.CreateChildElement(elementName, false);

                // Set the attribute values
                BuildIPC257xStandardInstanceAttributes(childInstanceElement, childPDXXmlInstanceElement);

                // Turned on only after the attributes are copied in, the same order the root uses.
                childInstanceElement.ValidateIDandIDREF = true;

                // Only children that have their own children are deferred. A leaf is complete once
                // its attributes are set.
                if (childPDXXmlInstanceElement.PDXXmlChildInstanceElements.Count > 0)
                {
                    UnloadedIPC257xStandardInstanceElement unloadedIPC257xStandardInstanceElement = new UnloadedIPC257xStandardInstanceElement();
                    unloadedIPC257xStandardInstanceElement.IPC257xStandardInstanceElement = childInstanceElement;

                    childInstanceElement.HasChildElements = true;
                    unloadedIPC257xStandardInstanceElement.PDXXmlInstanceElement = childPDXXmlInstanceElement;
                    unloadedIPC257xStandardInstanceElements.Add(unloadedIPC257xStandardInstanceElement);  // add this element to unloaded
                }
            }
        }

        /// <summary>
        /// Writes the whole tree to pdx.xml in the package folder. Every deferred subtree is loaded
        /// first, because CreateElement walks only children that have been built.
        /// </summary>
        private void CreatePartialXmlFile()
        {
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();

            // Without this step, subtrees the user never expanded would be left out of the saved
            // file.
            LoadUnloadedChildInstanceElements();

            // Attachment names are added to pdxPackage.PDXFileAttachments as a side effect of this
            // call, through CreateAttributes.
            System.Xml.XmlElement rootXmlElement = CreateElement(xmlDocument, productDataeXchangePackageElement);

            xmlDocument.AppendChild(rootXmlElement);

            xmlDocument.Save(absoluteDirectoryNameOfPDXPackage + "pdx.xml");
        }

        /// <summary>
        /// Converts one model element and its subtree into XML recursively. Children are written
        /// grouped by name, in the order the DTD lists its child elements, not in the order they
        /// were created.
        /// </summary>
        private System.Xml.XmlElement CreateElement(System.Xml.XmlDocument document, IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
        {
            string elementName = ipc257xStandardInstanceElement.ElementName;
            System.Xml.XmlElement element = document.CreateElement(elementName);
            CreateAttributes(element, ipc257xStandardInstanceElement);

            IPC257xStandardDTDElement ipc257xStandardDTDElement = ipc257xStandardInstanceElement.IPC257xStandardDTDElement;
            // Only names listed as child elements in the DTD definition are looked up. For
            // example, with a DTD order of A then B, the instance children B1, A1, B2 are written
            // as A1, B1, B2.
            int count = ipc257xStandardDTDElement.IPC257xStandardDTDChildElements.Count;
            for (int index = 0; index < count; index++)
            {
                IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = ipc257xStandardDTDElement.IPC257xStandardDTDChildElements[index];
                
                // Get the child instance element
                string childElementName = ipc257xStandardDTDChildElement.IPC257xStandardDTDElement.ElementName;

                // A child name with no instance children gives a count of 0, and nothing is
                // written for it.
                int countOfChildElements = ipc257xStandardInstanceElement.CountOfChildElements(childElementName);
                for (int childIndex = 0; childIndex < countOfChildElements; childIndex++)
                {
                    IPC257xStandardInstanceElement ipc257xStandardChildInstanceElement = ipc257xStandardInstanceElement.GetChildInstanceElement(childElementName, childIndex);
                    System.Xml.XmlElement childElement = CreateElement(document, ipc257xStandardChildInstanceElement);
                    element.AppendChild(childElement);
                }
            }

            return element;
        }

        /// <summary>
        /// Copies attribute values onto the XML element. It also records each file that an element
        /// marks as included, so that file is attached to the package.
        /// </summary>
        private void CreateAttributes(System.Xml.XmlElement element, IPC257xStandardInstanceElement ipc257xStandardInstanceElement)
        {
            int count = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;
            for (int index = 0; index < count; index++)
            {
                IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[index];
                string attributeName = ipc257xStandardInstanceAttribute.AttributeName;
                string attributeValue = ipc257xStandardInstanceAttribute.AttributeValue;

                // An empty value is left out unless the DTD default is "#REQUIRED". In that case
                // the attribute is written as empty, so the required attribute is still present in
                // the output.
                if (attributeValue != "" || ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.AttributeDefaultValue == "#REQUIRED")
                {
                    element.SetAttribute(attributeName, attributeValue);
                }

                // This check runs whether or not the attribute was written above. The file path is
                // read from universalResourceIdentifier, wherever that attribute falls in the
                // order.
                if (attributeName == "isFileIn" && attributeValue == "Yes")
                {
                    // Need to write the file to the package file list.
                    string universalResourceIdentifier = ipc257xStandardInstanceElement.GetAttributeValue("universalResourceIdentifier");
                    // A value that Uri cannot parse, such as a plain relative path like
                    // "drawing.pdf", throws UriFormatException. It is then rebuilt as a
                    // file-scheme URI from that path.
                    Uri uri = null;
                    try
                    {
                        uri = new Uri(universalResourceIdentifier);
                    }
                    catch (UriFormatException)
                    {
                        UriBuilder builder = new UriBuilder();
                        builder.Scheme = "file";
                        builder.Path = universalResourceIdentifier;
                        uri = builder.Uri;
                    }

                    // Only file URIs can lead to an attachment; for example, an http address is
                    // skipped.
                    if (uri.IsFile)
                    {
                        string fileNameWithIdentifier = "";
                        // The first candidate is the stripped value under the package folder.
                        // Example: folder "C:\pkg\", value "drawing.pdf" and fileIdentifier "F1"
                        // give "C:\pkg\drawing.pdf", then "C:\pkg\F1.drawing.pdf".
                        string fileName = universalResourceIdentifier.Replace("file://", "");
                        string fileIdentifier = ipc257xStandardInstanceElement.GetAttributeValue("fileIdentifier");
                        
                        fileName = absoluteDirectoryNameOfPDXPackage + fileName;
                        if (fileIdentifier != "")
                        {
                            fileNameWithIdentifier = fileIdentifier + "." + universalResourceIdentifier;
                            fileNameWithIdentifier = absoluteDirectoryNameOfPDXPackage + fileNameWithIdentifier;
                        }

                        // The plain name is tried first. If fileIdentifier is empty, the second
                        // candidate stays "" and File.Exists returns false for it, so no file is
                        // added.
                        if (System.IO.File.Exists(fileName))
                        {
                            pdxPackage.PDXFileAttachments.Add(fileName);
                        }
                        else if (System.IO.File.Exists(fileNameWithIdentifier))
                        {
                            pdxPackage.PDXFileAttachments.Add(fileNameWithIdentifier);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks each element in the IDREF registry. Every non-empty IDREF attribute must match an
        /// ID registered under the element and attribute named by its DTD link; if none matches, a
        /// "Missing ID" error is recorded on the attribute.
        /// </summary>
        private void ValidateIDREFElements()
        {
            DateTime dateTime1 = DateTime.Now;

            int count = GetIPC257xStandardIDREFElements().Count;
            System.Diagnostics.Trace.WriteLine("The count of IDREF elements " + count);

            for (int index = 0; index < count; index++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = GetIPC257xStandardIDREFElements()[index];
                int attributeCount = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;

                for (int attributeIndex = 0; attributeIndex < attributeCount; attributeIndex++)
                {
                    IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[attributeIndex];
                    
                    // Other attribute types on the same element are skipped; only attributes the
                    // DTD declares as IDREF are checked.
                    if (ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.AttributeType != "IDREF")
                    {
                        continue;
                    }

                    string linkElementName = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.LinkElementName;
                    string linkAttributeName = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.LinkAttributeName;
                    string attributeValue = ipc257xStandardInstanceAttribute.AttributeValue;
                    // An empty reference is not checked, so it never produces a "Missing ID"
                    // error.
                    if (attributeValue == "")
                    {
                        continue;
                    }

                    // The lookup uses the DTD's link element and link attribute names as well as
                    // the value, so the same value under a different element does not count as a
                    // match.
                    bool doesIDExist = GetIPC257xStandardIDElements().DoesIDElementExist(linkElementName, linkAttributeName, attributeValue);
                    if (!doesIDExist)
                    {
                        // Set the validation error
                        ValidationError validationError = new ValidationError();
                        validationError.ErrorMessage = "Missing ID";
                        ipc257xStandardInstanceAttribute.Validation.ValidationErrors.Add(validationError);

                        // Flags the element itself, in addition to the error on the attribute.
                        ipc257xStandardInstanceElement.HasMissingID = true;
                    }
                }
            }

            DateTime dateTime2 = DateTime.Now;
            TimeSpan timeSpan = dateTime2.Subtract(dateTime1);
            System.Diagnostics.Trace.WriteLine("ValidateIDREFElements " + timeSpan.TotalSeconds);
        }
        
        /// <summary>
        /// Expands every deferred element whose DTD element is an ID element or has child ID
        /// elements; other deferred subtrees stay unbuilt.
        /// </summary>
        private void BuildIDIPC257xStandardInstanceChildElements()
        {
            // The index advances only when an entry is kept. Building an entry removes it and can
            // append new deferred entries at the end, and those are examined in the same pass, so
            // expansion reaches any depth.
            for (int index = 0; index < unloadedIPC257xStandardInstanceElements.Count; )
            {
                UnloadedIPC257xStandardInstanceElement unloadedIPC257xStandardInstanceElement = (UnloadedIPC257xStandardInstanceElement)unloadedIPC257xStandardInstanceElements[index];
                IPC257xStandardInstanceElement passedIPC257xStandardInstanceElement = unloadedIPC257xStandardInstanceElement.IPC257xStandardInstanceElement;
                PdxXml.PDXXmlInstanceElement pdxXmlInstanceElement = unloadedIPC257xStandardInstanceElement.PDXXmlInstanceElement;
                IPC257xStandardDTDElement passedIPC257xStandardDTDElement = passedIPC257xStandardInstanceElement.IPC257xStandardDTDElement;
                // This is a DTD-level test, so a deferred subtree is built when its element type
                // can hold IDs, even if this instance has none.
                bool isIDElementOrHasAnyChildIDElements = passedIPC257xStandardDTDElement.IsIDElementOrHasAnyChildIDElements();
                
                if (isIDElementOrHasAnyChildIDElements == true)
                {
                    BuildIPC257xStandardInstanceChildElements(passedIPC257xStandardInstanceElement, pdxXmlInstanceElement);
                    // Removed by position, which is the entry just built, because new entries are
                    // added only after it.
                    unloadedIPC257xStandardInstanceElements.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Finds the deferred entry for an element by a linear scan using Equals; returns null if
        /// the element is not in the list.
        /// </summary>
        private UnloadedIPC257xStandardInstanceElement GetUnloadedIPC257xStandardInstanceElement(IPC257xStandardInstanceElement ipc257xStandardInstanceElementPassed)
        {
            // Find the element in the array
            int count = unloadedIPC257xStandardInstanceElements.Count;
            for (int index = 0; index < count; index ++)
            {
                UnloadedIPC257xStandardInstanceElement unloadedIPC257xStandardInstanceElement = (UnloadedIPC257xStandardInstanceElement)unloadedIPC257xStandardInstanceElements[index];
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = unloadedIPC257xStandardInstanceElement.IPC257xStandardInstanceElement;
                // The first matching entry is returned.
                if (ipc257xStandardInstanceElementPassed.Equals(ipc257xStandardInstanceElement) == true)
                {
                    return unloadedIPC257xStandardInstanceElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Empties the deferred list by repeatedly loading the entry at index 0.
        /// LoadChildInstanceElements removes that entry, and the children it builds can append new
        /// entries, so the loop ends once every subtree is built.
        /// </summary>
        private void LoadUnloadedChildInstanceElements()
        {
            // The index is never incremented; the loop moves forward only because each call
            // removes the current first entry.
            for (int index = 0; index < unloadedIPC257xStandardInstanceElements.Count ; )
            {
                UnloadedIPC257xStandardInstanceElement unloadedIPC257xStandardInstanceElement = (UnloadedIPC257xStandardInstanceElement)unloadedIPC257xStandardInstanceElements[index];
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = unloadedIPC257xStandardInstanceElement.IPC257xStandardInstanceElement;
                LoadChildInstanceElements(ipc257xStandardInstanceElement);
            }
        }

        /// <summary>
        /// Gives a new package one Contacts/Contact child, and points the root's originator
        /// attributes at that contact.
        /// </summary>
        private void CreateDefaultContact(IPC257xStandardInstanceElement productDataeXchangePackageElement)
        {
            IPC257xStandardInstanceElement contactsInstanceElement = productDataeXchangePackageElement.CreateChildElement("Contacts");
            IPC257xStandardInstanceElement contactInstanceElement = contactsInstanceElement.CreateChildElement("Contact");

            ContactInfo contactInfo = new ContactInfo();
            // Walks the attributes the new Contact element already has and fills each one by name
            // from ContactInfo.
            for (int index = 0; index < contactInstanceElement.IPC257xStandardInstanceAttributes.Count; index ++)
            {
                string attributeName = contactInstanceElement.IPC257xStandardInstanceAttributes[index].AttributeName;
                string attributeValue = contactInfo.GetValue(attributeName);
                // An empty value from ContactInfo leaves the attribute as it was created.
                if (attributeValue != "")
                {
                    contactInstanceElement.IPC257xStandardInstanceAttributes[index].AttributeValue = attributeValue;
                }
            }

            // Read back from the Contact element after the loop, so each originator attribute gets
            // the value actually stored on the contact.
            productDataeXchangePackageElement.SetAttributeValue("originatedByContactName", contactInstanceElement.GetAttributeValue("contactName"));
            productDataeXchangePackageElement.SetAttributeValue("originatedByContactUniqueIdentifier", contactInstanceElement.GetAttributeValue("contactUniqueIdentifier"));
        }
    }
}
