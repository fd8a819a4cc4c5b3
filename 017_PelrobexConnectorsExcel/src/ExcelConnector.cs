/*
 * Reads and writes rows of one worksheet through Syncfusion XlsIO, using a 1-based row cursor in
 * `_position`. Initialise must run first: it creates the engine and stores the header and footer
 * counts, the column width and the worksheet id. ReadStream loads a workbook from bytes, selects
 * the sheet and can detect the width. ReadLine and MoveNext then walk the rows until EndOfFile.
 * WriteLine creates a workbook on first use and fills rows, and GetStream saves the current
 * workbook as bytes.
 */
using System;
using System.IO;
using Pelrobex.Utils;
using Syncfusion.XlsIO;

namespace Pelrobex.Connectors.Excel
{
    public class ExcelConnector : IExcelConnector
    {
        /// <summary>
        /// Number of consecutive blank cells, or blank rows, that the width-detection scans pass
        /// over before they stop.
        /// </summary>
        private const int EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE = 11;

        private IApplication _application;
        private ExcelEngine _excelEngine;
        private int _headerRows;
        private int _footerRows;
        private int _maxColumn;
        private int _position;
        private IWorksheet _sheet;
        private IWorkbook _workbook;
        private int _worksheetInt;
        private bool _worksheetIsNumeric;
        private string _worksheetString;

        /// <summary>
        /// Runs once before the type is first used, so the licence is registered before any engine
        /// is created.
        /// </summary>
        static ExcelConnector()
        {
            SyncfusionLicence.Register();
        }

        /// <summary>
        /// A maxColumnCount of -1 makes ReadStream detect the width. A worksheetId that parses as
        /// an integer is used as a sheet index, otherwise as a sheet name.
        /// </summary>
        public void Initialise(int headerRows, int footerRows, int maxColumnCount, string worksheetId)
        {
            _excelEngine = new ExcelEngine();
            _application = _excelEngine.Excel;
            _maxColumn = maxColumnCount;
            _headerRows = headerRows;
            _footerRows = footerRows;
            _worksheetString = worksheetId;
            _worksheetIsNumeric = Int32.TryParse(_worksheetString, out _worksheetInt);
        }

        public void ReadStream(byte[] data)
        {
            // Reading begins on the row after the headers, for example row 3 when there are 2
            // header rows.
            _position = _headerRows + 1;
            CloseStream();
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    _workbook = _application.Workbooks.Open(ms, ExcelOpenType.Automatic);
                }
            }
            catch (Exception e)
            {
                // Any failure while opening is rethrown as ExcelException, with the library's
                // message included.
                throw new ExcelException(string.Format(ExcelConnectorRsrc.XL_CONNECTOR_CANNOT_LOAD_FILE, e.Message), e);
            }

            SetWorksheet();

