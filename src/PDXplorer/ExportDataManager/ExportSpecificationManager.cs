/*
 * Loads the export specifications from the XML file that the application configuration names
 * 'ExportSpecifications', and keeps them in one static list shared by all callers. Each call to
 * GetListOfSupportedExportSpecifications clears and refills that list. It parses the file, turns
 * each element child of the root into an ExportSpecification, builds its root and report elements
 * by element name, then sorts the list by Id. GetExportSpecificationById searches the same list,
 * so at least one load must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PDXplorer.ExportDataManager
{
    public class ExportSpecificationManager
    {
        /// <summary>
        /// Null until the first load. Later loads clear and reuse the same instance, so a list
        /// returned earlier changes along with it.
        /// </summary>
        static private List<ExportSpecification> m_exportSpecifications = null;

        static public List<ExportSpecification> GetListOfSupportedExportSpecifications()
        {
            if (m_exportSpecifications == null)
            {
                m_exportSpecifications = new List<ExportSpecification>();
            }
            else
            {
                m_exportSpecifications.Clear();
            }
            
            String esFileName = GetExportSpecificationsFileName();

            // A missing or malformed file throws here, after the Clear above, which leaves the
            // shared list empty.
            XmlElement root = GetRootElement(esFileName);
            ProcessRoot(root);
            SortSpecs();

            return m_exportSpecifications;
        }

        static private String GetExportSpecificationsFileName()
        {
            // Builds a new Configuration on each load; if Configuration.xml is missing, the
            // process ends inside that constructor.
            Configuration PDXplorerConfig = new Configuration();
            return PDXplorerConfig.GetFileName("ExportSpecifications");
        }

        static private XmlElement GetRootElement(String esFileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(esFileName);

            XmlElement root = doc.DocumentElement;

            return root;
        }

        /// <summary>
        /// Each element child of the root becomes one specification, added to the list before it is
        /// filled; comments and whitespace nodes are skipped.
        /// </summary>
        static private void ProcessRoot(XmlElement root)
        {
            XmlNodeList rootNodes = root.ChildNodes;

            Int32 numberOfChildElements = rootNodes.Count;
            for (Int32 ii = 0; ii < numberOfChildElements; ii++)
            {
                XmlNode specNode = rootNodes[ii];
                if (specNode.NodeType == XmlNodeType.Element)
                {
                    ExportSpecification es = new ExportSpecification();
                    m_exportSpecifications.Add(es);
                    ProcessSpecNode(specNode, es);
                }
            }
        }

        static private void ProcessSpecNode(XmlNode specNode, ExportSpecification es)
        {
            // The name, id and filename attributes are all required: a missing one gives a null
            // attribute, and reading its Value throws.
            XmlAttribute nameAttribute = specNode.Attributes["name"];
            es.Name = nameAttribute.Value;

            XmlAttribute idAttribute = specNode.Attributes["id"];
            es.Id = idAttribute.Value;

            XmlAttribute fileNameAttribute = specNode.Attributes["filename"];
            es.FileName = fileNameAttribute.Value;

            ProcessExportSpecificationRootElement(specNode, es);
        }

        /// <summary>
        /// Each element child replaces RootElement, so when a specification has several, the last
        /// one is kept.
        /// </summary>
        static private void ProcessExportSpecificationRootElement(XmlNode specNode, ExportSpecification es)
        {
            XmlNodeList specChildNodes = specNode.ChildNodes;

            Int32 numberOfChildElements = specChildNodes.Count;
            for (Int32 ii = 0; ii < numberOfChildElements; ii++)
            {
                XmlNode node = specChildNodes[ii];
                XmlNodeType nodeType = node.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    ExportSpecificationRootElement ser =
                        new ExportSpecificationRootElement();
                    es.RootElement = ser;

                    BuildExportSpecificationRootElement(node, ser);
                }
            }
        }

        static private void BuildExportSpecificationRootElement(XmlNode rootNode, ExportSpecificationRootElement root)
        {
            root.ElementName = rootNode.Attributes["name"].Value;
            ProcessExportSpecificationReportElements(rootNode, root);
        }

        static private void ProcessExportSpecificationReportElements(XmlNode rootNode, ExportSpecificationRootElement root)
        {
            XmlNodeList childNodes = rootNode.ChildNodes;
            Int32 numberOfChildElements = childNodes.Count;
            for (Int32 ii = 0; ii < numberOfChildElements; ii++)
            {
                XmlNode node = childNodes[ii];
                XmlNodeType nodeType = node.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    BuildExportSpecificationReportElements(node, root);
                }
            }
        }

        /// <summary>
        /// The entry is added before its kind is checked, so a child with any other name still
        /// gives an entry with every field unset apart from the 'name' and 'string' defaults.
        /// </summary>
        static private void BuildExportSpecificationReportElements(XmlNode repElemNode, ExportSpecificationRootElement root)
        {
            ExportSpecificationReportElement repElement = root.AddReportElement();

            String repElemNodeName = repElemNode.LocalName;
            switch (repElemNodeName)
            {
                case "Attribute":
                    BuildAttributeReportElements(repElemNode, repElement);
                    break;
                case "Lookup":
                    BuildLookupReportElements(repElemNode, repElement);
                    break;
                case "Constant":
                    BuildConstantReportElements(repElemNode, repElement);
                    break;
                case "Element":
                    BuildElementReportElements(repElemNode, repElement);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An Attribute entry needs name and header. Column and sort fall back to empty strings,
        /// and datatype falls back to 'string'.
        /// </summary>
        static private void BuildAttributeReportElements(XmlNode repElemNode,
          ExportSpecificationReportElement repElement)
        {
            repElement.ElementType = "Attribute";
            repElement.AttributeName = repElemNode.Attributes["name"].Value;
            repElement.Column = repElemNode.Attributes["column"] == null ? string.Empty : repElemNode.Attributes["column"].Value;
            repElement.Sort = repElemNode.Attributes["sort"] == null ? string.Empty: repElemNode.Attributes["sort"].Value;            
            repElement.Header = repElemNode.Attributes["header"].Value;
            repElement.DataType = repElemNode.Attributes["datatype"] == null ? "string" : repElemNode.Attributes["datatype"].Value;
        }

        /// <summary>
        /// A Lookup entry has the same required and optional attributes as Attribute, plus value,
        /// which is stored as Lookup and is empty when absent.
        /// </summary>
        static private void BuildLookupReportElements(XmlNode repElemNode,
          ExportSpecificationReportElement repElement)
        {
            repElement.ElementType = "Lookup";
            repElement.AttributeName = repElemNode.Attributes["name"].Value;
            repElement.Column = repElemNode.Attributes["column"] == null ? string.Empty : repElemNode.Attributes["column"].Value;
            repElement.Sort = repElemNode.Attributes["sort"] == null ? string.Empty : repElemNode.Attributes["sort"].Value;            
            repElement.Header = repElemNode.Attributes["header"].Value;
            repElement.Lookup = repElemNode.Attributes["value"] == null ? string.Empty : repElemNode.Attributes["value"].Value;
            repElement.DataType = repElemNode.Attributes["datatype"] == null ? "string" : repElemNode.Attributes["datatype"].Value;
        }

        /// <summary>
        /// A Constant entry needs value and header. Column, sort and datatype are optional, as for
        /// Attribute.
        /// </summary>
        static private void BuildConstantReportElements(XmlNode repElemNode,
          ExportSpecificationReportElement repElement)
        {
            repElement.ElementType = "Constant";
            repElement.Constant = repElemNode.Attributes["value"].Value;
            repElement.Column = repElemNode.Attributes["column"] == null ? string.Empty : repElemNode.Attributes["column"].Value;
            repElement.Sort = repElemNode.Attributes["sort"] == null ? string.Empty : repElemNode.Attributes["sort"].Value;            
            repElement.Header = repElemNode.Attributes["header"].Value;
            repElement.DataType = repElemNode.Attributes["datatype"] == null ? "string" : repElemNode.Attributes["datatype"].Value;
        }

        /// <summary>
        /// An Element entry needs only name. attrName defaults to 'name', and attrValue and
        /// delimiter default to empty. pivot and concatenate are false when absent; when present,
        /// Boolean.Parse must accept them as true or false in any letter case, or it throws. The
        /// element children are then read as nested entries.
        /// </summary>
        static private void BuildElementReportElements(XmlNode repElemNode,
            ExportSpecificationReportElement repElement)
        {
            repElement.ElementType = "Element";
            repElement.ElementName = repElemNode.Attributes["name"].Value;
            
            repElement.MatchAttributeName = repElemNode.Attributes["attrName"] == null ? "name" : repElemNode.Attributes["attrName"].Value;
            repElement.MatchAttributeValue = repElemNode.Attributes["attrValue"] == null ? string.Empty : repElemNode.Attributes["attrValue"].Value;
            repElement.PivotElementValues = repElemNode.Attributes["pivot"] != null && Boolean.Parse(repElemNode.Attributes["pivot"].Value);
            repElement.Concatenate = repElemNode.Attributes["concatenate"] != null && Boolean.Parse(repElemNode.Attributes["concatenate"].Value);
            repElement.Delimiter = repElemNode.Attributes["delimiter"] == null ? string.Empty : repElemNode.Attributes["delimiter"].Value;

            ProcessReportElementChildElements(repElemNode, repElement);
        }

        static private void ProcessReportElementChildElements(XmlNode repElemNode, ExportSpecificationReportElement repElement)
        {
            XmlNodeList childNodes = repElemNode.ChildNodes;
            Int32 numberOfChildElements = childNodes.Count;
            for (Int32 ii = 0; ii < numberOfChildElements; ii++)
            {
                XmlNode node = childNodes[ii];
                XmlNodeType nodeType = node.NodeType;
                if (nodeType == XmlNodeType.Element)
                {
                    BuildReportElementChildElements(node, repElement);
                }
            }
        }

        /// <summary>
        /// Attaches the new entry to the parent report element rather than to the root. An Element
        /// child calls back into BuildElementReportElements, so the nesting depth follows the XML.
        /// </summary>
        static private void BuildReportElementChildElements(XmlNode childNode, ExportSpecificationReportElement repElement)
        {
            ExportSpecificationReportElement repElem = repElement.AddExportSpecificationReportChildElement();

            String childname = childNode.LocalName;
            switch (childname)
            {
                case "Attribute":
                    BuildAttributeReportElements(childNode, repElem);
                    break;
                case "Lookup":
                    BuildLookupReportElements(childNode, repElem);
                    break;
                case "Constant":
                    BuildConstantReportElements(childNode, repElem);
                    break;
                case "Element":
                    BuildElementReportElements(childNode, repElem);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Bubble sorts by Id with String.CompareTo. Each pass keeps the index of its last swap as
        /// the bound for the next pass, and the sort stops when a pass makes no swap. Ids B,C,A:
        /// the first pass gives B,A,C with bound 2, the second gives A,B,C with bound 1, and the
        /// third runs no comparisons. Equal ids keep their order, and lists of zero or one entries
        /// finish after one empty pass.
        /// </summary>
        static private void SortSpecs()
        {
            Int32 count = m_exportSpecifications.Count;
            do
            {
                Int32 newCount = 0;
                for (Int32 ii = 1; ii <= count - 1; ii++)
                {
                    ExportSpecification es1 = m_exportSpecifications[ii - 1];
                    ExportSpecification es2 = m_exportSpecifications[ii];

                    String spec1Id = es1.Id;
                    String spec2Id = es2.Id;

                    if (spec1Id.CompareTo(spec2Id) > 0)
                    {
                        //exchange rows
                        ExportSpecification temp = m_exportSpecifications[ii - 1];
                        m_exportSpecifications[ii - 1] = m_exportSpecifications[ii];
                        m_exportSpecifications[ii] = temp;

                        newCount = ii;
                    }
                }
                count = newCount;
            } while (count != 0);
        }
        /// <summary>
        /// Linear search for an exact, case-sensitive Id match that returns the first match or
        /// null. It throws if called before any load, because the list is still null.
        /// </summary>
        static public ExportSpecification GetExportSpecificationById(String specId)
        {
            Int32 possibleCount = m_exportSpecifications.Count;
            for (Int32 ii = 0; ii < possibleCount; ii++)
            {
                ExportSpecification es = m_exportSpecifications[ii];
                String nextId = es.Id;
                if (nextId == specId)
                {
                    return es;
                }
            }

            return null;
        }
    }
}
