/*
 * Reads delimited text records from the sources that an IO controller hands out, one source at a
 * time. Each source is parsed by a CSVParser after an optional separator override. Leading header
 * rows are consumed, and trailing footer rows are held back in a queue so they are never returned.
 * Field names resolve to column indexes through per-record maps. These maps come from the
 * configured transform positions, or, for strict heading mapping, from the header row that best
 * matches each record's fields. Callers must call MoveNextSource before Read, EOF or GetValues
 * return data, since no parser exists until then.
 */
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    [ReaderType(eInputReaderType.eCSVReader)]
    public class CSVReader : IBaseReader
    {
        #region CONSTRUCTION
        /// <summary>
        /// Reads all options once and builds the positional field maps; no source is opened here,
        /// so _parser stays null until MoveNextSource is called.
        /// </summary>
        public CSVReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designMode)
        {
            _tfmDef = tfmDef;

            _headerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
            _footerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
            _raggedRight = tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_CSV_READ_RAGGED);
           
            _delimiterCharacter = tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_CSV_READ_DELIMITER);
            _mappingStyle = tfmDef.Options.GetProperty<MappingStylesType>(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE);

            // When the option is null or empty, unterminated quotes stay disallowed (the field
            // keeps its default of false).
            string allowUnterminatedQuotes = tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_CSV_ALLOWED_UNTERMINATED_QUOTES);

            if (!string.IsNullOrEmpty(allowUnterminatedQuotes))
                _allowUnterminatedQuotes = Converter.ConvertTo<bool>(allowUnterminatedQuotes);

            _hasFooters = _footerRows > 0;
            _testMode = designMode;
            _ioAdapter = IOController;
            // Whether the controller can supply a per-source separator is decided once here, by
            // checking its field list for "fieldseparator".
            _implementsDynamicSeparator = _ioAdapter.ControllerFields.Contains(FIELD_SEPARATOR_IO_CONTROLLER_FLD);

            _strictHeadingMapping = _mappingStyle == MappingStylesType.eByFieldHeadingStrict;

            CreateFieldPositionMaps(tfmDef);
            ResetFieldLevelMapToPositions();
        }
        #endregion CONSTRUCTION

        #region PUBLIC_INTERFACE
        /// <summary>
        /// Have the reader move onto the next file exposed by the controller
        /// </summary>
        public void MoveNextSource() 
        {
            // Does nothing once the controller has no more sources; otherwise it replaces the
            // current parser with one over the next source.
            if (!_ioAdapter.EOF)
                MoveNextFile(); 
        }

        /// <summary>
        /// True if we are at the end of the sources provided by the controller
        /// </summary>
        public bool EOF
        {
            get
            {
                // A null parser means no source has been opened yet, which is reported as end of
                // data.
                if (_parser == null)
                    return true;

                bool s = _parser.EOF;

                // In design mode reading stops once more than 400 records have been read. Because
                // Read checks this before counting, at most 401 records are returned. The count is
                // not reset between sources.
                if (_testMode)
                    return s || _recordsRead > READER_TESTMODE_MAX_RECORDS;
                         
                return s;
            }
        }

        /// <summary>
        /// Move onto the next record within the order
        /// </summary>
        /// <returns></returns>
        public bool Read()
        {
            if (_parser == null)
                return false;
            if (_parser.EOF)
                return false;
            if (EOF)
                return false;

            // With footers, the queue already holds the first _footerRows data lines, so each read
            // adds one line and returns the oldest. Example: with 2 footer rows and data lines
            // A,B,C,D, the queue starts as A,B; the reads return A, then B; then the parser hits
            // EOF, leaving C and D unreturned.
            if (_hasFooters)
            {
                _lineCache.Enqueue(_parser.NextLine());
                _fields = _lineCache.Dequeue();
            }
            else
                _fields = _parser.NextLine();

            // A line that parses to one empty field (a blank line) ends reading for this call
            // without counting a record.
            bool eof = _fields.Length == 1 && string.IsNullOrEmpty(_fields[0]);
            if (eof)
                return false;

            _recordsRead++;

            return true;
        }

        /// <summary>
        /// Change to read a child record, this child record will be read next
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        public bool MoveChild(string recordId)
        {
            return false;
        }

        /// <summary>
        /// Change to the transformation records parent
        /// </summary>
        /// <returns></returns>
        public bool MoveParent()
        {
            return false;
        }

        /// <summary>
        /// Get the value of a field by position
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public object FieldByPosition(int position)
        {
            // Public positions are 1-based; the private lookup is 0-based.
            return FieldByPositionPrivate(position - 1);
        }

        /// <summary>
        /// Get the value for a group of fields
        /// </summary>
        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            if (_parser == null)
                throw new ReaderNotOpenException(TransformRsrc.READER_NOT_OPEN);

            // Selects the active name-to-index map for this record type. A record id with no map
            // makes the dictionary indexer throw. The values array must be at least as long as
            // fieldIds.
            _fieldMap = _fieldLevelMap[recDef.RecordId];

            try
            {
                for (int i = 0; i < fieldIds.Length; i++)
                    values[i] = FieldByName(fieldIds[i]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion PUBLIC_INTERFACE

        #region PRIVATE_METHODS
        private object FieldByPositionPrivate(int position)
        {
            if (_fields == null)
                return null;

            // An index outside the current line yields null when ragged-right lines are allowed.
            // Otherwise it throws, reporting the 1-based position and the number of records read
            // so far.
            if (position < 0 || (position + 1 > _fields.Length))
            {
                if (!_raggedRight)
                    throw new ReaderFieldNotDefinedException(
                        string.Format(TransformRsrc.CSV_READER_FLD_OUT_OF_RANGE, position + 1, _recordsRead));

                return null;
            }

            return _fields[position];
        }

        private object FieldByName(string name)
        {
            // Names not in the active map yield null unless _throwOnMissingField is set.
            if (_fieldMap.ContainsKey(name))
                return FieldByPositionPrivate(_fieldMap[name]);

            if (_throwOnMissingField)
                throw new ArgumentException(String.Format(TransformRsrc.CSV_READER_MISSING_FIELD, name));

            return null;
        }

        private void MoveNextFile()
        {
            if (!_ioAdapter.EOF)
            {
                // The previous source's parser is disposed before the next source's text is
                // fetched.
                if (_parser != null)
                {
                    _parser.Dispose();
                    _parser = null;
                }

                string data = _ioAdapter.FetchNextTextData();
                string separator = _delimiterCharacter;

                if (_implementsDynamicSeparator)
                {
                    string dynamicSeparator = _ioAdapter.GetField(FIELD_SEPARATOR_IO_CONTROLLER_FLD);
                    
                    // A non-empty separator from the controller for this source overrides the
                    // configured delimiter; an empty one keeps the configured delimiter.
                    separator = String.IsNullOrEmpty(dynamicSeparator) ? separator : dynamicSeparator;
                }

                _parser = new CSVParser(data, separator, _allowUnterminatedQuotes);

                List<string[]> headerLines = new List<string[]>();

                // If the source ends inside the header rows, setup stops here. Heading maps and
                // the footer queue are not prepared, and Read returns false because the parser is
                // at EOF.
                for (int i = 0; i < _headerRows; i++)
                {
                    if (_parser.EOF)
                        return;

                    headerLines.Add(_parser.NextLine());
                }

                // Header-based maps are rebuilt per source, so each file's own headings decide the
                // column indexes.
                if (_strictHeadingMapping)
                    ApplyHeaderRowFieldMaps(headerLines);

                if (_hasFooters)
                {
                    // The queue is reused across sources but cleared so lines from a previous file
                    // are not returned.
                    if (_lineCache == null)
                        _lineCache = new Queue<string[]>();
                    else
                        _lineCache.Clear();

                    for (int i = 0; i < _footerRows; i++)
                    {
                        // If the source is shorter than the footer count, the lines already queued
                        // are never returned, because Read stops at parser EOF.
                        if (_parser.EOF)
                            return;

                        _lineCache.Enqueue(_parser.NextLine());
                    }
                }
            }
        }

        /// <summary>
        /// For the root transform we set up the field level maps to the default
        /// </summary>
        private void CreateFieldPositionMaps(TransformDefinition tfmDef)
        {
            foreach (TransformRecordDefinition recDef in tfmDef)
            {
                // Only valid fields get an entry; their 1-based position attribute becomes a
                // 0-based index, e.g. position 3 maps to index 2. Duplicate field names within one
                // record would make ToDictionary throw.
                Dictionary<string, int> map = recDef.Where(fldDef => IsFieldValid(fldDef)).ToDictionary(fldDef => fldDef.Name, fldDef => 
                    Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS)) - 1);

                _positionFieldLevelMap.Add(recDef.RecordId, map);
            }
        }

        private void ResetFieldLevelMapToPositions()
        {
            // The inner dictionaries are shared by reference, not copied. ApplyHeaderRowFieldMaps
            // replaces whole entries instead of changing them, so the positional maps stay intact.
            _fieldLevelMap.Clear();

            foreach (var item in _positionFieldLevelMap)
            {
                _fieldLevelMap.Add(item.Key, item.Value);
            }
        }

        private void ApplyHeaderRowFieldMaps(List<string[]> headerLines)
        {
            // Each source starts from the positional maps, so a record whose header cannot be
            // matched falls back to configured positions.
            ResetFieldLevelMapToPositions();

            // We cannot find a header line within the data
            if (headerLines.Count == 0)
                return;

            // With a single record type, the last header row is taken as its heading line. With
            // several, each record gets the header row sharing the most names with its valid
            // fields.
            bool isSingleRecord = _tfmDef.TransformRecordCount() == 1;

            foreach (TransformRecordDefinition recDef in _tfmDef)
            {
                string[] line = isSingleRecord ? 
                    headerLines[headerLines.Count - 1] : 
                    MatchHeaderLineToRecord(headerLines, recDef);

                // A null line (no header row matched any field name) keeps the positional map for
                // that record.
                if (line != null)
                    _fieldLevelMap[recDef.RecordId] = CreateFieldMap(line);
            }
        }
        
        private string[] MatchHeaderLineToRecord(List<string[]> headerLines, TransformRecordDefinition recDef)
        {
            List<string> fieldNames = recDef.Where(fldDef => IsFieldValid(fldDef)).Select(fldDef => fldDef.Name).ToList();

            string[] bestHit = null;
            int bestMatch = 0;

            foreach (string[] line in headerLines)
            {
                // Counts how many headings in the row are field names of this record; the
                // comparison is exact and case-sensitive.
                int matches = line.Count(heading => fieldNames.Contains(heading));

                // The strict comparison keeps the earlier row on ties, and a row with zero matches
                // is never chosen.
                if (matches > bestMatch) 
                {
                    bestMatch = matches;
                    bestHit = line;
                }
            }

            return bestHit;
        }

        private bool IsFieldValid(TransformRecordField fldDef)
        {
            // A field is mapped only when it has no import-name attribute and has a position
            // attribute that parses as an integer.
            return !fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME) && 
                fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS) &&
                int.TryParse(fldDef.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS), out int tranPos);
        }
        
        private static Dictionary<string, int> CreateFieldMap(string[] headerLine)
        {
            Dictionary<string, int> ret = new Dictionary<string, int>();

            for (int i = 0; i < headerLine.Length; i++)
            {
                string name = headerLine[i];

                // Empty headings are skipped and the first occurrence of a repeated heading wins.
                // Example: ["Id","","Name","Id"] gives Id→0 and Name→2.
                if (!string.IsNullOrEmpty(name) && !ret.ContainsKey(name))
                    ret.Add(name, i);
            }

            return ret;
        }
        #endregion PRIVATE_METHODS

        #region STATIC_FIELDS
        /// <summary>
        /// Name of the controller field that can supply a per-source separator.
        /// </summary>
        public const string FIELD_SEPARATOR_IO_CONTROLLER_FLD = "fieldseparator";
        #endregion ATTRIBUTES

        #region PRIVATE_FIELDS
        private int _headerRows;
        private int _footerRows;
        private bool _hasFooters;
        private string _delimiterCharacter;
        private MappingStylesType _mappingStyle;
        private bool _throwOnMissingField;
        private bool _allowUnterminatedQuotes;
        private bool _raggedRight;
        private bool _testMode;
        private int _recordsRead;

        private TransformDefinition _tfmDef;
        private IOControllerAdapter _ioAdapter;
        private CSVParser _parser;
        private string[] _fields;
        /// <summary>
        /// Name-to-index map chosen for the record being read by GetValues.
        /// </summary>
        private Dictionary<string, int> _fieldMap;
        /// <summary>
        /// Active maps per record id: positional by default, replaced by header-derived maps under
        /// strict heading mapping.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, int>> _fieldLevelMap = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<string, Dictionary<string, int>> _positionFieldLevelMap = new Dictionary<string, Dictionary<string, int>>();
        private bool _strictHeadingMapping;
        /// <summary>
        /// Holds the footer-sized look-ahead window of parsed lines when footers are configured.
        /// </summary>
        private Queue<string[]> _lineCache;
        private bool _implementsDynamicSeparator;
        #endregion PRIVATE_FIELDS

        #region CONSTANTS
        private const int READER_TESTMODE_MAX_RECORDS = 400;
        #endregion CONSTANTS
    }
}
