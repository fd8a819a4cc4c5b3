/*
 * Writes transform output records as rows through a spreadsheet connector of type T and hands the
 * finished workbook stream to the IO controller on each commit. InitClass must run first: it reads
 * the write options, builds a list of exported field names per record, creates and initialises the
 * connector, loads an optional template and writes file-level headings. WriteRecord and
 * WriteCachedRecords write values in that field order, adding whitespace rows and group headings
 * whenever the record id differs from _lastRecordWritten. Commit flushes the connector, then
 * reloads the template and headings so the next output starts from the same layout.
 */
namespace Pelrobex.Data.Transform
{
    using Pelrobex.Connectors.Excel;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Services;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class ExcelWriter<T> : IOutputWriter, IDisposable
        where T : class, IExcelConnector, new()
    {
        private IOControllerAdapter _ioController;
        private TransformDefinition _tfmDef;
        private ITransformAuditController _auditController;
        private List<string> _transactionExportSequence;
        private WriteRecordCache _writeCache;
        /// <summary>
        /// True when commits happen at a record level other than the top record, in which case each
        /// written record is also stored in the write cache.
        /// </summary>
        private bool _hasWriteCache;
        private string _commitTransaction;

        private XLWriteHeadersType _eWriteHeaders;
        private ExcelVersionType _xlVersion;
        private int _headerRows;
        private string _worksheetId;
        private bool _hasTemplate;
        private string _templatePath;
        private byte[] _templateWorksheet;
        /// <summary>
        /// Record id of the previous record passed in; a change triggers whitespace rows and group
        /// headings.
        /// </summary>
        private string _lastRecordWritten;

        private T _connector;

        /// <summary>
        /// Only records with at least one exported field have an entry; other record ids are not
        /// written.
        /// </summary>
        private Dictionary<string, WriteCacheItem> _recordCache = new Dictionary<string, WriteCacheItem>();

        private class WriteCacheItem
        {
            public string TransactionId { get; set; }

            public bool WriteHeadersAtGroupStart { get; set; }

            public int WhiteSpaceRows { get; set; }

            public string[] FieldNames { get; set; }
        }

        /// <summary>
        /// Nothing is prepared per transaction; rows go straight to the connector and leave it only
        /// on Commit.
        /// </summary>
        public void BeginTransaction()
        {
        }

        public void Commit(Transaction beingComitted, ConfigurationServices configurationServices = null)
        {
            try
            {
                // The version option is passed as an int to choose the format of the saved stream.
                _ioController.WriteDataSet(_connector.GetStream((int)_xlVersion), beingComitted);
            }
            finally
            {
                // The stream is closed even if writing fails, and the template and start-of-file
                // headings are loaded again so the next commit produces a complete file on its
                // own.
                _connector.CloseStream();
                LoadTemplate();
                WriteHeaders();
            }
        }

        public void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
        {
            _ioController = ioController;
            _tfmDef = tfmDefinition;
            _auditController = auditController;
            _transactionExportSequence = transactionExportSequence;
            _writeCache = wrcRecordCache;

            // Commit options are read only when a write cache is supplied; otherwise
            // _hasWriteCache stays false.
            if (_writeCache != null)
            {
                _commitTransaction = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);
                _hasWriteCache = _tfmDef.TopRecordDefinition.RecordId != _commitTransaction;
            }

            _eWriteHeaders = _tfmDef.Options.GetProperty<XLWriteHeadersType>(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT);
            _xlVersion = _tfmDef.Options.GetProperty<ExcelVersionType>(GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT);
            _templatePath = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_XL_WRITE_TEMPLATE_OPT);
            _hasTemplate = !string.IsNullOrEmpty(_templatePath);
            _worksheetId = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_XL_WORKSHEET_ID);
            _headerRows = _tfmDef.Options.GetProperty<int>(GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT);
            // With a template, the configured first row is reduced by one before it reaches the
            // connector: first row 5 passes 4, while without a template 5 is passed.
            if (_hasTemplate)
            {
                _headerRows--;
            }

            // Must follow the option reads above, since the cache uses _eWriteHeaders.
            GenerateCache();
            _connector = new T();
            _connector.Initialise(_headerRows, 0, 0, _worksheetId);
            OpenTemplate();
            WriteHeaders();
        }

        public void WriteCachedRecords()
        {
            // Walks the cache as a linked list from EntryItem; items for unexported records are
            // skipped and leave _lastRecordWritten unchanged, while items with null Data update it
            // without writing a row.
            for (WriteRecordCacheItem cacheItem = _writeCache.EntryItem; cacheItem != null; cacheItem = cacheItem.NextItem)
            {
                string recordId = cacheItem.TransactionId;
                if (_recordCache.ContainsKey(recordId))
                {
                    if (cacheItem.Data != null)
                    {
                        WriteRecordInternal(cacheItem.Data, recordId);
                    }

                    _lastRecordWritten = recordId;
                }
            }
        }

        public void WriteRecord(Transaction output)
        {
            string recordId = output.TransactionId;
            // Records with no exported fields are not written but still update _lastRecordWritten,
            // so they end the current group.
            if (_recordCache.ContainsKey(recordId))
            {
                WriteRecordInternal(output, recordId);

                // commit off write level configuration
                if (_hasWriteCache)
                {
                    _writeCache.SetCacheItem(recordId, output);
                }
            }

            _lastRecordWritten = recordId;
        }

        private void WriteGroupHeader(string recordId, WriteCacheItem cacheItem)
        {
            if (_lastRecordWritten != recordId)
            {
                // Each whitespace row is a one-element array holding null.
                string[] whitespaceRow = new string[1];
                for (int i = 0; i < cacheItem.WhiteSpaceRows; i++)
                {
                    _connector.WriteLine(whitespaceRow, whitespaceRow);
                }

                // Headings repeat at the start of a group only in group mode and for records whose
                // own heading flag is set.
                if (_eWriteHeaders == XLWriteHeadersType.eAtStartOfGroup && cacheItem.WriteHeadersAtGroupStart)
                {
                    var fieldNames = cacheItem.FieldNames;
                    _connector.WriteLine(fieldNames, fieldNames);
                }
            }
        }

        private void OpenTemplate()
        {
            try
            {
                if (_hasTemplate)
                {
                    // The template is read from disk once; later loads reuse these bytes.
                    _templateWorksheet = File.ReadAllBytes(_templatePath);
                    LoadTemplate();
                }
            }
            catch (Exception cause)
            {
                // Any read or load failure is reported with the template path and the cause's
                // message.
                throw new ExcelException(string.Format(TransformRsrc.EXCEL_WRITE_INVALID_TEMPLATE, _templatePath, Environment.NewLine, cause.Message));
            }
        }

        private void LoadTemplate()
        {
            if (_hasTemplate)
            {
                _connector.ReadStream(_templateWorksheet);
            }
        }

        private void WriteHeaders()
        {
            if (_eWriteHeaders == XLWriteHeadersType.eAtStartOfFile)
            {
                // Headings are written in export sequence order, one row per exported record.
                _transactionExportSequence.ForEach(recId =>
                {
                    if (_recordCache.ContainsKey(recId))
                    {
                        string[] fieldNames = _recordCache[recId].FieldNames;
                        _connector.WriteLine(fieldNames, fieldNames);
                    }
                });
            }
        }

        private void WriteRecordInternal(Transaction output, string recordId)
        {
            var cacheItem = _recordCache[recordId];
            string[] fieldNames = cacheItem.FieldNames;
            string[] record = new string[fieldNames.Length];
            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Values are taken in the same order as the exported field names.
                record[i] = output.GetValue<string>(fieldNames[i]);
            }

            // Group separation goes first so whitespace and headings come before the first row of
            // a new group.
            WriteGroupHeader(recordId, cacheItem);
            _connector.WriteLine(fieldNames, record);
        }

        private void GenerateCache()
        {
            foreach (var recDef in _tfmDef)
            {
                // A field is exported when its export attribute exists and converts to true;
                // records with none are left out of the cache.
                var fldIds = recDef.Where(fldDef => fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD) && fldDef.AttributeByName(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD).ConvertTo<bool>()).Select(fldDef => fldDef.Name).ToList();
                if (fldIds.Count > 0)
                {
                    _recordCache.Add(recDef.RecordId, new WriteCacheItem
                    {
                        FieldNames = fldIds.ToArray(),
                        TransactionId = recDef.RecordId,
                        WhiteSpaceRows = recDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE) ? recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE).ConvertTo<int>() : 0,
                        WriteHeadersAtGroupStart = (_eWriteHeaders == XLWriteHeadersType.eAtStartOfGroup) && recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT).ConvertTo<bool>()
                    });
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Closes the connector stream before disposing it; setting the field to null makes
            // later calls do nothing.
            if (disposing && _connector != null)
            {
                _connector.CloseStream();
                ((IDisposable)_connector).Dispose();
                _connector = null;
            }
        }

        ~ExcelWriter()
        {
            Dispose(false);
        }
    }
}
