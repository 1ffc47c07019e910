/*
 * Loads an XML file once and exposes three things from it: the document element, an optional
 * top-level 'generated_by' processing instruction, and the DTD internal subset split into ELEMENT
 * and ATTLIST strings with the whitespace evened out. Create is the only way to build an instance;
 * it parses the file, fills both entity collections, then stores the root and the processing
 * instruction. Each declaration becomes its name, a space, then the rest, so '<!ELEMENT a (b, c)*'
 * gives 'a (b,c)*'.
 */
using System;
using System.Xml;
using System.IO;

namespace PDXplorer.DataAccess.XmlReader
{
    public class PDXXmlReader
    {
        private PDXXmlDTDElementEntities pdxXmlDTDElementEntityStrings = null;
        private PDXXmlDTDAttributeListEntities pdxXmlDTDAttributeEntityStrings = null;
        private XmlElement rootXmlInstanceElement;

        private PDXXmlReader()
        {
            this.pdxXmlDTDElementEntityStrings = new PDXXmlDTDElementEntities();
            this.pdxXmlDTDAttributeEntityStrings = new PDXXmlDTDAttributeListEntities();
        }

        /// <summary>
        /// Every step reads the one parsed document. A file that cannot be opened or parsed throws
        /// from here, and no reader is returned.
        /// </summary>
        public static PDXXmlReader Create(string absolutePDXXmlFileName)
        {
            PDXXmlReader reader = new PDXXmlReader();
            XmlDocument document = reader.GetXmlDocument(absolutePDXXmlFileName);
            reader.ReadPDXXmlDtd(document);
            reader.rootXmlInstanceElement = reader.ReadPDXXmlInstance(document);
            reader.processingInstruction = reader.ReadProcessingInstruction(document);

            return reader;



        }


        private XmlProcessingInstruction ReadProcessingInstruction(XmlDocument pdxXmlDocument) 
        {
            // The path selects processing instructions that are direct children of the document
            // node, outside the root element. The result is null when none is named
            // 'generated_by'.
            XmlNode node = pdxXmlDocument.SelectSingleNode("/processing-instruction('generated_by')");
            if (node == null) 
                return null;
                        return node as XmlProcessingInstruction;

        }


        public PDXXmlDTDElementEntities PDXXmlDTDElementEntities
        {
            get
            {
                return this.pdxXmlDTDElementEntityStrings;
            }
        }

        public PDXXmlDTDAttributeListEntities PDXXmlDTDAttributeListEntities
        {
            get
            {
                return this.pdxXmlDTDAttributeEntityStrings;
            }
        }

        public XmlElement RootXmlInstanceElement
        {
            get
            {
                return this.rootXmlInstanceElement;
            }
        }
        private XmlDocument GetXmlDocument(string absolutePDXXmlFileName)
        {
            using (FileStream fs = new FileStream(absolutePDXXmlFileName,
            FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, Load does not fetch any external DTD or entity that the file
                // references.
                document.XmlResolver = null;
                // Times the parse and writes the elapsed seconds to the trace listeners.
                var start = DateTime.Now;
                document.Load(fs);
                var end = DateTime.Now;
                var ts = end.Subtract(start);
                System.Diagnostics.Trace.WriteLine("GetXmlDocument " + ts.TotalSeconds.ToString());

                fs.Close();
                return document;
            }
        }

        private void ReadPDXXmlDtd(XmlDocument pdxXmlDocument)
        {
            XmlDocumentType pdxDocumentType = pdxXmlDocument.DocumentType;
            // A document without a DOCTYPE has no declarations to read.
            String pdxDTD = pdxDocumentType == null ? "" : pdxDocumentType.InternalSubset;
            ConvertPDXDTDStringToAttributeAndElementEntities(pdxDTD);
        }

        private void ConvertPDXDTDStringToAttributeAndElementEntities(String pdxDTDAsString)
        {
            // Splitting on '>' gives one chunk per declaration. Each chunk is trimmed and kept
            // only if it starts an ELEMENT or ATTLIST declaration, so comments, other declarations
            // and blanks are dropped.
            String[] entityStrings = pdxDTDAsString.Split('>');
            foreach (String entity in entityStrings)
            {
                String entityStripped = entity.Trim();
                if (entityStripped.StartsWith("<!ELEMENT"))
                {
                    String elementEntity = ProcessDTDElementEntity(entityStripped);
                    this.pdxXmlDTDElementEntityStrings.Add(elementEntity);
                }
                else if (entityStripped.StartsWith("<!ATTLIST"))
                {
                    String dataItemEntity = ProcessDTDAttributeListEntity(entityStripped);
                    this.pdxXmlDTDAttributeEntityStrings.Add(dataItemEntity);
                }
            }
        }

        private String ProcessDTDElementEntity(String elementEntity)
        {
            char[] delimiters = { ' ', '\t', '\r', '\n' };

            // Token 1 is taken as the element name. All later tokens are joined with no separator,
            // so '(b, c)' and '(b,c)' give the same string.
            String[] atoms = elementEntity.Split(delimiters);
            String elementName = atoms[1].Trim();

            String elementChildrenAsString = "";
            for (int i = 2; i < atoms.Length; ++i)
            {
                elementChildrenAsString += atoms[i].Trim();
            }

            return elementName + " " + elementChildrenAsString;
        }

        /// <summary>
        /// Rebuilds the attribute definitions with single spaces between tokens, but glues a
        /// bracketed group that was split across tokens back together without spaces. For example,
        /// '&lt;!ATTLIST e kind (a | b) #REQUIRED' gives 'e kind (a|b) #REQUIRED'.
        /// </summary>
        private String ProcessDTDAttributeListEntity(String attributeEntity)
        {
            char[] delimiters = { ' ', '\t' , '\r', '\n' };

            String[] atoms = attributeEntity.Split(delimiters);
            String elementName = atoms[1].Trim();

            String elementAttributes = "";
            for (int i = 2; i < atoms.Length; ++i)
            {
                String currentAtom = atoms[i].Trim();
                // Runs of delimiters give empty tokens, and skipping them keeps the extra spaces
                // out of the result.
                if (currentAtom == "")
                    continue;

                // A group written without spaces, such as "(Yes|No)", opens and closes in one token.
                if (currentAtom[0] == '(' && currentAtom[currentAtom.Length - 1] != ')')
                {
                    elementAttributes += currentAtom ;
                    for (int j = i + 1; j < atoms.Length; ++j)
                    {
                        currentAtom = atoms[j].Trim();
                        if (currentAtom == "")
                            continue;
    
                        if (currentAtom[currentAtom.Length - 1] == ')')
                        {
                            // Pointing i at the closing token lets the append after this loop add
                            // that token, and the outer ++i then carries on after the group.
                            i = j;
                            break;

                        }
                        else
                        {
                            elementAttributes += currentAtom;
                        }

                    }
                }
                elementAttributes += atoms[i].Trim();
                elementAttributes += " ";
            }
            elementAttributes = elementAttributes.Trim();
            return elementName + " " + elementAttributes;
        }

        private XmlElement ReadPDXXmlInstance(XmlDocument pdxXmlDocument)
        {
            return pdxXmlDocument.DocumentElement;
        }

        /// <summary>
        /// Create sets this to the 'generated_by' instruction, or to null when the document has
        /// none.
        /// </summary>
        public System.Xml.XmlProcessingInstruction processingInstruction { get; set; }
    }
}
