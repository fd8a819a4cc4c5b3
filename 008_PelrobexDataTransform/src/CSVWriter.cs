/*
 * Builds delimited text output from transactions and hands it to the IO controller one data set
 * per commit. InitClass must run first: it reads the writer options, then walks the record tree to
 * cache which fields each record exports, in definition order. It then primes the buffer with the
 * header lines. WriteRecord appends one line per exported record to the shared StringBuilder.
 * Commit passes the buffer to the controller and starts a fresh buffer that again begins with the
 * headers. Records can also be kept in a write cache and replayed later through
 * WriteCachedRecords.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Data.Transform
{
    public class CSVWriter : IOutputWriter
    {
        /// <summary>
        /// Must be called before any other member; every later method depends on the fields, record
        /// cache and buffer set up here.
        /// </summary>
        public void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence, 
            WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
        {
            _ioController = ioController;
            _tfmDef = tfmDefinition;
            _auditController = auditController;
            _transactionExportSequence = transactionExportSequence;
            _writeCache = wrcRecordCache;

            if (_writeCache != null)
            {
                _commitTransaction = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);
                // Records are kept in the write cache only when a cache was supplied and the
                // commit record differs from the top record.
                _hasWriteCache = _tfmDef.TopRecordDefinition.RecordId != _commitTransaction;
            }

            _writeHeaders = _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR);
            _quoteStrings = _tfmDef.Options.GetProperty<WriterQuoteString>(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS);
            _newLine = GetLineDelimiter(_tfmDef.Options.GetProperty<eCSVWriterLineDelimiterType>(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT));
            _delimiter = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_CSV_WRITE_DELIMITER);

            // The record cache must exist before WriteHeaders, which builds header lines from it.
            GenerateCache(_tfmDef.TopRecordDefinition);

            _currentBuilder = new StringBuilder();

            WriteHeaders();
        }

        private string GetLineDelimiter(eCSVWriterLineDelimiterType lineDelim)
        {
            // An enum value with no entry in the table makes this lookup throw
            // KeyNotFoundException.
            return _lineDelimiters[lineDelim];
        }

        public void BeginTransaction()
        {
           
        }

        public void WriteRecord(Transaction output)
        {
            string recordId = output.TransactionId;

            // Records with no exported fields have no cache entry and are skipped entirely,
            // including the audit call.
            if (!_recordCache.ContainsKey(recordId))
                return;

            WriteRecordInternal(output, recordId);

            // The record is stored under its record id, after its line has been written.
            if (_hasWriteCache)
                _writeCache.SetCacheItem(recordId, output);

            _auditController.OnInsert(_tfmDef.TransformId, output);
        }

        public void Commit(Transaction beingComitted, ConfigurationServices configurationServices = null)
        {
            try
            {
                // Everything appended since the last commit, including the header lines, goes out
                // as one data set tied to the committed transaction.
                _ioController.WriteDataSet(_currentBuilder.ToString(), beingComitted);
            }
            finally
            {
                // Runs even if the controller throws, so the next data set always starts with a
                // fresh buffer and the header lines, and the failed text is discarded.
                _currentBuilder = new StringBuilder();
                WriteHeaders();
            }
        }

        public void WriteCachedRecords()
        {
            // Walks the cache as a linked list from its entry item. Items without data or for
            // non-exported records are skipped, and the lines are appended to the current buffer.
            for (WriteRecordCacheItem i = _writeCache.EntryItem; i != null; i = i.NextItem)
            {
                string recordId = i.TransactionId;

                if (!_recordCache.ContainsKey(recordId) || i.Data == null)
                    continue;

                WriteRecordInternal(i.Data, recordId);
            }
        }

        private void WriteRecordInternal(Transaction transaction, string recordId)
        {
            ProcessLine(transaction, WriteField, _currentBuilder, _recordCache[recordId].Fields);
        }

        /// <summary>
        /// Supply that value of the field being written, if field needs quoting apply quotes according
        /// to the mapping format
        /// </summary>
        private object WriteField(Transaction transaction, FieldCacheItem cacheItem)
        {
            // Only string-typed fields are flagged for quoting; other types are written as their
            // raw value.
            if (!cacheItem.QuoteField)
                return transaction.GetValue(cacheItem.FieldId);

            switch (_quoteStrings)
            {
                case WriterQuoteString.NoQuotes:
                    return transaction.GetValue(cacheItem.FieldId);

                case WriterQuoteString.QuoteDoNotEscape:
                    object value = transaction.GetValue(cacheItem.FieldId);
                    string strings = value == null ? "" : value.ToString();
                    return "\"" + strings + "\"";

                // Embedded quotes are doubled. Example: the value He said "hi" is written as "He
                // said ""hi""". A null value becomes an empty quoted string "".
                case WriterQuoteString.QuoteAndEscape:
                    object escapeValue = transaction.GetValue(cacheItem.FieldId);
                    string escapeString = escapeValue == null ? "" : escapeValue.ToString();
                    return "\"" + escapeString.Replace("\"", "\"\"") + "\""; ;

                default:
                    // Throws for any quoting mode other than the three handled above.
                    throw new Exception();
            }
        }

        private void WriteHeaders()
        {
            if (_writeHeaders)
            {
                // The callback ignores the transaction, so ProcessLine can be called with a null
                // transaction to emit column names.
                ValueCallback callback = (Transaction transaction, FieldCacheItem cacheItem) =>
                {
                    return cacheItem.ColumnName;
                };

                // Header text is built on the first call and then reused for every later commit.
                // It holds one line per record in the export sequence that has exported fields, in
                // sequence order.
                if (string.IsNullOrEmpty(_headers))
                {
                    StringBuilder headerBuilder = new StringBuilder();

                    _transactionExportSequence.ForEach(recId =>
                    {
                        if (_recordCache.ContainsKey(recId))
                            ProcessLine(null, callback, headerBuilder, _recordCache[recId].Fields);
                    });

                    _headers = headerBuilder.ToString();
                }

                _currentBuilder.Append(_headers);
            }
        }

        private void ProcessLine(Transaction transaction, ValueCallback callback, StringBuilder stringBuilder, FieldCacheItem[] fields)
        {
            int num = fields.Length;

            for (int i = 0; i < num; i++)
            {
                FieldCacheItem fieldCacheItem = fields[i];
                stringBuilder.Append(callback(transaction, fieldCacheItem));

                // The delimiter is written between fields only, never after the last. Example:
                // fields A, B, C with "," give "A,B,C" followed by the line delimiter.
                if (num > i + 1)
                    stringBuilder.Append(_delimiter);
            }

            stringBuilder.Append(_newLine);
        }

        /// <summary>
        /// Create a cache for every field mapped on the transform records transformation fields, we pull the mapto
        /// attribute into the cache record
        /// </summary>
        private void GenerateCache(TransformRecordDefinition recDef)
        {
            WriteCacheItem cacheItem = new WriteCacheItem()
            {
                Fields = recDef.Where(fldDef => 
                    fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD) && 
                    Converter.ConvertTo<bool>(fldDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)))

                       .Select(fldDef => new FieldCacheItem() 
                       { 
                            FieldId =  fldDef.Name, 
                            QuoteField = fldDef.Type == IntManFieldTypeEnum.eString, 
                            ColumnName = fldDef.AttributeByName("mapto")
                      }).ToArray() };

            // Only records with at least one exported field get an entry, which is what later
            // membership checks rely on.
            if (cacheItem.Fields.Length > 0)
                _recordCache.Add(recDef.RecordId, cacheItem);

            // Recursion covers the whole record tree, so child record types are written with their
            // own field lists.
            foreach (TransformRecordDefinition child in recDef.ChildrenRecords)
                GenerateCache(child);
        }
        #region FIELDS
        private IOControllerAdapter _ioController;
        private TransformDefinition _tfmDef;
        private ITransformAuditController _auditController;
        private bool _writeHeaders;
        private WriterQuoteString _quoteStrings;
        private string _delimiter;

        /// <summary>
        /// Maps record id to its exported fields, in record-definition order.
        /// </summary>
        private Dictionary<string, WriteCacheItem> _recordCache = new Dictionary<string, WriteCacheItem>();

        private class WriteCacheItem
        {
            internal FieldCacheItem[] Fields { get; set; }
        }

        private class FieldCacheItem 
        {
            internal string FieldId { get; set; }
            internal string ColumnName { get; set; }
            internal bool QuoteField { get; set; }
        }

        #region LOCAL TYPES
        private delegate object ValueCallback(Transaction transaction, FieldCacheItem cacheItem);
        #endregion LOCAL TYPES

        private string _newLine;
        private string _commitTransaction;
        private List<string> _transactionExportSequence;
        private WriteRecordCache _writeCache;
        private bool _hasWriteCache;

        /// <summary>
        /// Maps each line-delimiter option to the exact characters written after every line.
        /// </summary>
        private static readonly Dictionary<eCSVWriterLineDelimiterType, string> _lineDelimiters = new Dictionary<eCSVWriterLineDelimiterType, string>()
        {
            { eCSVWriterLineDelimiterType.eCR, "\r" },
            { eCSVWriterLineDelimiterType.eCRLF, "\r\n"},
            { eCSVWriterLineDelimiterType.eFF, "\f" },
            { eCSVWriterLineDelimiterType.eLF, "\n" },
            { eCSVWriterLineDelimiterType.eNEL, "\u0085" },
            { eCSVWriterLineDelimiterType.eLS, "\u2028" },
            { eCSVWriterLineDelimiterType.ePS, "\u2029" }
        };

        /// <summary>
        /// Header text built once from the export sequence; null until WriteHeaders first runs with
        /// headers enabled.
        /// </summary>
        private string _headers;

        private StringBuilder _currentBuilder;
        #endregion FIELDS
    }
}
