/*
 * Starts the main CalveVelViewer window with package A and checks its navigation tree, image list
 * and status bar. It then writes CSV reports through ExportReportManager, from built-in
 * specification ids and from a specification read through the private ProcessRoot. In each report
 * test, GetListOfSupportedExportSpecifications is called before GenerateReport is given an id.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PDXComparerUI;
using PDXplorer.ExportDataManager;
using PDXplorer.ExportReport;
using Xunit;

namespace PDXplorer.Tests
{
    public class StartupAndExportTests : PackageTest
    {
        [Fact]
        public void The_main_window_starts_with_the_package_of_the_command_line()
        {
            // The window opens the package itself; Opened marks it to be closed after the test.
            using (var viewer = new CalveVelViewer(new[] { Opened(MakePackage("A")) }))
            {
                TreeView navTv = Field<TreeView>(viewer, "navTv");
                Assert.Equal(51, navTv.ImageList.Images.Count);
                Assert.Equal("ProductDataeXchangePackage", navTv.Nodes[0].Text);
                Assert.Equal(new[] { "Items", "Contacts" }, new[] { navTv.Nodes[0].Nodes[0].Text, navTv.Nodes[0].Nodes[1].Text });
                // The second root node lists the top-level Items.
                Assert.Equal("Top-Level Items", navTv.Nodes[1].Text);
                Assert.Equal("1000 Rev A", navTv.Nodes[1].Nodes[0].Text);
                // The 10 elements are the root, Items, two Items, BillOfMaterial,
                // BillOfMaterialItem, Attachments, Attachment, Contacts and Contact; the generator
                // text comes from the generated_by processing instruction.
                Assert.Equal("10 elements, 1 top-level Item, generator SamplePDXWriter/1.0/1/0", Field<ToolStripStatusLabel>(viewer, "mainTsStatusLbl").Text);
            }
        }

        [Fact]
        public void GenerateReport_writes_the_items_and_the_looked_up_components()
        {
            // StandardInstanceElement is the instance root behind the UI package element.
            var root = Open(MakePackage("A")).PDXPackageElement.StandardInstanceElement;
            string items = Path.Combine(WorkFolder, "Items.csv");
            string billOfMaterial = Path.Combine(WorkFolder, "BillOfMaterial.csv");

            ExportSpecificationManager.GetListOfSupportedExportSpecifications();
            ExportReportManager.GenerateReport("01", root, root, items);
            ExportReportManager.GenerateReport("02", root, root, billOfMaterial);

            // The header row is unquoted, and every value is quoted, with one row per Item in
            // document order.
            Assert.Equal(new[] { "Part Number,Revision,Description,Category", "\"1000\",\"A\",\"Controller board\",\"Assembly\"", "\"2000\",\"B\",\"Resistor\",\"Component\"" },
                File.ReadAllLines(items, Encoding.UTF8));
            // The single BOM row shows the referenced Item I-2000-B as component 2000 Rev B, plus
            // the quantity and unit.
            Assert.Equal(new[] { "Component,Component Revision,Quantity,Unit", "\"2000\",\"B\",\"2\",\"EA\"" }, File.ReadAllLines(billOfMaterial, Encoding.UTF8));
        }

        [Fact]
        public void GenerateReport_places_the_copied_parent_columns_of_each_child_row_and_sorts_decimal_numbers()
        {
            // Replacing 1000 with 2500.5 gives one decimal part number to sort.
            var root = Open(MakePackage("Decimal", edit: xml => xml.Replace("itemIdentifier=\"1000\"", "itemIdentifier=\"2500.5\""))).PDXPackageElement.StandardInstanceElement;
            string items = Path.Combine(WorkFolder, "PackageItems.csv");
            var specifications = new XmlDocument();
            // The root's identifier is asked for at column 2, while the Item attributes sort on
            // itemIdentifier as numeric data.
            specifications.LoadXml(@"<ExportSpecifications><Spec name=""Package items"" id=""T1"" filename=""PackageItems.csv""><Root name=""ProductDataeXchangePackage"">
                <Attribute name=""identifier"" header=""Package"" column=""2"" />
                <Element name=""Items""><Element name=""Item"">
                  <Attribute name=""itemIdentifier"" header=""Part Number"" sort=""1"" datatype=""numeric"" />
                  <Attribute name=""revisionIdentifier"" header=""Revision"" />
                </Element></Element></Root></Spec></ExportSpecifications>");

            ExportSpecificationManager.GetListOfSupportedExportSpecifications();
            // ProcessRoot is private and static, so reflection reads the specification and makes
            // id T1 available.
            typeof(ExportSpecificationManager).GetMethod("ProcessRoot", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { specifications.DocumentElement });
            ExportReportManager.GenerateReport("T1", root, root, items);

            // The Package column lands in position 2, and each Item row copies the value from its
            // parent, so 2000 sorts before 2500.5.
            Assert.Equal(new[] { "Part Number,Package,Revision", "\"2000\",\"PKG-Decimal\",\"B\"", "\"2500.5\",\"PKG-Decimal\",\"A\"" }, File.ReadAllLines(items, Encoding.UTF8));
        }
    }
}
