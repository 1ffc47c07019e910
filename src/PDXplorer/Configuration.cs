using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace PDXplorer
{
    /// <summary>
    /// Reads XML\Configuration.xml beside the executable; each root child maps a "name" attribute
    /// to a relative file path in "value".
    /// </summary>
    class Configuration
    {
        private XmlDocument  xmlDoc;
        private XmlElement  rootNode;
        private string appPath = "";
        private string xmlPath = "";

        public Configuration() 
        {
            string exeLocation = Assembly.GetEntryAssembly().Location;
            FileInfo fi = new FileInfo(exeLocation);

            // appPath always ends in a backslash so relative file names can be appended directly.
            appPath = fi.DirectoryName+"\\";
            xmlPath = appPath + "XML\\";  //Please note that here you need to add the path to the XML directory since out side configuraiton they need the path to each file without the XML path included

            if (File.Exists(xmlPath + "Configuration.xml")) 
            {
                xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(xmlPath + "Configuration.xml");
                rootNode = xmlDoc.DocumentElement;
            } 
            else 
            {
                string msgText = "This path or file does not exist:" + Environment.NewLine + "  " + xmlPath + "Configuration.xml" + Environment.NewLine + "Application must close.";
                MessageBox.Show(msgText, "PDXplorer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Application.Exit does not stop this constructor, and rootNode would stay null, so
                // the process ends here as the message says.
                Application.Exit();
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Returns the full path for the first child element whose "name" matches, or null when
        /// none matches; comments among the children are passed over, and every child element
        /// must carry a "name" attribute.
        /// </summary>
        public string GetFileName(string name) 
        {
            for (int i = 0; i < rootNode.ChildNodes.Count; i++) 
            {
                if (rootNode.ChildNodes[i].NodeType == XmlNodeType.Element && rootNode.ChildNodes[i].Attributes["name"].Value == name) 
                {
                    string filename = "";
                    // Help is resolved against the application folder; every other entry is
                    // resolved against the XML folder.
                    if (name == "Help")
                    {
                        filename = appPath + rootNode.ChildNodes[i].Attributes["value"].Value;
                    }
                    else
                    {
                        //Please note that here appended with xml path since this now serves a file to the outside world and they need the complete path.
                        filename = xmlPath + rootNode.ChildNodes[i].Attributes["value"].Value;
                        // Reading Attributes on a file that does not exist throws, so every
                        // non-Help entry must point to an existing file.
                        FileInfo delfile = new FileInfo(filename);
                        //make sure delete works correctly by removing readonly if found.
                        if ((delfile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            delfile.Attributes = delfile.Attributes & ~FileAttributes.ReadOnly;
                    }
                    return filename;                    
                }
            }
            return null;
        }
    }
}
