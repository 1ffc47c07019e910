/*
 * Tests how the viewer finds and copies attachment files. It calls the viewer's methods by name
 * through Call, against packages that MakePackage builds and folders made under WorkFolder.
 */
using System.IO;
using PDXComparerUI;
using Xunit;

namespace PDXplorer.Tests
{
    public class AttachmentTests : PackageTest
    {
        [Fact]
        public void All_attachments_under_an_element_are_copied_into_the_folder()
        {
            using (var viewer = new CalveVelViewer(new[] { Opened(MakePackage("A")) }))
            {
                // Walks from the master element's package node to Items and then to the Item under
                // it, whose subtree holds package A's attachment.
                PDXComparerUIElement item = Child(Child(Field<PDXComparerUIMasterElement>(viewer, "m_masterElement").PDXPackageElement, "Items"), "Item");
                string folder = Directory.CreateDirectory(Path.Combine(WorkFolder, "saved")).FullName;

                // The return value counts the copied files: one here. The copy keeps the text that
                // package A was built with.
                Assert.Equal(1, Call(viewer, "ExportAllFilesUnderElement", item, folder));
                Assert.Equal("Assembly notes of A", File.ReadAllText(Path.Combine(folder, "notes.txt")));
            }
        }

        [Fact]
        public void An_attachment_is_found_by_its_name_its_identifier_prefix_or_its_file_uri()
        {
            string folder = Directory.CreateDirectory(Path.Combine(WorkFolder, "extracted")).FullName + Path.DirectorySeparatorChar;
            File.WriteAllText(folder + "plain.txt", "");
            File.WriteAllText(folder + "F-9.prefixed.txt", "");
            using (var viewer = new CalveVelViewer(new string[0]))
            {
                Assert.Equal(folder + "plain.txt", Call(viewer, "GetFullPathToLocalAttachment", "plain.txt", "F-9", folder));
                Assert.Equal(folder + "F-9.prefixed.txt", Call(viewer, "GetFullPathToLocalAttachment", "prefixed.txt", "F-9", folder));
                Assert.Equal(folder + "plain.txt", Call(viewer, "GetFullPathToLocalAttachment", "file://plain.txt", "", folder));
                Assert.Equal("", Call(viewer, "GetFullPathToLocalAttachment", "missing.txt", "F-9", folder));
            }
        }

        [Fact]
        public void CompactPath_keeps_a_short_path_and_shortens_a_long_one_around_its_last_folder()
        {
            // At 70 the path fits and is kept. At 22 the head is cut to "/home/u" plus "...", so
            // the last folder stays whole (7 + 3 + 12 = 22). At 11 even "/attachments" does not
            // fit, so the folder name keeps eight characters plus "...".
            Assert.Equal("/home/user/parts", CalveVelViewer.CompactPath("/home/user/parts", 70));
            Assert.Equal("/home/u.../attachments", CalveVelViewer.CompactPath("/home/user/projects/controller/attachments", 22));
            Assert.Equal("attachme...", CalveVelViewer.CompactPath("/home/user/attachments", 11));
        }
    }
}
