/*
 * Reads rows of one worksheet from a series of workbooks supplied as binary data by an IO adapter,
 * returning each row below the header rows as a flat record. The caller first calls
 * MoveNextSource, which loads the next workbook, selects the configured worksheet, scans for the
 * column width when the configured record length gives -1 and, in strict heading mode, rebuilds
 * field-to-column maps from the header rows. Read then advances a shared 1-based row position
 * until the row lying the footer count below it is empty. GetValues looks up each field's column
 * in the map for the requested record id. Field maps start as the fixed column positions from the
 * transform definition.
 */
namespace Pelrobex.Data.Transform
{
    using Pelrobex.Connectors;
    using Pelrobex.Connectors.Excel;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Syncfusion.XlsIO;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    [ReaderType(eInputReaderType.eXLReader)]
    public class ExcelReader : IBaseReader
    {
        /// <summary>
        /// Runs once, before the first instance or static member is used, so the spreadsheet
        /// library licence is registered before any ExcelEngine is created.
        /// </summary>
        static ExcelReader()
        {
            SyncfusionLicence.Register();
        }

        /// <summary>
        /// Number of consecutive empty rows, or empty cells within a row, after which
        /// DetermineMaxColumn and DetermineRowMaxColumn stop scanning.
        /// </summary>
        private const int EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE = 11;
        /// <summary>
        /// Field name to 1-based column, per record id, used for reading; starts as a copy of the
        /// position maps and may be replaced for each workbook by maps built from its headings.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, int>> _fieldLevelMap = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Field name to column taken from each field's position attribute, built once in the
        /// constructor and left unchanged, so each new workbook can start again from it.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, int>> _positionFieldLevelMap = new Dictionary<string, Dictionary<string, int>>();
        private IApplication _application;
        private ExcelEngine _excelEngine;
        private int _headerRows;
        private int _footerRows;
        private bool _hasFooters;
        /// <summary>
        /// Highest column examined; -1 means the width is found by scanning the loaded worksheet,
        /// and once it has changed from -1 later workbooks reuse it.
        /// </summary>
        private int _maxColumn;
        /// <summary>
        /// Current 1-based row; set to the header row count on each new workbook so the first Read
        /// lands on the first data row.
        /// </summary>
        private int _position;
        private IWorksheet _sheet;
        private IWorkbook _workbook;
        private int _worksheetInt;
        private bool _worksheetIsNumeric;
        private string _worksheetString;
        private bool _throwOnMissingField;
        private MappingStylesType _mappingStyle;
        private bool _testMode;
        /// <summary>
        /// Counts successful reads across all workbooks, since loading a new one does not reset it;
        /// only consulted in test mode.
        /// </summary>
        private int _recordsRead;

        private TransformDefinition _tfmDef;
        private IOControllerAdapter _ioAdapter;
        /// <summary>
        /// Map for the record last passed to GetValues, read by FieldByName.
        /// </summary>
        private Dictionary<string, int> _fieldMap;
        private bool _strictHeadingMapping;

        private const int READER_TESTMODE_MAX_RECORDS = 400;

        public ExcelReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool testMode)
        {
            // Makes legacy code-page encodings available on .NET Core, where they are not
            // registered by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _tfmDef = tfmDef;
            _headerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
            _footerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
            _mappingStyle = tfmDef.Options.GetProperty<MappingStylesType>(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE);
            _excelEngine = new ExcelEngine();
            _application = _excelEngine.Excel;
            // Reads from _tfmDef, so it has to follow the assignment above.
            _maxColumn = GetMaxColum();
            _worksheetString = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID);
            // A worksheet id that parses as an integer selects the sheet by index, otherwise by
            // name.
            _worksheetIsNumeric = int.TryParse(_worksheetString, out _worksheetInt);
            _testMode = testMode;
            _hasFooters = _footerRows > 0;
            _ioAdapter = IOController;
            _strictHeadingMapping = _mappingStyle == MappingStylesType.eByFieldHeadingStrict;

