/*
 * Checks that opening a generated package builds the expected trees: the UI element tree from
 * PDXComparerUIProcessor, and the DTD and instance trees from IPC257xStandard. Other tests cover
 * reading attribute lists written in varied forms, loading children on demand, editing
 * (reposition, delete, copy), collection lookups, descriptor naming and fallbacks, and IDREF
 * validation. Each package comes from PackageTest.MakePackage, and any package passed through Open
 * is closed again in Dispose after the test.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using PDXComparerUI;
using PDXplorer.IPCStandard;
using Xunit;

namespace PDXplorer.Tests
{
    public class OpenPackageTests : PackageTest
    {
        [Fact]
        public void AddPDXPackage_builds_the_package_tree_with_its_top_level_item()
        {
            // Package "A" holds two Items and one Contact, and Open records the path so that
            // Dispose closes it.
            PDXComparerUIMasterElement master = Open(MakePackage("A"));

            PDXComparerUIElement package = master.PDXPackageElement;
            // The children follow pdx.xml, whose order is also the (Items?,Contacts?) content
            // model.
            Assert.Equal(new[] { "Items", "Contacts" }, package.Children.Select(child => child.ElementName));
            // Child picks the first child of that name by default, which here is the top-level
            // 1000 Rev A.
            PDXComparerUIElement item = Child(Child(package, "Items"), "Item");
            Assert.Equal(new[] { "BillOfMaterial", "Attachments" }, item.Children.Select(child => child.ElementName));
            Assert.Equal("BillOfMaterialItem", Child(item, "BillOfMaterial").Children.Single().ElementName);
            // Only the first Item sets isTopLevel="Yes"; the second has no attribute and takes the
            // DTD default "No", so the count is 1.
            Assert.Equal(1, master.CountOfTopLevelElements);
            Assert.Equal("1000 Rev A", master.GetTopLevelElementAt(0).ElementDisplayName);
        }

        [Fact]
        public void Attachments_in_folders_are_extracted_into_their_folders()
        {
            // The name "Folders" is used by no other test, so MakePackage creates a fresh zip that
            // this test can extend.
            string package = MakePackage("Folders");
            // Update mode adds an entry under a subfolder after the package was zipped; the writer
            // is disposed before Open reads the archive.
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Update))
            using (var writer = new StreamWriter(zip.CreateEntry("drawings/board.txt").Open()))
            {
                writer.Write("Board drawing");
            }

            Open(package);

            // The extracted file sits in the package's temp directory with its "drawings"
            // subfolder kept.
            Assert.Equal("Board drawing", File.ReadAllText(Path.Combine(PDXComparerUIProcessor.GetPDXPackageTempDirectoryAt(package), "drawings", "board.txt")));
        }

        [Fact]
        public void Attribute_lists_are_read_with_compact_choices_fixed_values_and_line_breaks()
        {
            // The edits write a choice list without spaces, insert a #FIXED attribute with a
            // quoted value between identifier and description, and put a line break between two
            // attribute definitions of Contact.
            string package = MakePackage("DTDForms", edit: xml => xml
                .Replace("isFileIn (Yes | No)", "isFileIn (Yes|No)")
                .Replace("identifier CDATA #REQUIRED description", "identifier CDATA #REQUIRED version CDATA #FIXED \"1.0\" description")
                .Replace("contactUniqueIdentifier ID #REQUIRED contactName", "contactUniqueIdentifier ID #REQUIRED\ncontactName"));
            // The DTD tree is reached through the package element of the instance tree.
            IPC257xStandardDTDElement root = IPC257xStandard.Create().GetProductDataeXchangePackageElement(package).IPC257xStandardDTDElement;
            // The indices follow the content models: the root's first child is Items, and its
            // first child is Item.
            IPC257xStandardDTDElement item = root.IPC257xStandardDTDChildElements[0].IPC257xStandardDTDElement.IPC257xStandardDTDChildElements[0].IPC257xStandardDTDElement;
            // Item's second child definition is Attachments (after BillOfMaterial), and its first
            // child is Attachment.
            IPC257xStandardDTDElement attachment = item.IPC257xStandardDTDChildElements[1].IPC257xStandardDTDElement.IPC257xStandardDTDChildElements[0].IPC257xStandardDTDElement;
            IPC257xStandardDTDElement contact = root.IPC257xStandardDTDChildElements[1].IPC257xStandardDTDElement.IPC257xStandardDTDChildElements[0].IPC257xStandardDTDElement;

            // "version" sits between identifier and description, so the #FIXED attribute is read
            // and declaration order is kept.
            Assert.Equal(new[] { "identifier", "version", "description" }, Names(root.IPC257xStandardDTDAttributes));
            Assert.Equal(new[] { "universalResourceIdentifier", "isFileIn", "fileIdentifier", "referenceName", "description" }, Names(attachment.IPC257xStandardDTDAttributes));
            // "(Yes|No)" without spaces still splits into two choices.
            Assert.Equal(new[] { "Yes", "No" }, attachment.IPC257xStandardDTDAttributes["isFileIn"].IPC257xStandardDTDAttributeChoices.Cast<string>());
            // contactName follows contactUniqueIdentifier even though a newline, not a space,
            // separates them.
            Assert.Equal(new[] { "contactUniqueIdentifier", "contactName", "emailAddress", "organizationName" }, Names(contact.IPC257xStandardDTDAttributes));
        }

        /// <summary>
        /// Returns the names in the collection's enumeration order, so the asserts compare order as
        /// well as content.
        /// </summary>
        static string[] Names(IPC257xStandardDTDAttributes attributes)
        {
            return attributes.Cast<IPC257xStandardDTDAttribute>().Select(attribute => attribute.AttributeName).ToArray();
        }

        [Fact]
        public void Children_without_ID_elements_load_on_demand()
        {
            // The same standard object opens the package and later loads the deferred children.
            IPC257xStandard standard = IPC257xStandard.Create();
            IPC257xStandardInstanceElement root = standard.GetProductDataeXchangePackageElement(MakePackage("A"));
            IPC257xStandardInstanceElement item = root.IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceChildElements[0];
            IPC257xStandardInstanceElement billOfMaterial = item.IPC257xStandardInstanceChildElements[0];

            // Item declares an ID attribute, so its children are loaded with the package.
            Assert.True(item.ChildElementsLoaded);
            // Nothing under BillOfMaterial declares an ID (BillOfMaterialItem has only an IDREF),
            // so its children stay unloaded and the collection is empty.
            Assert.False(billOfMaterial.ChildElementsLoaded);
            Assert.Equal(0, billOfMaterial.IPC257xStandardInstanceChildElements.Count);

            standard.LoadChildInstanceElements(billOfMaterial);

            // The loaded child's display name joins the referenced ID I-2000-B with quantity 2.
            Assert.Equal("I-2000-B x 2", billOfMaterial.IPC257xStandardInstanceChildElements[0].ElementDisplayName);
        }

        [Fact]
        public void A_recursive_content_model_without_IDs_loads_on_demand()
        {
            IPC257xStandard standard = IPC257xStandard.Create();
            // The edit lets BillOfMaterialItem contain itself, which makes the content model
            // recursive.
            IPC257xStandardInstanceElement root = standard.GetProductDataeXchangePackageElement(MakePackage("Recursive", edit: xml => xml.Replace("<!ELEMENT BillOfMaterialItem EMPTY>", "<!ELEMENT BillOfMaterialItem (BillOfMaterialItem*)>")));
            IPC257xStandardInstanceElement billOfMaterial = root.IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceChildElements[0];

            // The ID search must come back on the cyclic model, and it returns false because no
            // element in the cycle declares an ID.
            Assert.False(billOfMaterial.IPC257xStandardDTDElement.IsIDElementOrHasAnyChildIDElements());
            Assert.False(billOfMaterial.ChildElementsLoaded);
        }

        [Fact]
        public void Editing_renumbers_a_child_moved_later_and_drops_deleted_IDs_from_references_and_copies()
        {
            // The edits add an IDREF attribute to the package element that points at contact C-1.
            IPC257xStandardInstanceElement root = IPC257xStandard.Create().GetProductDataeXchangePackageElement(MakePackage("Originated", edit: xml => xml
                .Replace("identifier CDATA #REQUIRED description", "identifier CDATA #REQUIRED originatedByContactUniqueIdentifier IDREF #IMPLIED description")
                .Replace("description=\"Test package\"", "description=\"Test package\" originatedByContactUniqueIdentifier=\"C-1\"")));
            IPC257xStandardInstanceElement items = root.IPC257xStandardInstanceChildElements[0];
            // assembly is 1000 Rev A at index 0; resistor is 2000 Rev B at index 1.
            IPC257xStandardInstanceElement assembly = items.IPC257xStandardInstanceChildElements[0], resistor = items.IPC257xStandardInstanceChildElements[1];

            // Moving assembly to position 1 puts resistor first, and both Sequence values are
            // renumbered to 0 and 1.
            items.Reposition(assembly, 1);
            Assert.Same(resistor, items.IPC257xStandardInstanceChildElements[0]);
            Assert.Equal(new[] { 0, 1 }, new[] { resistor.Sequence, assembly.Sequence });

            // The root's second child is Contacts; deleting it removes ID C-1, and the root's
            // IDREF to it becomes "".
            root.IPC257xStandardInstanceChildElements[1].Delete();
            Assert.Equal("", root.IPC257xStandardInstanceAttributes["originatedByContactUniqueIdentifier"].AttributeValue);

            root.Copy();
            // The private ID register, read by reflection, no longer lists C-1 after the copy.
            Assert.False(Field<IPC257xStandardIDElements>(root, "ipc257xStandardIDElements").DoesIDElementExist("Contact", "contactUniqueIdentifier", "C-1"));
        }

        [Fact]
        public void Collections_find_attributes_by_name_and_insert_at_the_end()
        {
            IPC257xStandardInstanceElement root = IPC257xStandard.Create().GetProductDataeXchangePackageElement(MakePackage("A"));
            IPC257xStandardInstanceElement items = root.IPC257xStandardInstanceChildElements[0];

            Assert.Equal("PKG-A", root.IPC257xStandardInstanceAttributes["identifier"].AttributeValue);
            // The name indexer returns null for an unknown attribute rather than throwing.
            Assert.Null(root.IPC257xStandardInstanceAttributes["noSuchAttribute"]);

            var children = new IPC257xStandardInstanceChildElements();
            children.Add(items.IPC257xStandardInstanceChildElements[0]);
            // Inserting at Count appends, and inserting at 0 below prepends, giving root, 1000,
            // 2000.
            children.Insert(children.Count, items.IPC257xStandardInstanceChildElements[1]);
            children.Insert(0, root);
            // The root has no descriptor naming rule, so its display name is its element name.
            Assert.Equal(new[] { "ProductDataeXchangePackage", "1000 Rev A", "2000 Rev B" }, Enumerable.Range(0, children.Count).Select(i => children[i].ElementDisplayName));
        }

        [Fact]
        public void Opening_names_elements_and_attributes_by_the_descriptor_rules()
        {
            PDXComparerUIElement items = Child(Open(MakePackage("A")).PDXPackageElement, "Items");
            // Index 1 picks the second Item, 2000 Rev B.
            PDXComparerUIElement item = Child(items, "Item", 1);

            Assert.Equal("Items", items.ElementDisplayName);
            Assert.Equal("2000 Rev B", item.ElementDisplayName);
            // The descriptor gives itemIdentifier the display name "Part Number".
            Assert.Equal("Part Number", item.GetAttributeByName("itemIdentifier").AttributeDisplayName);
            // A Contact is shown by its contactName value.
            Assert.Equal("Jane Engineer", Child(Child(Open(MakePackage("A")).PDXPackageElement, "Contacts"), "Contact").ElementDisplayName);
        }

        [Fact]
        public void Descriptors_fall_back_when_nothing_is_described()
        {
            // An attribute that no descriptor describes keeps its own name, and so does one on an
            // unknown element.
            Assert.Equal("noSuchAttribute", AttributeEntityDescriptor.GetAttributeDisplayName("Item", "noSuchAttribute"));
            Assert.Equal("description", AttributeEntityDescriptor.GetAttributeDisplayName("NoSuchElement", "description"));
            // Missing lookups and default values come back as "", not null.
            Assert.Equal("", AttributeEntityDescriptor.GetLookup("Item", "itemIdentifier"));
            Assert.Equal("", AttributeEntityDescriptor.GetDefaultValue("NoSuchElement", "x"));
            // The descriptor links the BOM item's IDREF to the Item element, which is the element
            // validation checks against.
            Assert.Equal("Item", AttributeEntityDescriptor.GetLinkElementName("BillOfMaterialItem", "billOfMaterialItemUniqueIdentifier"));
            Assert.Equal(0, LookupDescriptor.GetLookupElements("Item", "itemIdentifier").Count);
            // Item has no referential integrity entry, so the result is null.
            Assert.Null(ReferentialIntegrityDescriptor.GetReferentialIntegrityDTDElement("Item"));
        }

        [Fact]
        public void An_IDREF_is_checked_against_the_linked_ID_attribute()
        {
            IPC257xStandard standard = IPC257xStandard.Create();
            // The BOM item refers to I-9999-Z, which no Item declares.
            IPC257xStandardInstanceElement root = standard.GetProductDataeXchangePackageElement(MakePackage("Dangling", component: "I-9999-Z"));
            IPC257xStandardInstanceElement billOfMaterial = root.IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceChildElements[0];
            // BillOfMaterial's children are deferred, so they must be loaded before the attribute
            // can be read.
            standard.LoadChildInstanceElements(billOfMaterial);
            IPC257xStandardInstanceAttribute component = billOfMaterial.IPC257xStandardInstanceChildElements[0].IPC257xStandardInstanceAttributes["billOfMaterialItemUniqueIdentifier"];

            // Validate records a single "Missing ID" error for the dangling reference.
            component.Validate();
            Assert.Equal("Missing ID", component.Validation.ValidationErrors.Single().ErrorMessage);

            // Assigning an existing Item ID clears the errors without a second Validate call.
            component.AttributeValue = "I-2000-B";
            Assert.Empty(component.Validation.ValidationErrors);
        }
    }
}