            if (_maxColumn == -1)
            {
                DetermineMaxColumn();
            }
        }

        public byte[] GetStream(int excelVersion)
        {
            try
            {
                // The version number goes through a string into ExcelVersion, and any failure in
                // that conversion surfaces as InvalidCastException.
                _workbook.Version = Converter.ConvertTo<ExcelVersion>(Convert.ToString(excelVersion));
            }
            catch (Exception e)
            {
                throw new InvalidCastException(
                    string.Format(ExcelConnectorRsrc.XL_CONNECTOR_INVALID_VERSION, excelVersion), e);
            }

            using (MemoryStream ms = new MemoryStream())
            {
                _workbook.SaveAs(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns the cells of the current row as strings without moving the cursor, so callers
        /// pair it with MoveNext.
        /// </summary>
        public string[] ReadLine()
        {
            string[] fields = new string[_maxColumn];

            for (int column = 1; column <= _maxColumn; column++)
            {
                IRange cell = _sheet[_position, column];

                string cellValue = String.Empty;
                // A formula cell yields its computed result, tested in the order number, boolean,
                // date and then string.
                if (cell.HasFormula)
                {
                    if (cell.HasFormulaNumberValue)
                    {
                        cellValue = cell.FormulaNumberValue.ToString();
                    }
                    else if (cell.HasFormulaBoolValue)
                    {
                        cellValue = cell.FormulaBoolValue.ToString();
                    }
                    else if (cell.HasFormulaDateTime)
                    {
                        cellValue = cell.FormulaDateTime.ToString();
                    }
                    else
                    {
                        cellValue = cell.FormulaStringValue;
                    }

                }
                else
                {
                    cellValue = cell.Value;
                }

                fields[(column - 1)] = cellValue;
            }

            return fields;
        }

        public void WriteLine(string[] fieldNames, string[] fieldValues)
        {
            if (_workbook == null)
            {
                CreateWorkbook();
            }

            string[] fields = new string[_maxColumn];

            // Writes one cell per field name, so fieldValues must hold at least as many entries as
            // fieldNames.
            for (int i = 1; i <= fieldNames.GetUpperBound(0) + 1; i++)
            {
                _sheet[_position, i].Value = fieldValues[(i - 1)];
            }

            ((IExcelConnector)this).MoveNext();
        }

        public void MoveNext()
        {
            _position++;
        }

        public bool EndOfFile()
        {
            // Looks past the footer: with 2 footer rows and the cursor at row 10, an empty row 12
            // ends the file, so rows 10 and 11 are never read.
            return _sheet == null || IsRowEmpty(_position + _footerRows);
        }

        public void CloseStream()
        {
            if (_workbook != null)
            {
                _workbook.Close();
                _workbook = null;
            }
        }

        /// <summary>
        /// Scans rows from row 1, keeps the widest row and stops after 11 consecutive blank rows.
        /// </summary>
        private void DetermineMaxColumn()
        {
            int blankRows = 0;
            int row = 1;
            while (blankRows < EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE)
            {
                int rowCol = DetermineRowMaxColumn(row);
                // Rows inside the header count reset the blank-row counter even when they are
                // empty.
                if ((rowCol > 0) || (_headerRows > row))
                {
                    blankRows = 0;

                    if (_maxColumn < rowCol)
                    {
                        _maxColumn = rowCol;
                    }
                }
                else
                {
                    blankRows++;
                }
                row++;
            }
        }

        /// <summary>
        /// Example: with values in columns 1 and 3, column 2 is a single blank that is skipped.
        /// Columns 4 to 14 give 11 blanks and the scan stops, and the method returns 3.
        /// </summary>
        private int DetermineRowMaxColumn(int row)
        {
            int blankCols = 0;
            int col = 1;
            while (blankCols < EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE)
            {
                string colValue = _sheet[row, (col + blankCols)].Value;

                if (!String.IsNullOrEmpty(colValue))
                {
                    col += (blankCols + 1);
                    blankCols = 0;
                }
                else
                {
                    blankCols++;
                }
            }
            // At this point col is one past the last non-empty column, so an empty row gives 0.
            col--;

            return col;
        }

        private bool IsRowEmpty(int row)
        {
            for (int i = 1; i <= _maxColumn; i++)
            {
                if (!String.IsNullOrEmpty(_sheet[row, i].Value))
                {
                    return false;
                }
            }
            return true;
        }

        private void CreateWorkbook()
        {
            _workbook = _application.Workbooks.Create();
            SetWorksheet();
            _position = _headerRows;
        }

        private void SetWorksheet()
        {
            if (_worksheetIsNumeric)
            {
                _sheet = _workbook.Worksheets[_worksheetInt];
            }
            else
            {
                _sheet = _workbook.Worksheets[_worksheetString];
            }
            if (_sheet == null)
            {
                throw new ExcelException(string.Format(ExcelConnectorRsrc.XL_CONNECTOR_WORKSHEET_DOES_NOT_EXIST,
                    _worksheetString));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finaliser path passes false and releases nothing, because the workbook and engine
        /// are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_workbook != null)
                {
                    _workbook.Close();
                    _workbook = null;
                }

                if (_excelEngine != null)
                {
                    _excelEngine.Dispose();
                    _excelEngine = null;
                }
            }
        }

        ~ExcelConnector()
        {
            Dispose(false);
        }
    }
}