            // No workbook is opened here; _sheet stays null, so EOF is true until MoveNextSource
            // loads one.
            CreateFieldPositionMaps(tfmDef);
            ResetFieldLevelMapToPositions();
        }

        public void MoveNextSource()
        {
            // When the adapter has no more data the current workbook and position are left as they
            // are.
            if (!_ioAdapter.EOF)
            {
                MoveNextFile();
            }
        }

        /// <summary>
        /// With footers, the row lying _footerRows below the current one is tested, so the last
        /// _footerRows non-empty rows are never returned: with 2 footer rows, data in rows 2 to 8
        /// and footers in 9 and 10, at position 9 row 11 is empty and reading stops. In test mode
        /// the check _recordsRead &gt; 400 lets 401 records through.
        /// </summary>
        public bool EOF => _sheet == null || (IsRowEmpty(_position + _footerRows)) || (_testMode && _recordsRead > READER_TESTMODE_MAX_RECORDS);

        public bool Read()
        {
            // The position moves before the check, so after a load at _headerRows the first call
            // tests row _headerRows + 1.
            _position++;
            if (EOF)
            {
                return false;
            }

            if (!EOF)
            {
                _recordsRead++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rows are flat, so there is no child or parent to move to and both calls report false.
        /// </summary>
        public bool MoveChild(string recordId)
        {
            return false;
        }

        public bool MoveParent()
        {
            return false;
        }

        public object FieldByPosition(int column)
        {
            // Rows and columns are 1-based here, matching the positions stored in the field maps.
            var range = _sheet[_position, column];
            // Formula cells are returned as their last computed value as text, checking number,
            // boolean, date and then string results in that order.
            if (!range.HasFormula)
            {
                return range.Value;
            }

            if (range.HasFormulaNumberValue)
            {
                return range.FormulaNumberValue.ToString();
            }

            if (range.HasFormulaBoolValue)
            {
                return range.FormulaBoolValue.ToString();
            }

            if (range.HasFormulaDateTime)
            {
                return range.FormulaDateTime.ToString();
            }

            return range.FormulaStringValue;
        }

        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            // Guards against calls made before MoveNextSource has loaded a worksheet.
            if (_sheet == null)
            {
                throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);
            }

            // Every record id in the definition has an entry, so only an id outside the definition
            // makes the dictionary throw KeyNotFoundException.
            _fieldMap = _fieldLevelMap[recDef.RecordId];
            for (int i = 0; i < fieldIds.Length; i++)
            {
                // values is filled in the same order as fieldIds, so it must be at least as long.
                values[i] = FieldByName(fieldIds[i]);
            }
        }

        private object FieldByName(string name)
        {
            // A mapped field whose cell gives null comes back as an empty string; an unmapped
            // field gives null unless _throwOnMissingField is set.
            if (_fieldMap.ContainsKey(name))
            {
                var position = _fieldMap[name];
                return FieldByPosition(position) as string ?? string.Empty;
            }

            if (_throwOnMissingField)
            {
                throw new ArgumentException(string.Format(TransformRsrc.CSV_READER_MISSING_FIELD, name));
            }

            return null;
        }

        private void MoveNextFile()
        {
            if (!_ioAdapter.EOF)
            {
                // Reset before opening so Read starts again just below the header rows of the new
                // workbook.
                _position = _headerRows;
                var in_mem = new MemoryStream(_ioAdapter.FetchNextBinaryData());

                // Closes the previous workbook before the field is reused for the new one.
                if (_workbook != null)
                {
                    _workbook.Close();
                    _workbook = null;
                }

                try
                {
                    _workbook = _application.Workbooks.Open(in_mem, ExcelOpenType.Automatic);
                }
                catch (Exception cause)
                {
                    // Wraps any load failure in an ExcelException that keeps the original as its
                    // inner exception.
                    throw new ExcelException(string.Format(TransformRsrc.XL_CONNECTOR_CANNOT_LOAD_FILE, cause.Message), cause);
                }

                SetWorksheet();
                // Scanned only while _maxColumn is still -1, so once a workbook has set a width
                // later files reuse it.
                if (_maxColumn == -1)
                {
                    DetermineMaxColumn();
                }

                // In strict heading mode, column positions come from this workbook's heading text
                // instead of the position attributes.
                if (_strictHeadingMapping)
                {
                    ApplyHeaderRowFieldMaps(ReadHeaderRows());
                }
            }
        }

        private void CreateFieldPositionMaps(TransformDefinition tfmDef)
        {
            foreach (var recDef in tfmDef)
            {
                // ToDictionary throws if two valid fields in one record share a name; fields
                // failing IsFieldValid are left out and so read as missing.
                var fieldMap = recDef.Where(fldDef => IsFieldValid(fldDef)).ToDictionary(fldDef => fldDef.Name, fldDef => fldDef.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS).ConvertTo<int>());
                _positionFieldLevelMap.Add(recDef.RecordId, fieldMap);
            }
        }

        private void ResetFieldLevelMapToPositions()
        {
            // The inner dictionaries are shared with _positionFieldLevelMap by reference;
            // ApplyHeaderRowFieldMaps replaces entries rather than editing them, so the position
            // maps stay intact.
            _fieldLevelMap.Clear();
            foreach (var keyPair in _positionFieldLevelMap)
            {
                _fieldLevelMap.Add(keyPair.Key, keyPair.Value);
            }
        }

        private class FieldMap
        {
            public string Name { get; set; }

            public int Position { get; set; }
        }

        private List<string[]> ReadHeaderRows()
        {
            var headings = new List<string[]>();
            // Header rows are sheet rows 1 to _headerRows, each read across columns 1 to
            // _maxColumn into a 0-based array.
            for (int i = 1; i <= _headerRows; i++)
            {
                // Math.Max keeps the array size non-negative when _maxColumn is still -1.
                var row = new string[Math.Max(_maxColumn, 0)];
                for (int j = 1; j <= _maxColumn; j++)
                {
                    row[j - 1] = _sheet[i, j].Value;
                }

                headings.Add(row);
            }

            return headings;
        }

        private void ApplyHeaderRowFieldMaps(List<string[]> headerRows)
        {
            // Each workbook starts from the position maps, so a record whose headings are not
            // found falls back to fixed positions rather than the previous file's headings.
            ResetFieldLevelMapToPositions();
            if (headerRows.Count == 0)
            {
                return;
            }

            // With a single record the last header row is taken as its headings; with several,
            // each record takes the header row containing most of its field names.
            bool singleRecordTfm = _tfmDef.TransformRecordCount() == 1;
            foreach (var recDef in _tfmDef)
            {
                var headerRow = singleRecordTfm ? headerRows[headerRows.Count - 1] : MatchHeaderRowToRecord(headerRows, recDef);
                // A null row means no heading matched any of the record's fields, so the record
                // keeps its position map.
                if (headerRow != null)
                {
                    _fieldLevelMap[recDef.RecordId] = CreateFieldMap(headerRow);
                }
            }
        }

        private string[] MatchHeaderRowToRecord(List<string[]> headerRows, TransformRecordDefinition recDef)
        {
            List<string> fieldNames = recDef.Where(fldDef => IsFieldValid(fldDef)).Select(fldDef => fldDef.Name).ToList();
            string[] bestMatch = null;
            int bestMatchCount = 0;

            // find header row that includes most fields for record
            foreach (var headerRow in headerRows)
            {
                // Ties keep the earlier row because only a strictly higher count replaces it: rows
                // matching 3, 5 and 5 fields choose the second. A row matching none is never
                // chosen, so the result can be null.
                var matchedNames = headerRow.Count(heading => fieldNames.Contains(heading));
                if (matchedNames > bestMatchCount)
                {
                    bestMatchCount = matchedNames;
                    bestMatch = headerRow;
                }
            }

            return bestMatch;
        }

        private static Dictionary<string, int> CreateFieldMap(string[] headerRow)
        {
            var map = new Dictionary<string, int>();
            // Headings become 1-based columns; blanks are skipped and a repeated heading keeps its
            // first column, so Id, blank, Name, Id gives Id 1 and Name 3.
            for (int i = 0; i < headerRow.Length; i++)
            {
                var name = headerRow[i];
                if (!string.IsNullOrEmpty(name) && !map.ContainsKey(name))
                {
                    map.Add(name, i + 1);
                }
            }

            return map;
        }

        private bool IsFieldValid(TransformRecordField fldDef)
        {
            // A field is read only if it has no import field name attribute and has a position
            // attribute that parses as an integer.
            return !fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
                && fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS)
                && int.TryParse(fldDef.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS), out int pos);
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

            // A missing sheet is reported with the id as written in the options, whether it was
            // used as an index or a name.
            if (_sheet == null)
            {
                throw new ExcelException(string.Format(TransformRsrc.XL_CONNECTOR_WORKSHEET_DOES_NOT_EXIST, _worksheetString));
            }
        }

        private int GetMaxColum()
        {
            // Widest record length across all records; a result of -1 makes MoveNextFile scan the
            // worksheet for its width.
            return _tfmDef.TransformRecords().Max(i => i.RecordAttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN).ConvertTo<int>());
        }

        private void DetermineMaxColumn()
        {
            // Loop through until we find @EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE consequetive rows containing no data.
            var emptyRows = 0;
            // Rows numbered below _headerRows count as occupied even when blank, so a blank header
            // area does not end the scan. With data in rows 1 to 20, rows 21 to 31 are the 11
            // empty rows and the loop stops after row 31.
            var row = 1;

            while (emptyRows < EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE)
            {
                var maxColCount = DetermineRowMaxColumn(row);
                if (maxColCount > 0 || _headerRows > row)
                {
                    emptyRows = 0;
                    // Only widens, so the final value is the widest row seen.
                    if (_maxColumn < maxColCount)
                    {
                        _maxColumn = maxColCount;
                    }
                }
                else
                {
                    emptyRows++;
                }

                row++;
            }
        }

        private int DetermineRowMaxColumn(int row)
        {
            var emptyCols = 0;
            var col = 1;
            // Skips over runs of fewer than 11 empty cells and returns the last non-empty column,
            // or 0 for a row with none. With values in columns 1 and 3: column 1 sets col to 2,
            // column 2 is empty, column 3 sets col to 4, columns 4 to 14 are empty, and the
            // decrement returns 3.
            while (emptyCols < EMPTY_ROW_COL_MAX_COL_FIND_TOLERANCE)
            {
                if (!string.IsNullOrEmpty(_sheet[row, (col + emptyCols)].Value))
                {
                    // Moves col just past the non-empty cell found at col + emptyCols.
                    col += emptyCols + 1;
                    emptyCols = 0;
                }
                else
                {
                    emptyCols++;
                }
            }

            col--;

            return col;
        }

        private bool IsRowEmpty(int row)
        {
            // Only columns up to _maxColumn are checked, so data further right does not count and
            // a non-positive _maxColumn makes every row empty.
            for (int i = 1; i <= _maxColumn; i++)
            {
                if (!string.IsNullOrEmpty(_sheet[row, i].Value))
                {
                    return false;
                }
            }

            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup happens only on explicit Dispose; the finalizer path does nothing.
            if (disposing)
            {
                _excelEngine?.Dispose();
                _excelEngine = null;
                _workbook?.Close();
            }
        }

        ~ExcelReader()
        {
            Dispose(false);
        }
    }
}
