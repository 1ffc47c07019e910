/*
 * Holds export specifications as ExportSpecificationManager fills them from XML. Each
 * specification has an id, a name, a file name and one root element. The root element's report
 * elements each describe an attribute, lookup, constant or nested element to output, and an
 * element entry can hold its own child entries to any depth. The sort-order classes keep column
 * sort requests ordered by descending sort-order number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDXplorer.ExportDataManager
{
    public class ExportSpecification
    {
        public String Id { get; set; }

        public String Name { get; set; }

        public String FileName { get; set; }


        public ExportSpecificationRootElement RootElement { get; set; }
    }

    public class ExportSpecificationRootElement 
    {
        public String ElementName { get; set; }

        private List<ExportSpecificationReportElement> m_reportElements =
            new List<ExportSpecificationReportElement>();

        public List<ExportSpecificationReportElement> ReportElements
        {
            get
            {
                return m_reportElements;
            }
        }

        /// <summary>
        /// Creates the entry, appends it to ReportElements and returns it for the caller to fill,
        /// so the list follows the order of calls.
        /// </summary>
        public ExportSpecificationReportElement AddReportElement()
        {
            ExportSpecificationReportElement repElem =
                new ExportSpecificationReportElement();
            m_reportElements.Add(repElem);

            return repElem;
        }
    }

    public class ExportSpecificationReportElement
    {
        public String ElementType { get; set; }

        public String AttributeName { get; set; }

        public String Column { get; set; }

        public String Sort { get; set; }

        public String Header { get; set; }

        public String Lookup { get; set; }

        public String Constant { get; set; }

        public String ElementName { get; set; }

        /// <summary>
        /// Defaults to 'name' when no match attribute is given.
        /// </summary>
        private String m_matchAttributeName = "name";
        public String MatchAttributeName
        {
            get
            {
                return m_matchAttributeName;
            }
            set
            {
                m_matchAttributeName = value;
            }
        }
        public String MatchAttributeValue { get; set; }

        public Boolean PivotElementValues { get; set; }

        public Boolean Concatenate { get; set; }

        public String Delimiter { get; set; }

        /// <summary>
        /// Defaults to 'string'. The manager also writes 'string' when a spec leaves out datatype.
        /// </summary>
        private string m_dataType = "string";
        public string DataType
        {
            get
            {
                return m_dataType;
            }
            set
            {
                m_dataType = value;
            }
        }
        private List<ExportSpecificationReportElement> m_reportChildElements =
            new List<ExportSpecificationReportElement>();

        public List<ExportSpecificationReportElement> ReportChildElements
        {
            get
            {
                return m_reportChildElements;
            }
        }

        /// <summary>
        /// Works like AddReportElement, but for the nested child entries of this element.
        /// </summary>
        public ExportSpecificationReportElement AddExportSpecificationReportChildElement()
        {
            ExportSpecificationReportElement repElem =
                new ExportSpecificationReportElement();
            m_reportChildElements.Add(repElem);

            return repElem;
        }
    }

    public class ExportSpecificationSortOrderSpecification
    {
        private List<ExportSpecficationSortOrder> m_sortOrder =
            new List<ExportSpecficationSortOrder>();

        public List<ExportSpecficationSortOrder> SortOrders
        {
            get
            {
                return m_sortOrder;
            }
        }

        /// <summary>
        /// Inserts the new entry before the first existing entry with a smaller sort-order number,
        /// so the list stays in descending order and an equal number goes after its peers. Adding 2
        /// to [3,1] gives [3,2,1]; adding 3 to [3,1] gives [3,3,1] with the new 3 second.
        /// </summary>
        public ExportSpecficationSortOrder AddSortOrder(int columnNumber, int sortOrder, String dataType)
        {
            ExportSpecficationSortOrder sortOrd =
                new ExportSpecficationSortOrder(columnNumber, sortOrder, dataType);

            int possibleCount = m_sortOrder.Count;
            if (possibleCount == 0)
            {
                m_sortOrder.Add(sortOrd);
                return sortOrd;
            }

            for (int ii = 0; ii < possibleCount; ii++)
            {
                ExportSpecficationSortOrder currentSortOrderSpec = m_sortOrder[ii];
                int existingSortOrder = currentSortOrderSpec.SortOrder;
                if (sortOrder > existingSortOrder)
                {
                    m_sortOrder.Insert(ii, sortOrd);
                    return sortOrd;
                }
            }

            m_sortOrder.Add(sortOrd);
            return sortOrd;

        }
    }

    public class ExportSpecficationSortOrder
    {
        private int m_columnNumber;
        private int m_sortOrder;
        private string m_dataType = "string";

        /// <summary>
        /// dataType falls back to 'string' when the caller leaves it out.
        /// </summary>
        public ExportSpecficationSortOrder(int columnNumber, int sortOrder, String dataType = "string")
        {
            m_columnNumber = columnNumber;
            m_sortOrder = sortOrder;
            m_dataType = dataType;
        }

        public int ColumnNumber
        {
            get
            {
                return m_columnNumber;
            }
        }

        public int SortOrder
        {
            get
            {
                return m_sortOrder;
            }
        }

    }
}
