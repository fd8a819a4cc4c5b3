using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// The fixed width file reader implementation.
    /// </summary>
    /// <seealso cref="Pelrobex.Connectors.IBaseReader" />
    [ReaderType(eInputReaderType.eFixedLengthReader)]
    internal class FixedWidthReader : IBaseReader
    {
        /// <summary>
        /// Definition of a field by source data position and length
        /// </summary>
        private class FieldDefinition
        {
            /// <summary>
            /// Gets or sets the field name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the start position of the field in the source line.
            /// </summary>
            public int StartPosition { get; set; }

            /// <summary>
            /// Gets or sets the length of the field in the source line.
            /// </summary>
            public int Length { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [should parse].
            /// </summary>
            public bool ShouldParse { get; set; }
        }

        /// <summary>
        /// Maximum number of fixed width records to import when using the test designer
        /// </summary>
        private const int READER_TESTMODE_MAX_RECORDS = 400;

        /// <summary>
        /// Number of header rows to be ignored
        /// </summary>
        private int _headerRows;

        /// <summary>
        /// Number of footer rows to be ignored
        /// </summary>
        private int _footerRows;

        /// <summary>
        /// Indicates if there are any footer rows
        /// </summary>
        private bool _hasFooters;

        /// <summary>
        /// Indicates if the transform is running within the test designer, so if it set, will return the first n records
        /// </summary>
        private bool _testMode;

        /// <summary>
        /// Running total of records read.
        /// </summary>
        private int _recordsRead;

        /// <summary>
        /// Reference to the transform definition
        /// </summary>
        private TransformDefinition _tfmDef;

        /// <summary>
        /// The io adapter to use when reading data
        /// </summary>
        private IOControllerAdapter _ioAdapter;

        /// <summary>
        /// The parser used to read lines from the current source file
        /// </summary>
        private CSVParser _parser;

        /// <summary>
        /// The current source line
        /// </summary>
        private string _line;

        /// <summary>
        /// Known field definitions
        /// </summary>
        private Dictionary<string, Dictionary<string, FieldDefinition>> _fieldMap = new Dictionary<string, Dictionary<string, FieldDefinition>>();

        /// <summary>
        /// Initialises a new instance of the <see cref="FixedWidthReader"/> class.
        /// </summary>
        /// <param name="tfmDef">The transform definition providing the definition of the source file content.</param>
        /// <param name="IOController">The IO controller which determines where data will be fetched from.</param>
        /// <param name="designerMode">if set to <c>true</c> the reader will operate in designer mode.</param>
        public FixedWidthReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode)
        {
            _tfmDef = tfmDef;
            // Configured lengths are read once here; a header count of zero skips no lines and a
            // footer count of zero turns the line cache off entirely.
            _headerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_CSV_READ_HDRLEN);
            _footerRows = tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_FILE_READ_FTRLEN);
            // Width of the record-type marker at the start of each line, returned by
            // FieldByPosition for position 1.
            _recTypeLength = _tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH);
            _hasFooters = _footerRows > 0;
            _testMode = designerMode;
            _ioAdapter = IOController;

            //  Build a field map to reduce the cost of finding the start position and length when parsing the source data.
            CreateFieldMap();
        }

        /// <summary>
        /// Moves to the next source record.
        /// </summary>
        public void MoveNextSource()
        {
            // A new file is only opened while the IO adapter still has data; once it reports EOF
            // the current parser and line are left in place.
            if (!_ioAdapter.EOF)
            {
                MoveNextFile();
            }
        }

        /// <summary>
        /// Moves to the next record (line within the source file)
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> flag indicating if there are more records available within the source file.
        /// </returns>
        public bool Read()
        {
            // Before the first MoveNextSource there is no parser, so Read reports no records
            // rather than failing.
            if (_parser != null)
            {
                if (_parser.EOF)
                {
                    return false;
                }
                if (!EOF)
                {
                    // With footers, the queue already holds the footer-count lines read ahead, so
                    // each read enqueues one new line and hands back the oldest. When the parser
                    // runs out, the lines still queued are exactly the footers and are never
                    // returned. With 2 footers and 10 data lines, lines 1 to 10 are returned and
                    // the last 2 stay behind.
                    if (_hasFooters)
                    {
                        //  Push to the cache, fetch from the cache to ensure footer lines are excluded
                        _lineCache.Enqueue(_parser.NextLine()[0]);
                        _line = _lineCache.Dequeue();
                    }
                    else
                    {
                        _line = _parser.NextLine()[0];
                    }

                    // The count is cumulative across files and is never reset, so the designer
                    // limit applies to the whole run rather than to each file.
                    _recordsRead++;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Indicates if the end of the source file has been read
        /// </summary>
        public bool EOF
        {
            get
            {
                if (_parser == null)
                {
                    return true;
                }
                var parserEOF = _parser.EOF;
                if (_testMode)
                {
                    // The check is strictly greater than, so after the 401st record EOF turns
                    // true; Read stops once more than 400 records have been read.
                    return parserEOF || _recordsRead > READER_TESTMODE_MAX_RECORDS;
                }

                return parserEOF;
            }
        }

        /// <summary>
        /// Attempts to move down one level in the source data through the use of the hierarchical record marker
        /// </summary>
        /// <param name="recordId">The source hierarchical record marker value</param>
        /// <returns>
        /// Always <c>false</c>; this reader does not support hierarchical movement.
        /// </returns>
        public bool MoveChild(string recordId)
        {
            return false;
        }

        /// <summary>
        /// Attempt to move up one lhierarchical level in the source data.
        /// </summary>
        /// <returns>
        /// Always <c>false</c>; this reader does not support hierarchical movement.
        /// </returns>
        public bool MoveParent()
        {
            return false;
        }

        /// <summary>
        /// Fetches a field value by its position within the source record
        /// </summary>
        /// <param name="position">The source field position</param>
        /// <returns>
        /// The value represented by the source record field.
        /// </returns>
        public object FieldByPosition(int position)
        {
            // Only position 1 is supported, which means the record-type marker; any other position
            // raises a configuration exception.
            ExceptionExtensions.Check<ReaderConfigurationException>(position == 1, TransformRsrc.FIX_WIDTH_RDR_FLD_BY_POS);
            // The marker is the first _recTypeLength characters of the line, trimmed, so a line
            // shorter than that yields whatever it has.
            return _line.Left(_recTypeLength).Trim();
        }

        /// <summary>
        /// Gets an array of named values from the reader based on a string array of field identifiers. The array is positionally mapped the catalogue definition
        /// of the record (<paramref name="recDef" />).
        /// </summary>
        /// <param name="recDef">The record that the values should be taken from.</param>
        /// <param name="fieldIds">The array of fields to take, whose array index (order) corresponds with the <paramref name="values" />.</param>
        /// <param name="values">The values.</param>
        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            // The record id must have been mapped in CreateFieldMap, and every field id must exist
            // in that record, or a KeyNotFoundException is raised.
            Dictionary<string, FieldDefinition> fieldDefs = _fieldMap[recDef.RecordId];
            for (int i = 0; i < fieldIds.Length; i++)
            {
                    values[i] = GetValueFromLine(fieldDefs[fieldIds[i]]);
                }
            }

        /// <summary>
        /// Using the source data position gathered in the field definition, parses the source line to extract the source value
        /// </summary>
        /// <param name="fldDef">The field definition.</param>
        /// <returns>A <see cref="string"/> value that represents the discrete field parsed from the source line.</returns>
        private string GetValueFromLine(FieldDefinition fldDef)
        {
            try
            {
                // Fields with no parseable start position come back as null, not as an empty
                // string, so callers can tell an unmapped field from a blank one.
                if (!fldDef.ShouldParse)
                {
                    return null;
                }
                // A line can be shorter than the configured layout. If the start lies inside the
                // line but start plus length runs past its end, the rest of the line is returned;
                // if the start lies beyond the end, the value is empty.
                return _line.Substring(fldDef.StartPosition, fldDef.Length).Trim();

            }
            catch (ArgumentOutOfRangeException)
            {
                if (fldDef.StartPosition < _line.Length)
                {
                    return _line.Substring(fldDef.StartPosition).Trim();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Moves the next file based on the source IO provision
        /// </summary>
        private void MoveNextFile()
        {
            if (!_ioAdapter.EOF)
            {
                if (_parser != null)
                {
                    // The previous file's parser is disposed before the next one is opened, so
                    // only one source file is held open at a time.
                    _parser.Dispose();
                    _parser = null;
                }

                //  Capture the parser
                _parser = new CSVParser(_ioAdapter.FetchNextTextData(), string.Empty, true);
                // Header lines are skipped once per file. A file with fewer lines than the header
                // count leaves the parser at EOF and nothing is cached.
                for (int i = 0; i < _headerRows; i++)
                {
                    if (_parser.EOF)
                    {
                        return;
                    }
                    _parser.NextLine();
                }

                if (_hasFooters)
                {
                    //  Footers require rows to be cached until the end of the file is reached so they can be removed in inbound processing.
                    if (_lineCache == null)
                    {
                        _lineCache = new Queue<string>();
                    }
                    else
                    {
                        _lineCache.Clear();
                    }

                    // The footer-count lines are pre-loaded so the queue always runs that many
                    // lines ahead of what Read returns. If the file ends early, the queue holds
                    // fewer lines and, because the parser is then at EOF, no records are returned.
                    for (int i = 0; i < _footerRows; i++)
                    {
                        if (_parser.EOF)
                        {
                            return;
                        }
                        _lineCache.Enqueue(_parser.NextLine()[0]);

                    }
                }
            }
        }

        /// <summary>
        /// Performs a recursive search through to gather all field (source) data positions based on the transformation catalogue.  This is cached locally
        /// in order to significantly reduce the time taken reading source data.
        /// </summary>
        private void CreateFieldMap()
        {
            foreach (var recDef in _tfmDef)
            {
                // Positions in the definition are 1-based and are stored 0-based for Substring.
                // For example, position 5 with length 3 takes characters at indexes 4 to 6. A
                // duplicate field name within a record throws from ToDictionary.
                var fieldDefs = recDef.ToDictionary(fldDef => fldDef.Name, fldDef => new FieldDefinition
                {
                    Name = fldDef.Name,
                    ShouldParse = int.TryParse(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS), out var _),
                    StartPosition = fldDef.HasAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS) 
                                        ? Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS)) - 1 
                                        : 0,//Not all recods may have a field marked to export
                    Length = fldDef.HasAttribute(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS) 
                                        ? Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH)) 
                                        : 0,//Not all recods may have a field marked to export
                });
                // Record ids must be unique across the transform, because Add throws on a
                // duplicate key.
                _fieldMap.Add(recDef.RecordId, fieldDefs);
            }
        }
        private Queue<string> _lineCache;
        private int _recTypeLength;
    }
}
