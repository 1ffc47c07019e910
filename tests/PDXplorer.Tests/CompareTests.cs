/*
 * Tests comparison across packages: merging opened packages through Open, drawing differences in
 * the main viewer, choosing compare conditions from configuration, and pairing roots and top-level
 * Items. MakePackage's named arguments change single values from the baseline, so each test knows
 * which elements must differ and which must not.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PDXComparerUI;
using Xunit;

namespace PDXplorer.Tests
{
    public class CompareTests : PackageTest
    {
        [Fact]
        public void Merging_two_packages_marks_only_the_changed_elements()
        {
            Open(MakePackage("A"));
            PDXComparerUIElement package = Open(MakePackage("B", description: "Controller board, rev 2", quantity: "3")).PDXPackageElement;
            PDXComparerUIElement items = Child(package, "Items");
            PDXComparerUIElement assembly = Child(items, "Item");

            // The merged description holds one value per package, two in all. The difference marks
            // the Item and the bill-of-material line under it, while the second Item, the contact
            // and the package's own attributes stay unmarked.
            Assert.Equal(2, assembly.GetAttributeByName("description").CountOfValues);
            Assert.True(assembly.IsAnyAttributeValueDifferent());
            Assert.True(Child(Child(assembly, "BillOfMaterial"), "BillOfMaterialItem").IsAnyAttributeValueDifferent());
            Assert.False(Child(items, "Item", 1).IsAnyAttributeValueDifferent());
            Assert.False(Child(Child(package, "Contacts"), "Contact").IsAnyAttributeValueDifferent());
            Assert.False(package.ElementAttributesDifferent());
        }

        [Fact]
        public void Opening_a_second_package_in_the_main_window_draws_the_changed_nodes_in_the_difference_style()
        {
            using (var viewer = new CalveVelViewer(new[] { Opened(MakePackage("A")) }))
            {
                viewer.Show();
                Field<Panel>(viewer, "mainPnl").Controls[0].Focus();

                Call(viewer, "AddPackagesToCompare", Opened(MakePackage("B", description: "Controller board, rev 2")));

                TreeView navTv = Field<TreeView>(viewer, "navTv");
                // Three grid columns show the second package has joined the view. Red is the
                // difference colour from ElementDifferentiatorProvider: the node at 1/0 carries it
                // and the node at 0/1/0 does not.
                Assert.Equal(3, ((DataGridView)((TabControl)Field<Panel>(viewer, "mainPnl").Controls[0]).TabPages[0].Controls[0]).ColumnCount);
                Assert.Equal(Color.Red, navTv.Nodes[1].Nodes[0].ForeColor);
                Assert.NotEqual(Color.Red, navTv.Nodes[0].Nodes[1].Nodes[0].ForeColor);
            }
        }

        [Fact]
        public void Compare_conditions_follow_the_rules_and_the_top_level_item_mode()
        {
            // Only top-level match mode together with a top-level Item picks the rule marked
            // topLevelItem="Yes". Either flag alone falls to the ordinary Item rule. Items has no
            // rule, so its list is empty.
            Assert.Equal(new List<string> { "isTopLevel" }, CompareConditionsProvider.GetCompareConditions("Item", true, true).AttributeNames);
            Assert.Equal(new List<string> { "itemUniqueIdentifier" }, CompareConditionsProvider.GetCompareConditions("Item", true, false).AttributeNames);
            Assert.Equal(new List<string> { "itemUniqueIdentifier" }, CompareConditionsProvider.GetCompareConditions("Item", false, true).AttributeNames);
            CompareCondition noRule = CompareConditionsProvider.GetCompareConditions("Items", true, false);
            Assert.Equal("Items", noRule.ElementName);
            Assert.Empty(noRule.AttributeNames);
        }

        [Fact]
        public void Top_level_items_with_different_identifiers_are_paired_and_other_roots_do_not_match()
        {
            Open(MakePackage("A"));
            PDXComparerUIElement items = Child(Open(MakePackage("Renumbered", topLevelItem: "I-1000-X")).PDXPackageElement, "Items");

            // The renumbered top-level Item is still paired with package A's, so Items keeps two
            // children and the identifier is marked different. Roots with different element names
            // give no match at all.
            Assert.Equal(2, items.CountOfChildren);
            Assert.True(Child(items, "Item").GetAttributeByName("itemUniqueIdentifier").IsAnyAttributeValueDifferent());
            Assert.Null(PDXComparerCompareUtility.MatchRootElement(new PDXComparerUIElement { ElementName = "ProductDataeXchangePackage" }, new PDXComparerUIElement { ElementName = "Other" }));
        }
    }
}
