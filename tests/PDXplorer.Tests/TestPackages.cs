/*
 * Creates zipped PDX packages from one template. Each is built by writing pdx.xml and notes.txt
 * into a folder named after the package under WorkFolder, then zipping that folder. Paths given to
 * Open or Opened are collected per test instance, and Dispose passes each one to ClosePDXPackage.
 * xUnit creates a new instance for every test and disposes it afterwards. Call and Field reach
 * private methods and fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using PDXComparerUI;

namespace PDXplorer.Tests
{
    /// <summary>
    /// Makes small PDX packages (pdx.xml with its DTD, plus one attachment) and closes the packages
    /// a test opened, since PDXComparerUIProcessor keeps them in static state.
    /// </summary>
    public abstract class PackageTest : IDisposable
    {
        /// <summary>
        /// The $ placeholders are filled by MakePackage; the Attachment's notes.txt is the file
        /// written next to pdx.xml, and the second Item leaves isTopLevel to its DTD default.
        /// </summary>
        const string PdxXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<!DOCTYPE ProductDataeXchangePackage [
<!ELEMENT ProductDataeXchangePackage (Items?,Contacts?)>
<!ATTLIST ProductDataeXchangePackage identifier CDATA #REQUIRED description CDATA #IMPLIED>
<!ELEMENT Items (Item+)>
<!ELEMENT Item (BillOfMaterial?,Attachments?)>
<!ATTLIST Item itemUniqueIdentifier ID #REQUIRED itemIdentifier CDATA #REQUIRED revisionIdentifier CDATA #IMPLIED description CDATA #IMPLIED category CDATA #IMPLIED isTopLevel (Yes | No) ""No"">
<!ELEMENT BillOfMaterial (BillOfMaterialItem+)>
<!ELEMENT BillOfMaterialItem EMPTY>
<!ATTLIST BillOfMaterialItem billOfMaterialItemUniqueIdentifier IDREF #REQUIRED itemQuantity CDATA #IMPLIED description CDATA #IMPLIED>
<!ELEMENT Attachments (Attachment+)>
<!ELEMENT Attachment EMPTY>
<!ATTLIST Attachment universalResourceIdentifier CDATA #REQUIRED isFileIn (Yes | No) ""No"" fileIdentifier CDATA #IMPLIED referenceName CDATA #IMPLIED description CDATA #IMPLIED>
<!ELEMENT Contacts (Contact+)>
<!ELEMENT Contact EMPTY>
<!ATTLIST Contact contactUniqueIdentifier ID #REQUIRED contactName CDATA #REQUIRED emailAddress CDATA #IMPLIED organizationName CDATA #IMPLIED>
]>
<?generated_by SamplePDXWriter/1.0/1/0?>
<ProductDataeXchangePackage identifier=""$PACKAGE"" description=""Test package"">
  <Items>
    <Item itemUniqueIdentifier=""$TOPLEVEL"" itemIdentifier=""1000"" revisionIdentifier=""A"" description=""$DESCRIPTION"" category=""Assembly"" isTopLevel=""Yes"">
      <BillOfMaterial>
        <BillOfMaterialItem billOfMaterialItemUniqueIdentifier=""$COMPONENT"" itemQuantity=""$QUANTITY""/>
      </BillOfMaterial>
      <Attachments>
        <Attachment universalResourceIdentifier=""notes.txt"" isFileIn=""Yes"" fileIdentifier=""F-1"" referenceName=""notes.txt"" description=""Notes""/>
      </Attachments>
    </Item>
    <Item itemUniqueIdentifier=""I-2000-B"" itemIdentifier=""2000"" revisionIdentifier=""B"" description=""Resistor"" category=""Component""/>
  </Items>
  <Contacts>
    <Contact contactUniqueIdentifier=""C-1"" contactName=""Jane Engineer""/>
  </Contacts>
</ProductDataeXchangePackage>";

        /// <summary>
        /// Held per instance, so each test closes only the packages it opened.
        /// </summary>
        readonly List<string> openedPackages = new List<string>();

        /// <summary>
        /// The field is static, so all tests in a run share one folder under a random GUID; package
        /// names must therefore differ when their contents differ.
        /// </summary>
        protected static readonly string WorkFolder = Path.Combine(Path.GetTempPath(), "pdxplorer-tests", Guid.NewGuid().ToString());

        /// <summary>
        /// Package "A" by default; the others change the package identifier, the top-level item's
        /// description, the bill-of-material quantity, the component the BOM item refers to or the
        /// top-level item's unique identifier; edit, if given, rewrites the whole pdx.xml.
        /// </summary>
        protected static string MakePackage(string name, string description = "Controller board", string quantity = "2", string component = "I-2000-B", string topLevelItem = "I-1000-A", Func<string, string> edit = null)
        {
            string folder = Path.Combine(WorkFolder, name);
            Directory.CreateDirectory(folder);
            // The placeholders are replaced before edit runs, so edit sees the final text, for
            // example "PKG-A".
            string pdxXml = PdxXml.Replace("$PACKAGE", "PKG-" + name).Replace("$DESCRIPTION", description)
                .Replace("$QUANTITY", quantity).Replace("$COMPONENT", component).Replace("$TOPLEVEL", topLevelItem);
            // Both files are rewritten on every call, even if the zip below already exists.
            File.WriteAllText(Path.Combine(folder, "pdx.xml"), edit == null ? pdxXml : edit(pdxXml));
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "Assembly notes of " + name);
            string package = Path.Combine(WorkFolder, name + ".pdx");
            // An existing .pdx is reused as is, so a second call with the same name but other
            // arguments still returns the first call's package.
            if (!File.Exists(package))
            {
                // The folder's files, pdx.xml and notes.txt, become entries at the archive root.
                ZipFile.CreateFromDirectory(folder, package);
            }
            return package;
        }

        /// <summary>
        /// A .pdx file that is no zip archive, so opening it fails.
        /// </summary>
        protected static string MakeBrokenPackage()
        {
            string package = Path.Combine(WorkFolder, "Broken.pdx");
            // The file name is fixed, and the file is overwritten on every call.
            File.WriteAllText(package, "not a package");
            return package;
        }

        protected PDXComparerUIMasterElement Open(string package)
        {
            // The path is recorded before AddPDXPackage runs, so Dispose closes it even if the add
            // throws.
            openedPackages.Add(package);
            return PDXComparerUIProcessor.AddPDXPackage(package);
        }

        /// <summary>
        /// Marks a package that a form opened, so that it is closed after the test.
        /// </summary>
        protected string Opened(string package)
        {
            openedPackages.Add(package);
            return package;
        }

        public virtual void Dispose()
        {
            // A package opened twice in one test is recorded twice and closed twice.
            foreach (string package in openedPackages)
            {
                PDXComparerUIProcessor.ClosePDXPackage(package);
            }
        }

        protected static PDXComparerUIElement Child(PDXComparerUIElement element, string elementName, int index = 0)
        {
            // The index counts only the children that carry that name.
            return element.GetChildElementsByName(elementName)[index];
        }

        protected static object Call(object target, string methodName, params object[] arguments)
        {
            // Searches public and private instance methods by name alone, so the name must belong
            // to a single method.
            return target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        protected static T Field<T>(object target, string fieldName)
        {
            // Only non-public instance fields declared on the runtime type are found, such as a
            // form's private designer controls.
            return (T)target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
