using System.IO;
using System.Text;
using System.Windows.Forms;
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
            using (var viewer = new CalveVelViewer(new[] { Opened(MakePackage("A")) }))
            {
                TreeView navTv = Field<TreeView>(viewer, "navTv");
                Assert.Equal(51, navTv.ImageList.Images.Count);
                Assert.Equal("ProductDataeXchangePackage", navTv.Nodes[0].Text);
                Assert.Equal(new[] { "Items", "Contacts" }, new[] { navTv.Nodes[0].Nodes[0].Text, navTv.Nodes[0].Nodes[1].Text });
                Assert.Equal("Top-Level Items", navTv.Nodes[1].Text);
                Assert.Equal("1000 Rev A", navTv.Nodes[1].Nodes[0].Text);
                Assert.Equal("10 elements, 1 top-level Item, generator SamplePDXWriter/1.0/1/0", Field<ToolStripStatusLabel>(viewer, "mainTsStatusLbl").Text);
            }
        }

        [Fact]
        public void GenerateReport_writes_the_items_and_the_looked_up_components()
        {
            var root = Open(MakePackage("A")).PDXPackageElement.StandardInstanceElement;
            string items = Path.Combine(WorkFolder, "Items.csv");
            string billOfMaterial = Path.Combine(WorkFolder, "BillOfMaterial.csv");

            ExportSpecificationManager.GetListOfSupportedExportSpecifications();
            ExportReportManager.GenerateReport("01", root, root, items);
            ExportReportManager.GenerateReport("02", root, root, billOfMaterial);

            Assert.Equal(new[] { "Part Number,Revision,Description,Category", "\"1000\",\"A\",\"Controller board\",\"Assembly\"", "\"2000\",\"B\",\"Resistor\",\"Component\"" },
                File.ReadAllLines(items, Encoding.UTF8));
            Assert.Equal(new[] { "Component,Component Revision,Quantity,Unit", "\"2000\",\"B\",\"2\",\"EA\"" }, File.ReadAllLines(billOfMaterial, Encoding.UTF8));
        }
    }
}
