/*
 * Maps a group name and an item name to display text from an XML file whose path Configuration
 * returns for the key UITextLookup. The constructor loads the file once. GetUIText finds the group
 * among the root's children, then finds the item by its name attribute. It falls back to the
 * requested name whenever something is missing or fails.
 */
namespace PDXplorer
{
    using System;
    using System.Xml;

    public class UITextLookup
    {
        private XmlDocument xmlDoc;
        private XmlElement uiTextNodes;
        public UITextLookup()
        {
            this.xmlDoc = new XmlDocument();
            Configuration configFile = new Configuration();
            String lookupFile = configFile.GetFileName("UITextLookup");
            try
            {
                // Load the document and set the root element.
                xmlDoc.Load(lookupFile);
                uiTextNodes = xmlDoc.DocumentElement;
            }
            catch
            {
                // A failed load leaves uiTextNodes null, so every later GetUIText call returns the
                // lookup name unchanged.
                Console.WriteLine("Error in UITextLookup");
            }
        }

        public String GetUIText(String lookupGroup, String lookupName)
        {
            try
            {
                String result = lookupName;
                XmlNode uiGroup = null;

                if (uiTextNodes == null)
                {
                    return lookupName;
                }

                for (int i = 0; i < uiTextNodes.ChildNodes.Count; i++)
                {
                    if (uiTextNodes.ChildNodes[i].Name.Equals(lookupGroup, StringComparison.OrdinalIgnoreCase))
                    {
                        uiGroup = uiTextNodes.ChildNodes[i];
                        break;
                    }
                }

                if (uiGroup == null)
                {
                    return lookupName;
                }

                for (int i = 0; i < uiGroup.ChildNodes.Count; i++)
                {
                    // Both group and item names are compared without regard to case. A child
                    // without a name attribute throws here, and the catch then returns lookupName.
                    if (uiGroup.ChildNodes[i].Attributes["name"].Value.Equals(lookupName, StringComparison.OrdinalIgnoreCase))
                    {
                        result = uiGroup.ChildNodes[i].Attributes["displayName"].Value;
                        break;
                    }
                }

                // The two characters backslash and n stored in the XML become a real line break,
                // so "A\nB" displays on two lines.
                return result.Replace("\\n", Environment.NewLine);
            }
            catch
            {
                return lookupName;
            }
        }
    }
}
