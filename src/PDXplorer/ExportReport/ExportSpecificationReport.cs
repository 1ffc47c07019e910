/*
 * In-memory model of an export report: a report holds an ordered list of data rows and a separate
 * header row; each row is an ordered list of cells, and each cell holds a value with its header,
 * column number, sort order and data type. Rows and cells are created through Add methods that
 * append the new object and return it for the caller to fill.
 */
using System;
using System.Collections.Generic;

namespace PDXplorer.ExportReport
{
    public class ExportSpecificationReport
    {
        /// <summary>
        /// DataRows returns this live list, so callers reorder, replace and append rows directly.
        /// </summary>
        List<ExportSpecificationReportDataRow> m_dataRows = new List<ExportSpecificationReportDataRow>();

        public List<ExportSpecificationReportDataRow> DataRows
        {
            get { return m_dataRows; }
        }

        public ExportSpecificationReportDataRow AddDataRow()
        {
            ExportSpecificationReportDataRow dataRow = new ExportSpecificationReportDataRow();
            m_dataRows.Add(dataRow);

            return dataRow;
        }
        /// <summary>
        /// Kept apart from the data rows, so it is neither sorted with them nor counted among them.
        /// </summary>
        ExportSpecificationReportDataRow m_headerRow = new ExportSpecificationReportDataRow();
        public ExportSpecificationReportDataRow HeaderRow
        {
            get { return m_headerRow; }
        }
    }

    public class ExportSpecificationReportDataRow
    {
        List<ExportSpecificationReportDataCell> m_cells = new List<ExportSpecificationReportDataCell>();

        public List<ExportSpecificationReportDataCell> ExportSpecificationReportDataColumns
        {
            get { return m_cells; }
        }

        /// <summary>
        /// The cell is appended before it is returned, so it holds its position even if the caller
        /// sets nothing.
        /// </summary>
        public ExportSpecificationReportDataCell AddDataColumn()
        {
            ExportSpecificationReportDataCell dataCell = new ExportSpecificationReportDataCell();
            m_cells.Add(dataCell);
            return dataCell;
        }
    }

    public class ExportSpecificationReportDataCell
    {
        public String CellValue { set; get; }
        public String HeaderValue { set; get; }

        /// <summary>
        /// -1 means no fixed column; only cells with another value are moved.
        /// </summary>
        private int m_columnNumber = -1;
        public int ColumnNumber 
        {
            get { return m_columnNumber; }
            set { m_columnNumber = value; }
        }

        /// <summary>
        /// -1 means the column is not a sort key.
        /// </summary>
        private int m_sortOrder = -1;
        public int SortOrder
        {
            get { return m_sortOrder; }
            set { m_sortOrder = value; }
        }

        /// <summary>
        /// The default "string" makes a cell whose type is never set sort as text.
        /// </summary>
        private String m_dataType = "string";
        public String DataType
        {
            get { return m_dataType; }
            set { m_dataType = value; }
        }
    }
}
