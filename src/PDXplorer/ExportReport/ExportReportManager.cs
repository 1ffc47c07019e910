/*
 * Builds a CSV export from a tree of IPC257xStandardInstanceElement nodes according to an export
 * specification looked up by id. GenerateReport stores the document root and the selected element
 * in static fields. It then creates one row per element carrying the specification's root name and
 * fills cells by dispatching on each specification element's type, recursing into child Element
 * specs, which may append further rows. The rows are then normalized in a fixed order: a header
 * row is gathered from distinct cell headers, every row is rebuilt to the header's columns, cells
 * with fixed column numbers are moved, and rows are bubble-sorted before being written. Sorting
 * reads column positions from the header row and uses them as indexes into the data rows, so it
 * has to run last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;
using PDXplorer.IPCStandard;
using PDXplorer.ExportDataManager;

namespace PDXplorer.ExportReport
{
    /// <summary>
    /// Every member is static; the two fields below carry the current run's inputs to the helpers
    /// so they need not be passed through the recursive calls.
    /// </summary>
    public class ExportReportManager
    {
        /// <summary>
        /// Whole-document root that SetLookupValue searches for an element whose ID matches a
        /// cell's attribute value, so lookups can reach outside the selected subtree.
        /// GenerateReport assigns it before any generation step runs.
        /// </summary>
        private static IPC257xStandardInstanceElement m_pdxRootElement = null;
        /// <summary>
        /// Starting point of the export: rows are created only for the elements that
        /// GetSelfOrChildInstanceElementsByName returns from this element for the specification's
        /// root name.
        /// </summary>
        private static IPC257xStandardInstanceElement m_selectedElement = null;

        /// <summary>
        /// GenerateReport - specId identifies the export specification to apply
        /// </summary>
        /// <param name="specId"></param>
        /// <param name="pdxRootElement"></param>
        /// <param name="selectedElement"></param>
        /// <param name="fileName"></param>
        public static void GenerateReport(
            String specId,
            IPC257xStandardInstanceElement pdxRootElement,
            IPC257xStandardInstanceElement selectedElement,
            String fileName)
        {
            // An unknown id fails before either static field is changed; the id is passed as the
            // exception's parameter name and also appears in the message.
            ExportSpecification exportSpecification = ExportSpecificationManager.GetExportSpecificationById(specId);
            if (exportSpecification == null)
            {
                throw new ArgumentOutOfRangeException(specId, String.Format("No specifications defined for specification id {0}", specId));
            }
            // Both must be assigned before generation, which reads them instead of taking them as
            // arguments; they keep their values after the call returns.
            m_pdxRootElement = pdxRootElement;
            m_selectedElement = selectedElement;

            // The whole report is built in memory, so the file is opened only after generation,
            // column moves and sorting have finished, and an exception in those steps leaves any
            // existing file untouched.
            ExportSpecificationReport esr = GenerateExportSpectificationReport(exportSpecification);

            WriteFile(esr, fileName);
        }

        private static ExportSpecificationReport GenerateExportSpectificationReport(ExportSpecification es)
        {
            ExportSpecificationReport esr = new ExportSpecificationReport();

            ExportSpecificationRootElement esRootElement = es.RootElement;
            // Top-level specification elements; each one adds one or more cells to every root row.
            List<ExportSpecificationReportElement> reportElements = esRootElement.ReportElements;
            int sizeOfRootRepEl = reportElements.Count;
            String rootElementName = esRootElement.ElementName;

            List<IPC257xStandardInstanceElement> mRootInstanceElements = new List<IPC257xStandardInstanceElement>();
            // Get all elements having name = rootElementName
            mRootInstanceElements = m_selectedElement.GetSelfOrChildInstanceElementsByName(rootElementName, mRootInstanceElements);

            int iCount = mRootInstanceElements.Count;

            // for each of the root element having the rootnel name.
            for (int ctr = 0; ctr < iCount; ctr++)
            {
                IPC257xStandardInstanceElement rootInstanceElement = mRootInstanceElements[ctr];
                // Each matching element starts its own row; an Element spec below may append
                // further rows for additional children.
                ExportSpecificationReportDataRow exportSpecificationReportDataRow = esr.AddDataRow();

                // Cells are appended in specification order, which becomes the first-seen header
                // order unless a Column number moves them later.
                for (int ctr2 = 0; ctr2 < sizeOfRootRepEl; ctr2++)
                {
                    ExportSpecificationReportElement mRepEl = reportElements[ctr2];
                    GenerateReportColumn(rootInstanceElement, esr, exportSpecificationReportDataRow, mRepEl);
                }
            }

            // Headers are gathered only after all rows exist, because rows can carry different
            // header sets, for example pivoted headers such as 'Qty R1' that occur in some rows
            // only.
            GenerateHeaderRow(esr, esRootElement);

            // The rebuild gives every row exactly one cell per header cell, in header order, so
            // data cells can be addressed by header position.
            RegenerateDataRows(esr);

            // Column moves run after the rebuild so data rows and header row start from the same
            // layout before the same moves are applied.
            RegenerateDataRowsAccordingToColumnNumber(esr);

            // Sorting comes last because it takes sort columns as positions in the final header
            // row and indexes data rows with them.
            SortReport(esr, esRootElement);
            return esr;
        }

        private static void GenerateReportColumn(
            IPC257xStandardInstanceElement inEl, ExportSpecificationReport esr, ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement repEl)
        {
            // Dispatch on the type string is case-sensitive; an unrecognized type adds no cell, so
            // that column is absent from the row.
            String elType = repEl.ElementType;
            switch (elType)
            {
                case "Attribute":
                    SetAttributeValue(inEl, repRow, repEl);
                    break;

                case "Lookup":
                    SetLookupValue(inEl, repRow, repEl);
                    break;

                case "Constant":
                    SetConstantValue(inEl, repRow, repEl);
                    break;

                case "Element":
                    // Element specs can add several cells or even new rows, so they also receive
                    // the report itself.
                    SetElementValue(inEl, esr, repRow, repEl);
                    break;
            }
        }

        private static void SetAttributeValue(IPC257xStandardInstanceElement reportInstanceElement,
            ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement reportElement)
        {
            String attributeName = reportElement.AttributeName;
            // The cell stores whatever GetAttributeValue returns, with no conversion.
            String attributeValue = reportInstanceElement.GetAttributeValue(attributeName);

            ExportSpecificationReportDataCell dataColumn = repRow.AddDataColumn();
            dataColumn.CellValue = attributeValue;
            dataColumn.HeaderValue = GetHeaderValue(reportElement, reportInstanceElement);
            // An empty Column or Sort becomes -1, the "not set" marker used by later stages; a
            // non-numeric value makes int.Parse throw FormatException and aborts the whole report.
            dataColumn.ColumnNumber = (String.IsNullOrEmpty(reportElement.Column)) ? -1 : int.Parse(reportElement.Column);
            dataColumn.SortOrder = (String.IsNullOrEmpty(reportElement.Sort)) ? -1 : int.Parse(reportElement.Sort);
            // A missing DataType falls back to "string", the same as the cell's default, so the
            // column sorts as text.
            dataColumn.DataType = (String.IsNullOrEmpty(reportElement.DataType)) ? "string" : reportElement.DataType;
        }

        private static String GetHeaderValue(ExportSpecificationReportElement reportElement, IPC257xStandardInstanceElement reportInstanceElement)
        {
            // Only Attribute specs get templated headers; every other type, Lookup included,
            // returns Header verbatim.
            String elType = reportElement.ElementType;
            switch (elType)
            {
                case "Attribute":
                    break;

                case "Constant":
                    return reportElement.Header;

                default:
                    return reportElement.Header;
            }

            String headerRes = reportElement.Header;
            String header = reportElement.Header;
            // "{name}" is replaced with the instance's name attribute, so one Attribute spec can
            // yield a separate header per child. Example: Header 'Qty {name}' on an element named
            // 'R1' gives 'Qty R1'; a header without "{name}" is returned unchanged.
            if (header.IndexOf("{name}") != -1)
            {
                string replacedHeader = header.Replace("{name}", "{0}");
                string replacingValue = reportInstanceElement.GetAttributeValue("name");

                headerRes = String.Format(replacedHeader, replacingValue);
            }

            return headerRes;
        }

        private static void SetLookupValue(IPC257xStandardInstanceElement reportInstanceElement,
            ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement reportElement)
        {
            String attributeName = reportElement.AttributeName;
            // Without a Lookup name this is the final cell value; with one, it is treated as an ID
            // to resolve.
            String attributeValue = reportInstanceElement.GetAttributeValue(attributeName);
            
            String lookupValue = reportElement.Lookup;
            if (!String.IsNullOrEmpty(lookupValue))
            {
                IPC257xStandardInstanceElement lookupElement = null;
                // The search starts at the whole-document root, not at the row's element, so
                // references to elements elsewhere in the tree resolve. The accumulator-style
                // second argument starts as null.
                lookupElement = m_pdxRootElement.GetElementWithIDAttributeEqualTo(attributeValue, lookupElement);
                if (lookupElement != null)
                {
                    // Example: an attribute holding 'p1' with Lookup 'name' yields the name
                    // attribute of the element whose ID is 'p1'.
                    attributeValue = lookupElement.GetAttributeValue(lookupValue);
                }
                else
                {
                    // An unresolved ID gives an empty cell instead of the raw ID.
                    attributeValue = String.Empty;
                }
            }

            ExportSpecificationReportDataCell dataColumn = repRow.AddDataColumn();
            dataColumn.CellValue = attributeValue;
            dataColumn.HeaderValue = GetHeaderValue(reportElement, reportInstanceElement);
            dataColumn.ColumnNumber = (String.IsNullOrEmpty(reportElement.Column)) ? -1 : int.Parse(reportElement.Column);
            dataColumn.SortOrder = (String.IsNullOrEmpty(reportElement.Sort)) ? -1 : int.Parse(reportElement.Sort);
            dataColumn.DataType = (String.IsNullOrEmpty(reportElement.DataType)) ? "string" : reportElement.DataType;
        }

        private static void SetConstantValue(IPC257xStandardInstanceElement reportInstanceElement,
            ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement reportElement)
        {
            // The value comes from the specification alone; the instance element is used only for
            // GetHeaderValue, which returns Header unchanged for Constant.
            String attributeValue = reportElement.Constant;

            ExportSpecificationReportDataCell dataColumn = repRow.AddDataColumn();
            dataColumn.CellValue = attributeValue;
            dataColumn.HeaderValue = GetHeaderValue(reportElement, reportInstanceElement);
            dataColumn.ColumnNumber = (String.IsNullOrEmpty(reportElement.Column)) ? -1 : int.Parse(reportElement.Column);
            dataColumn.SortOrder = (String.IsNullOrEmpty(reportElement.Sort)) ? -1 : int.Parse(reportElement.Sort);
            dataColumn.DataType = (String.IsNullOrEmpty(reportElement.DataType)) ? "string" : reportElement.DataType;
        }

        private static void SetElementValue(IPC257xStandardInstanceElement reportInstanceElement,
            ExportSpecificationReport report, ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement reportElement)
        {
            String elementName = reportElement.ElementName;

            List<IPC257xStandardInstanceElement> selectedInstanceElements = new List<IPC257xStandardInstanceElement>();

            List<IPC257xStandardInstanceElement> mInstanceElements = new List<IPC257xStandardInstanceElement>();
            // Candidates come from GetChildInstanceElementsByName on the row's element,
            // accumulated into the passed list.
            mInstanceElements = reportInstanceElement.GetChildInstanceElementsByName(elementName, mInstanceElements);

            String matchAttributeName = reportElement.MatchAttributeName;
            String matchAttributeValue = reportElement.MatchAttributeValue;
            // A non-empty MatchAttributeValue keeps only candidates whose MatchAttributeName
            // attribute equals it exactly (ordinal, case-sensitive); an empty one keeps all
            // candidates. Example: name 'type' with value 'SMD' keeps only children with type
            // 'SMD'.
            if (!String.IsNullOrEmpty(matchAttributeValue))
            {
                int iCount = mInstanceElements.Count;
                for (int ctr = 0; ctr < iCount; ctr++)
                {
                    IPC257xStandardInstanceElement mInstanceElement = mInstanceElements[ctr];
                    String mCurrentMatchAttributeValue = mInstanceElement.GetAttributeValue(matchAttributeName);
                    if (mCurrentMatchAttributeValue == matchAttributeValue)
                    {
                        selectedInstanceElements.Add(mInstanceElement);
                    }
                }
            }
            else
            {
                // The unfiltered list is used directly and the list created above is discarded.
                selectedInstanceElements = mInstanceElements;
            }

            // The row's current cell count marks the prefix that extra rows copy: the cells that
            // existed before this element's children were added. Example: a row holding A and B
            // passes 2, so every extra child row starts with copies of A and B.
            SetElementValue(selectedInstanceElements, report, repRow, repRow.ExportSpecificationReportDataColumns.Count, reportElement);
        }

        /// <summary>
        /// Each selected child adds its cells to the row. By default the first child fills the
        /// current row and every later child gets a new row that starts with a copy of the first
        /// countOfCols cells. With PivotElementValues or Concatenate, all
        /// children write into the same row. With pivoting, templated headers tell the columns
        /// apart; with concatenation, matching headers are merged.
        /// </summary>
        private static void SetElementValue(List<IPC257xStandardInstanceElement> selectedInstanceElements,
            ExportSpecificationReport esr, ExportSpecificationReportDataRow repRow, int countOfCols, ExportSpecificationReportElement repEl)
        {
            // mSize is the number of child specs; each selected instance adds cells for every one
            // of them.
            List<ExportSpecificationReportElement> reportChildElements = repEl.ReportChildElements;
            int mSize = reportChildElements.Count;
            int iSelectedInstanceElementsCount  = selectedInstanceElements.Count;

            for (int ctr3 = 0; ctr3 < iSelectedInstanceElementsCount; ctr3++)
            {
                // In the default mode the first child reuses the incoming row and each later child
                // gets a fresh row. Example: prefix [A,B] and children with values C1, C2, C3 give
                // [A,B,C1], [A,B,C2], [A,B,C3].
                if ((ctr3 != 0) &&
                    (!repEl.PivotElementValues) &&
                    (!repEl.Concatenate))
                {
                    ExportSpecificationReportDataRow nwRow = new ExportSpecificationReportDataRow();
                    // The new row is appended at the end of the report, not next to the row it
                    // copies; the final sort decides where it ends up.
                    esr.DataRows.Add(nwRow);

                    for (int crtCol = 0; crtCol < countOfCols; crtCol++)
                    {
                        // Cells are copied field by field into new cell objects, so editing a copy
                        // never changes the source row. Only the prefix is copied, not the cells
                        // the first child added.
                        ExportSpecificationReportDataCell dcol = nwRow.AddDataColumn();
                        ExportSpecificationReportDataCell mcol = repRow.ExportSpecificationReportDataColumns[crtCol];
                        dcol.CellValue = mcol.CellValue; ;
                        dcol.HeaderValue = mcol.HeaderValue;
                        dcol.ColumnNumber = mcol.ColumnNumber;
                        dcol.SortOrder = mcol.SortOrder;
                        dcol.DataType = mcol.DataType;
                    }
                    // Later child specs and nested Element specs for this child write into the
                    // newest row from here on.
                    repRow = nwRow;
                }

                IPC257xStandardInstanceElement selectedInstanceElement = selectedInstanceElements[ctr3];
                for (int ctr4 = 0; ctr4 < mSize; ctr4++)
                {
                    ExportSpecificationReportElement mRep = reportChildElements[ctr4];
                    String elType = mRep.ElementType;

                    switch (elType)
                    {
                        case "Attribute":
                            // Concatenation applies only to Attribute children; Lookup and
                            // Constant children still add one cell per selected instance.
                            bool isConcatenate = repEl.Concatenate;
                            if (isConcatenate)
                            {
                                SetConcatenatedAttributeValue(selectedInstanceElement, repRow, mRep, repEl);
                            }
                            else
                            {
                                SetAttributeValue(selectedInstanceElement, repRow, mRep);
                            }
                            break;

                        case "Lookup":
                            SetLookupValue(selectedInstanceElement, repRow, mRep);
                            break;

                        case "Constant":
                            SetConstantValue(selectedInstanceElement, repRow, mRep);
                            break;

                        case "Element":
                            // A nested Element recurses with the current row, so its own extra
                            // rows copy every cell this row holds at that moment.
                            SetElementValue(selectedInstanceElement, esr, repRow, mRep);
                            break;
                    }
                }
            }

            // With no matching children, placeholder cells are added so the row still carries the
            // child columns' headers and column numbers; their values stay null and are written as
            // empty quoted fields.
            if (iSelectedInstanceElementsCount == 0)
            {
                for (int ctr5 = 0; ctr5 < mSize; ctr5++)
                {
                    ExportSpecificationReportElement mRepEl = reportChildElements[ctr5];
                    String elType = mRepEl.ElementType;

                    ExportSpecificationReportDataCell cell;
                    switch (elType)
                    {
                        case "Attribute":
                            cell = repRow.AddDataColumn();
                            // A templated header such as 'Qty {name}' cannot be resolved without
                            // an instance, so the placeholder gets no header and is dropped when
                            // rows are rebuilt to the header layout.
                            if (mRepEl.Header.IndexOf("{") == -1)
                            {
                                cell.HeaderValue = mRepEl.Header;
                            }
                            // Only header and column number are set here; SortOrder and DataType
                            // keep their defaults of -1 and "string".
                            cell.ColumnNumber = (String.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                            break;

                        case "Lookup":
                            cell = repRow.AddDataColumn();
                            cell.HeaderValue = mRepEl.Header;
                            cell.ColumnNumber = (String.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                            break;

                        case "Constant":
                            cell = repRow.AddDataColumn();
                            cell.HeaderValue = mRepEl.Header;
                            cell.ColumnNumber = (String.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                            break;

                        case "Element":
                            // Nested Element specs add their placeholders recursively, so the
                            // column set stays the same however deep the missing data is.
                            AddDummyColumns(mRepEl, repRow);
                            break;
                    }
                }
            }
        }

        private static void SetConcatenatedAttributeValue(IPC257xStandardInstanceElement instanceElement,
            ExportSpecificationReportDataRow repRow, ExportSpecificationReportElement reportEl, ExportSpecificationReportElement reportElement)
        {
            // reportEl is the child Attribute spec supplying attribute, header and cell settings;
            // reportElement is the parent Element spec supplying the delimiter.
            String attributeName = reportEl.AttributeName;
            String attributeValue = instanceElement.GetAttributeValue(attributeName);
            String headerValue = GetHeaderValue(reportEl, instanceElement);

            // The header is the merge key: children producing the same header share one cell,
            // while a "{name}" template gives each child its own header and so its own cell.
            ExportSpecificationReportDataCell dataColumn = GetExportSpecificationReportDataCellByHeaderValue(repRow, headerValue);
            if (dataColumn == null)
            {
                dataColumn = repRow.AddDataColumn();
                dataColumn.CellValue = attributeValue;
            }
            else
            {
                String delimiter = reportElement.Delimiter;
                // Example: values 'R1' then 'R2' with delimiter ';' give 'R1;R2'. A null delimiter
                // concatenates as empty text.
                dataColumn.CellValue = dataColumn.CellValue + delimiter + attributeValue; ;
            }

            // The settings are reapplied on every merge from the same spec, so the cell ends with
            // the same settings either way.
            dataColumn.HeaderValue = headerValue;
            dataColumn.ColumnNumber = (String.IsNullOrEmpty(reportEl.Column)) ? -1 : int.Parse(reportEl.Column);
            dataColumn.SortOrder = (String.IsNullOrEmpty(reportEl.Sort)) ? -1 : int.Parse(reportEl.Sort);
            dataColumn.DataType = (String.IsNullOrEmpty(reportEl.DataType)) ? "string" : reportEl.DataType;
        }

        private static ExportSpecificationReportDataCell GetExportSpecificationReportDataCellByHeaderValue(
            ExportSpecificationReportDataRow repRow, String header)
        {
            // Returns the first cell whose header equals the given one by ordinal comparison, or
            // null when none does; a null header matches a cell whose header is also null.
            List<ExportSpecificationReportDataCell> cells = repRow.ExportSpecificationReportDataColumns;
            int cnt = cells.Count;
            for (int j = 0; j < cnt; j++)
            {
                ExportSpecificationReportDataCell cell = cells[j];
                String horizHeader = cell.HeaderValue;
                if (horizHeader == header)
                {
                    return cell;
                }
            }

            return null;
        }

        private static void AddDummyColumns(ExportSpecificationReportElement reportEl, ExportSpecificationReportDataRow repRow)
        {
            // Mirrors the placeholder branch of SetElementValue for a nested Element spec,
            // recursing through any depth of nesting; unlike that branch it also sets DataType.
            List<ExportSpecificationReportElement> reportChildElements = reportEl.ReportChildElements;
            int chSize = reportChildElements.Count;

            for (int ctr5 = 0; ctr5 < chSize; ctr5++)
            {
                ExportSpecificationReportElement mRepEl = reportChildElements[ctr5];
                String chElType = mRepEl.ElementType;
                ExportSpecificationReportDataCell cell;

                switch (chElType)
                {
                    case "Attribute":
                        cell = repRow.AddDataColumn();
                        // Templated Attribute headers are left unset, as in the placeholder
                        // branch, so those cells drop out when rows are rebuilt.
                        if (mRepEl.Header.IndexOf("{") == -1)
                        {
                            cell.HeaderValue = mRepEl.Header;
                        }
                        cell.ColumnNumber = (string.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                        cell.DataType = (String.IsNullOrEmpty(mRepEl.DataType)) ? "string" : mRepEl.DataType;
                        break;

                    case "Lookup":
                        cell = repRow.AddDataColumn();
                        cell.HeaderValue = mRepEl.Header;
                        cell.ColumnNumber = (string.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                        cell.DataType = (string.IsNullOrEmpty(mRepEl.DataType)) ? "string" : mRepEl.DataType;
                        break;

                    case "Constant":
                        cell = repRow.AddDataColumn();
                        cell.HeaderValue = mRepEl.Header;
                        cell.ColumnNumber = (string.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                        cell.DataType = (string.IsNullOrEmpty(mRepEl.DataType)) ? "string" : mRepEl.DataType;
                        break;

                    case "Element":
                        AddDummyColumns(mRepEl, repRow);
                        break;
                }
            }
        }

        /// <summary>
        /// Now iterate and put all header columns in the header row if there is no existing value
        /// </summary>
        /// <param name="report"></param>
        private static void GenerateHeaderRow(ExportSpecificationReport report, ExportSpecificationRootElement esRootElement)
        {
            // Header cells are gathered in row-then-cell order, so column order is first
            // appearance across the report. The first cell seen with a header fixes that column's
            // ColumnNumber, SortOrder and DataType; later cells with the same header do not change
            // them.
            List<ExportSpecificationReportDataRow> dataRows = report.DataRows;
            int dSize = dataRows.Count;

            for (int ctr = 0; ctr < dSize; ctr++)
            {
                ExportSpecificationReportDataRow dataRow = dataRows[ctr];
                List<ExportSpecificationReportDataCell> cells = dataRow.ExportSpecificationReportDataColumns;
                int cnt = cells.Count;

                for (int j = 0; j < cnt; j++)
                {
                    ExportSpecificationReportDataCell cell = cells[j];
                    String horizHeader = cell.HeaderValue;

                    // Cells with a null or empty header, such as placeholders for templated
                    // headers, never become columns.
                    if (!String.IsNullOrEmpty(horizHeader))
                    {
                        // IsHeaderToBeAdded scans the whole header row for each cell, so the cost
                        // grows with rows times cells times headers.
                        bool headerToBeAdded = IsHeaderToBeAdded(report, horizHeader);
                        if (headerToBeAdded)
                        {
                            ExportSpecificationReportDataCell rCell = report.HeaderRow.AddDataColumn();
                            rCell.HeaderValue = horizHeader;
                            rCell.ColumnNumber = cell.ColumnNumber;
                            rCell.SortOrder = cell.SortOrder;
                            rCell.DataType = cell.DataType;
                     }
                    }
                }
            }

            // With no data rows, headers come straight from the specification so the file still
            // has a header line, with the same columns and column numbers as data-driven headers.
            if (dSize == 0)
            {
                List<ExportSpecificationReportElement> reportElements = esRootElement.ReportElements;
                int reSize = reportElements.Count;
                for (int ctr = 0; ctr < reSize; ctr++)
                {
                    ExportSpecificationReportElement repEl = reportElements[ctr];
                    String elType = repEl.ElementType;
                    ExportSpecificationReportDataCell headCell;
                    switch (elType)
                    {
                        case "Attribute":
                        case "Lookup":
                            headCell = report.HeaderRow.AddDataColumn();
                            headCell.HeaderValue = repEl.Header;
                            // Header cells built here get a ColumnNumber but no SortOrder; with no
                            // data rows the sort that follows has nothing to move.
                            headCell.ColumnNumber = (String.IsNullOrEmpty(repEl.Column)) ? -1 : int.Parse(repEl.Column);
                            break;

                        case "Constant":
                            headCell = report.HeaderRow.AddDataColumn();
                            headCell.HeaderValue = repEl.Header;
                            headCell.ColumnNumber = (String.IsNullOrEmpty(repEl.Column)) ? -1 : int.Parse(repEl.Column);
                            break;

                        case "Element":
                            // A nested Element spec contributes its children's headers
                            // recursively, not a header of its own.
                            GenerateHeaderRowForElement(report, repEl);
                            break;
                    }
                }
            }
        }

        private static bool IsHeaderToBeAdded(ExportSpecificationReport report, string headerValue)
        {
            // Returns false when any header cell already has this exact value (ordinal
            // comparison), and true otherwise, including for an empty header row.
            ExportSpecificationReportDataRow headerRow = report.HeaderRow;
            List<ExportSpecificationReportDataCell> headerCells = headerRow.ExportSpecificationReportDataColumns;
            int headerCnt = headerCells.Count;
            for (int ctr5 = 0; ctr5 < headerCnt; ctr5++)
            {
                ExportSpecificationReportDataCell headerCell = headerCells[ctr5];
                string hrHeaderValue = headerCell.HeaderValue;
                if (hrHeaderValue == headerValue)
                {
                    return false;
                }
            }

            return true;
        }

        private static void GenerateHeaderRowForElement(ExportSpecificationReport report, ExportSpecificationReportElement repEl)
        {
            // Applies the same per-type header rules as the no-data branch of GenerateHeaderRow
            // one nesting level down, recursing for deeper Element specs.
            List<ExportSpecificationReportElement> reportChildElements = repEl.ReportChildElements;
            int mSize = reportChildElements.Count;
            for (int ctr4 = 0; ctr4 < mSize; ctr4++)
            {
                ExportSpecificationReportElement mRepEl = reportChildElements[ctr4];
                String chElType = mRepEl.ElementType;
                ExportSpecificationReportDataCell headCell;

                switch (chElType)
                {
                    case "Attribute":
                    case "Lookup":
                        headCell = report.HeaderRow.AddDataColumn();
                        headCell.HeaderValue = mRepEl.Header;
                        headCell.ColumnNumber = (String.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                        break;

                    case "Constant":
                        headCell = report.HeaderRow.AddDataColumn();
                        headCell.HeaderValue = mRepEl.Header;
                        headCell.ColumnNumber = (String.IsNullOrEmpty(mRepEl.Column)) ? -1 : int.Parse(mRepEl.Column);
                        break;

                    case "Element":
                        GenerateHeaderRowForElement(report, mRepEl);
                        break;
                }
            }
        }

        /// <summary>
        /// Regenerate each of the data rows so that the cells have either the value or null content.
        /// This is performed so that all the rows have the same number of columns as that specified in the header row
        /// </summary>
        /// <param name="report"></param>
        private static void RegenerateDataRows(ExportSpecificationReport report)
        {
            // Each row is replaced at its own index, so row order is preserved while its cells are
            // rebuilt.
            List<ExportSpecificationReportDataRow> dataRows = report.DataRows;
            int dSize = dataRows.Count;
            
            for (int ctr2 = 0; ctr2 < dSize; ctr2++)
            {
                ExportSpecificationReportDataRow newDataRow = new ExportSpecificationReportDataRow();

                ExportSpecificationReportDataRow dataRow = dataRows[ctr2];
                ExportSpecificationReportDataRow headerRow = report.HeaderRow;

                // The header count is the same for every row, so each rebuilt row ends with
                // exactly this many cells.
                int hrColsCnt = headerRow.ExportSpecificationReportDataColumns.Count;
                for (int ctr3 = 0; ctr3 < hrColsCnt; ctr3++)
                {
                    ExportSpecificationReportDataCell headerCell = headerRow.ExportSpecificationReportDataColumns[ctr3];
                    String hrHeaderValue = headerCell.HeaderValue;

                    // Only the first old cell per header is carried over; a later cell in the same
                    // row with the same header is dropped, as are cells with empty headers.
                    SetValues(hrHeaderValue, dataRow, newDataRow);
                }

                // RemoveAt followed by Insert at the same index swaps in the new row without
                // shifting the rows still to be processed.
                dataRows.RemoveAt(ctr2);
                dataRows.Insert(ctr2, newDataRow);
            }
        }

        private static void SetValues(String headerValue, ExportSpecificationReportDataRow oldDr, ExportSpecificationReportDataRow newDr)
        {
            // The new cell is added before searching, so a header with no match in the old row
            // still yields a cell: null value, ColumnNumber and SortOrder -1, DataType "string".
            ExportSpecificationReportDataCell nCell = newDr.AddDataColumn();
            nCell.HeaderValue = headerValue;

            List<ExportSpecificationReportDataCell> cells = oldDr.ExportSpecificationReportDataColumns;
            int cnt = cells.Count;

            for (int j = 0; j < cnt; j++)
            {
                ExportSpecificationReportDataCell cell = cells[j];
                String horizHeader = cell.HeaderValue;
                if (!String.IsNullOrEmpty(horizHeader))
                {
                    // The first match wins; its value and settings are copied into the new cell
                    // and the search stops.
                    if (horizHeader == headerValue)
                    {
                        nCell.CellValue = cell.CellValue;
                        nCell.ColumnNumber = cell.ColumnNumber;
                        nCell.SortOrder = cell.SortOrder;
                        nCell.DataType = cell.DataType;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Cells with a ColumnNumber are taken out, then put back at that 1-based position in
        /// ascending order, so a later move cannot shift an earlier one. A number larger than the
        /// cell count makes Insert throw. Header cells and data cells are moved by the same rule so their positions
        /// stay aligned.
        /// </summary>
        private static void RegenerateDataRowsAccordingToColumnNumber(ExportSpecificationReport report)
        {
            // Example for one row, with ColumnNumber in brackets: A, B(1), C, D(2). B and D are
            // removed, leaving A, C; B is inserted at index 0 giving B, A, C; D is inserted at
            // index 1 giving B, D, A, C.
            List<ExportSpecificationReportDataRow> dataRows = report.DataRows;
            int dSize = dataRows.Count;

            for (int dCtr = 0; dCtr < dSize; dCtr++)
            {
                ExportSpecificationReportDataRow dataRow = dataRows[dCtr];

                List<ExportSpecificationReportDataCell> specColCells = new List<ExportSpecificationReportDataCell>();
                int cnt = dataRow.ExportSpecificationReportDataColumns.Count;
                for (int j = 0; j < cnt; j++)
                {
                    ExportSpecificationReportDataCell cell = dataRow.ExportSpecificationReportDataColumns[j];
                    int columnNumber = cell.ColumnNumber;
                    if (columnNumber != -1)
                    {
                        specColCells.Add(cell);
                    }
                }

                int cellCnt = specColCells.Count;
                // Remove uses reference equality, since the cell type defines no equality of its
                // own, so exactly these cell objects are taken out.
                specColCells.ForEach(cell => dataRow.ExportSpecificationReportDataColumns.Remove(cell));
                // OrderBy is stable: two cells with the same number are both inserted at the same
                // index, so the later one ends up in front of the earlier one.
                specColCells = specColCells.OrderBy(cell => cell.ColumnNumber).ToList();
                for (int ctr6 = 0; ctr6 < cellCnt; ctr6++)
                {
                    ExportSpecificationReportDataCell cell = specColCells[ctr6];
                    int colNumber = cell.ColumnNumber;

                    // Column numbers are 1-based, hence the minus one; a 0 gives index -1 and
                    // makes Insert throw.
                    dataRow.ExportSpecificationReportDataColumns.Insert(colNumber - 1, cell);
                }
            }

            // The header row goes through the same steps separately; its numbers are the ones
            // GenerateHeaderRow copied from the first cell seen per header.
            ExportSpecificationReportDataRow headerRow = report.HeaderRow;
            int hrColsCnt = headerRow.ExportSpecificationReportDataColumns.Count;
            List<ExportSpecificationReportDataCell> specCells = new List<ExportSpecificationReportDataCell>();
            for (int ctr7 = 0; ctr7 < hrColsCnt; ctr7++)
            {
                ExportSpecificationReportDataCell headerCell = headerRow.ExportSpecificationReportDataColumns[ctr7];
                int colNumber = headerCell.ColumnNumber;
                if (colNumber != -1)
                {
                    specCells.Add(headerCell);
                }
            }

            int sCnt = specCells.Count;
            specCells.ForEach(cell => headerRow.ExportSpecificationReportDataColumns.Remove(cell));
            specCells = specCells.OrderBy(cell => cell.ColumnNumber).ToList();
            for (int ctr8 = 0; ctr8 < sCnt; ctr8++)
            {
                ExportSpecificationReportDataCell cell = specCells[ctr8];
                int colNumber = cell.ColumnNumber;

                headerRow.ExportSpecificationReportDataColumns.Insert(colNumber - 1, cell);
            }
        }

        private static void SortReport(ExportSpecificationReport report, ExportSpecificationRootElement esRootElement)
        {
            ExportSpecificationSortOrderSpecification spec;
            // Sort columns are the header positions whose SortOrder is set, read after the column
            // moves so they index the final data row layout.
            spec = GetExportSpecificationSortOrderSpecification(report.HeaderRow);

            List<ExportSpecficationSortOrder> sortOrders = spec.SortOrders;
            int size = sortOrders.Count;

            // Without any Sort values a single string-typed sort order built from zeros is used
            // instead, so the report is still sorted.
            if (size == 0)
            {
                sortOrders = new List<ExportSpecficationSortOrder>();
                ExportSpecficationSortOrder eso = new ExportSpecficationSortOrder(0, 0, "string");
                sortOrders.Add(eso);
                size = sortOrders.Count;
            }

            // Each pass is a stable sort, so when several are applied in turn the last one applied
            // decides the order and earlier ones only break its ties.
            for (int ctr = 0; ctr < size; ctr++)
            {
                ExportSpecficationSortOrder eso = sortOrders[ctr];
                Sort(report, eso);
            }
        }

        private static  ExportSpecificationSortOrderSpecification GetExportSpecificationSortOrderSpecification(
            ExportSpecificationReportDataRow exportSpecificationReportDataRow)
        {
            // The position in the header row, not the cell's ColumnNumber, is recorded as the
            // column, together with the Sort value and data type.
            ExportSpecificationSortOrderSpecification sort = new ExportSpecificationSortOrderSpecification();

            List<ExportSpecificationReportDataCell> cols = exportSpecificationReportDataRow.ExportSpecificationReportDataColumns;
            int tsize = cols.Count;
            for (int ctr = 0; ctr < tsize; ctr++)
            {
                ExportSpecificationReportDataCell dataCell = cols[ctr];
                int sortCellValue = dataCell.SortOrder;
                if (sortCellValue != -1)
                {
                    String dataType = dataCell.DataType;
                    sort.AddSortOrder(ctr, sortCellValue, dataType);
                }
            }

            return sort;
        }

        /// <summary>
        /// Sorts the report rows on the column of the given sort order.
        /// </summary>
        /// <param name="report"></param>
        private static void Sort(ExportSpecificationReport report, ExportSpecficationSortOrder eso)
        {
            // Bubble sort that swaps neighbours only when the left value is strictly greater, so
            // equal rows keep their relative order.
            int columnNumber = eso.ColumnNumber;

            List<ExportSpecificationReportDataRow> dataRows = report.DataRows;
            int n = dataRows.Count;

            do
            {
                // newn records the last swap position; rows from there on are already in final
                // order, so the next pass stops there, and a pass with no swaps ends the loop.
                // With zero or one row no comparison is made.
                int newn = 0;
                for (int ctr = 1; ctr <= n - 1; ctr++)
                {
                    ExportSpecificationReportDataRow iMinus1DataRow = dataRows[ctr - 1];
                    ExportSpecificationReportDataRow iDataRow = dataRows[ctr];

                    // Cells are indexed by position, so every row needs at least columnNumber + 1
                    // cells or the indexer throws; RegenerateDataRows gives each row the header's
                    // cell count.
                    ExportSpecificationReportDataCell iMinus1Cell = iMinus1DataRow.ExportSpecificationReportDataColumns[columnNumber];
                    ExportSpecificationReportDataCell iCell = iDataRow.ExportSpecificationReportDataColumns[columnNumber];

                    // Null cell values compare as empty text, which numeric columns then treat as
                    // Decimal.MaxValue.
                    String iMinus1CellValue = (iMinus1Cell.CellValue == null) ? string.Empty : iMinus1Cell.CellValue;
                    String iCellValue = (iCell.CellValue == null) ? string.Empty : iCell.CellValue;

                    // The comparison type is taken from the left cell of the pair.
                    String dataType = iMinus1Cell.DataType;

                    bool result = CompareBasedOnDataType(iMinus1CellValue, iCellValue, dataType);
                    if (result)
                    {
                        ExportSpecificationReportDataRow tempDataRow = dataRows[ctr - 1];
                        dataRows[ctr - 1] = dataRows[ctr];
                        dataRows[ctr] = tempDataRow;
                        newn = ctr;
                    }
                }
                n = newn;
            } while (n != 0);
        }

        /// <summary>
        /// Returns true when the left value should move after the right one. "string" uses
        /// culture-sensitive CompareTo. "numeric" parses as a decimal number with a '.' point, so
        /// empty values sort last as Decimal.MaxValue, and non-numbers throw. Any other type never
        /// swaps.
        /// </summary>
        private static bool CompareBasedOnDataType(string iMinus1CellValue, string iCellValue, string dataType)
        {
            // Example: '10' and '9' as "string" compare '1' against '9', so no swap; as "numeric"
            // 10 > 9, so the rows swap and 9 comes first.
            bool result = false;
            switch (dataType)
            {
                case "string" :
                    // String CompareTo uses the current culture, so the order can differ between
                    // machines with different culture settings.
                    if (iMinus1CellValue.CompareTo(iCellValue) > 0)
                    {
                        result = true;
                    }
                    break;

                case "numeric":
                    decimal iMinus1CellValueInt = (String.IsNullOrEmpty(iMinus1CellValue)) ? Decimal.MaxValue : Decimal.Parse(iMinus1CellValue, CultureInfo.InvariantCulture);
                    decimal iCellValueInt = (String.IsNullOrEmpty(iCellValue)) ? Decimal.MaxValue : Decimal.Parse(iCellValue, CultureInfo.InvariantCulture);
                    if (iMinus1CellValueInt > iCellValueInt)
                    {
                        result = true;
                    }
                    break;
            }
            return result;
        }

        private static void WriteFile(ExportSpecificationReport esr, string fileName)
        {
            // A StreamWriter given only a path creates or overwrites the file and writes UTF-8;
            // the using block flushes and closes it even when a write throws.
            using (var sw = new StreamWriter(fileName))
            {
                ExportSpecificationReportDataRow headerRow = esr.HeaderRow;
                string headerRowStr = ConvertExportSpecificationReportHeaderRowToCsv(headerRow);
                // The header line comes first even when there are no data rows.
                sw.WriteLine(headerRowStr);

                int cntrRows = esr.DataRows.Count;
                for (int ctrRows = 0; ctrRows < cntrRows; ctrRows++)
                {
                    ExportSpecificationReportDataRow dataRow = esr.DataRows[ctrRows];
                    string dataRowStr = ConvertExportSpecificationReportDataRowToCsv(dataRow);
                    sw.WriteLine(dataRowStr);
                }
            }
        }

        /// <summary>
        /// Headers are written unquoted, but one holding a comma or quote is quoted and escaped like
        /// a data value, so it keeps the column layout.
        /// </summary>
        private static string ConvertExportSpecificationReportHeaderRowToCsv(ExportSpecificationReportDataRow headerRow)
        {
            StringBuilder builder = new StringBuilder();
            List<ExportSpecificationReportDataCell> specCells = headerRow.ExportSpecificationReportDataColumns;
            int cnt = specCells.Count;
            for (int ctrCols = 0; ctrCols < cnt; ctrCols++)
            {
                if (ctrCols != 0)
                {
                    builder.Append(",");
                }

                ExportSpecificationReportDataCell dataCell = specCells[ctrCols];
                // A null header appends nothing, leaving an empty field between the commas.
                bool quoted = dataCell.HeaderValue != null && dataCell.HeaderValue.IndexOfAny(new[] { ',', '"' }) != -1;
                builder.Append(quoted ? "\"" + EscapeCellValue(dataCell.HeaderValue) + "\"" : dataCell.HeaderValue);
            }
            return builder.ToString();
        }

        private static string ConvertExportSpecificationReportDataRowToCsv(ExportSpecificationReportDataRow dataRow)
        {
            StringBuilder builder = new StringBuilder();
            List<ExportSpecificationReportDataCell> specCells = dataRow.ExportSpecificationReportDataColumns;
            int cnt = specCells.Count;
            for (int ctrCols = 0; ctrCols < cnt; ctrCols++)
            {
                if (ctrCols != 0)
                {
                    builder.Append(",");
                }

                ExportSpecificationReportDataCell dataCell = specCells[ctrCols];
                // Every data cell is quoted, so a null value is written as two quote characters.
                // Example: He said "hi" is written as "He said ""hi""".
                builder.Append("\"" + EscapeCellValue(dataCell.CellValue) + "\"");
            }
            return builder.ToString();
        }

        private static string EscapeCellValue(string str)
        {
            // Null and empty both become empty text, so callers can wrap the result in quotes
            // without checking for null.
            if (String.IsNullOrEmpty(str))
            {
                return String.Empty;
            }

            // Doubling each quote is the CSV escape inside a quoted field; commas need no escaping
            // because callers place the result between quotes.
            return str.Replace("\"", "\"\"");
        }
    }
}
