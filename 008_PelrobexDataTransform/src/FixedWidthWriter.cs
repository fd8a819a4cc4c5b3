using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Writes each exported field padded or truncated to its configured width, in position order,
	/// and ends each record with the chosen line delimiter.
	/// </summary>
	public class FixedWidthWriter : IOutputWriter
	{
		private delegate object ValueCallback(Transaction transaction, FieldCacheItem cacheItem);

		/// <summary>
		/// Used to hold cached details about the fields within the transform output
		/// </summary>
		private class WriteCacheItem
		{
			public FieldCacheItem[] Fields { get; set; }
		}

		/// <summary>
		/// Used to hold cached details about the individual fields to write.
		/// </summary>
		private class FieldCacheItem
		{
			public string FieldId { get; set; }

			public int Length { get; set; }

			public int Position { get; set; }

			public bool LeftJustify { get; set; }

			public bool AllowTruncation { get; set; }

			/// <summary>
			/// Gets or sets the name of the column if a header has been requested within the fixed width writer.
			/// </summary>
			/// <value>
			/// The name of the column.
			/// </value>
			public string ColumnName { get; set; }
		}

		/// <summary>
		/// This dictionary is used to map delimiter type settings into actual characters
		/// </summary>
		private static readonly Dictionary<eCSVWriterLineDelimiterType, string> _lineDelimiters = new Dictionary<eCSVWriterLineDelimiterType, string>
		{
			{eCSVWriterLineDelimiterType.eCR, "\r"},
			{eCSVWriterLineDelimiterType.eLF, "\n"},
			{eCSVWriterLineDelimiterType.eFF, "\u000C"},
			{eCSVWriterLineDelimiterType.eCRLF, "\r\n"},
			{eCSVWriterLineDelimiterType.eNEL, "\u0085"},
			{eCSVWriterLineDelimiterType.ePS, "\u2028"},
			{eCSVWriterLineDelimiterType.eLS, "\u2029"},
		};

		/// <summary>
		/// Every record definition receives a cache item
		/// </summary>
		private Dictionary<string, WriteCacheItem> _recordCache = new Dictionary<string, WriteCacheItem>();
		private const int INITIAL_FLD_POSITION = 1;
		private const char DEFAULT_PAD_CHAR = ' ';
		private IOControllerAdapter _ioController;
		private TransformDefinition _tfmDef;
		private ITransformAuditController _auditController;
		private bool _writeHeaders;
		private char _padCharacter;

		/// <summary>
		/// The character(s) used as a line delimiter
		/// </summary>
		private string _newLine;

		/// <summary>
		/// The commit transaction from the transform definition element 'write-control
		/// </summary>
		private string _commitTransaction;

		/// <summary>
		/// The cached export sequence, used to write the headers before the source data
		/// </summary>
		private List<string> _transactionExportSequence;

		private WriteRecordCache _writeCache;
		private bool _hasWriteCache;
		private string _headers;

		/// <summary>
		/// This is the buffer that is filled write data is pushed through the writer
		/// </summary>
		private StringBuilder _currentBuilder;

		/// <summary>
		/// Base class initialisation which is always called when the transform runs (whether it is actually configured for write support or not)
		/// </summary>
		/// <param name="tfmDefinition">The transform definition.</param>
		/// <param name="ioController">The io controller which captures the output.</param>
		/// <param name="transactionExportSequence">The transaction export sequence used when writing headers</param>
		/// <param name="wrcRecordCache">The write record cache instance to use</param>
		/// <param name="auditController">The <see cref="ITransformAuditController" /> instance used to provide onCommit and onEcho capabilities</param>
		public void InitClass(TransformDefinition tfmDefinition, IOControllerAdapter ioController, List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
		{
			_ioController = ioController;
			_tfmDef = tfmDefinition;
			_auditController = auditController;
			_transactionExportSequence = transactionExportSequence;
			_writeCache = wrcRecordCache;
			if (_writeCache != null)
			{
				_commitTransaction = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);
				// Records are cached for later writing only when commits happen on a record other
				// than the top-level one.
				_hasWriteCache = _tfmDef.TopRecordDefinition.RecordId != _commitTransaction;
			}
			_writeHeaders = _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR);
			_newLine = GetLineDelimiter(_tfmDef.Options.GetProperty<eCSVWriterLineDelimiterType>(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT));
			//Write attributes
			string padCharTmp = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_FIX_WRITE_PAD_OPT);
			// Only the first character of the configured pad string is used; a null or empty
			// setting falls back to a space.
			_padCharacter = string.IsNullOrEmpty(padCharTmp) ? DEFAULT_PAD_CHAR : padCharTmp[0];
			GenerateCache(_tfmDef.TopRecordDefinition);
			_currentBuilder = new StringBuilder();
			WriteHeaders();
		}

		public void BeginTransaction()
		{
		}

		/// <summary>
		/// Commit the specified transaction
		/// </summary>
		/// <param name="beingComitted">The transaction being comitted.</param>
		public void Commit(Transaction beingComitted, ConfigurationServices configurationServices = null)
		{
			try
			{
				// The buffer is reset and the headers re-added even if the write fails, so each
				// committed data set starts with its own header lines.
				_ioController.WriteDataSet(_currentBuilder.ToString(), beingComitted);
			}
			finally
			{
				_currentBuilder = new StringBuilder();
				WriteHeaders();
			}
		}

		/// <summary>
		/// Writes a record to the current export
		/// </summary>
		/// <param name="output">The output record to export</param>
		public void WriteRecord(Transaction output)
		{
			string tranId = output.TransactionId;
			if (_recordCache.TryGetValue(tranId, out WriteCacheItem cache))
			{
				WriteRecordInternal(output, tranId);
				if (_hasWriteCache)
				{
					_writeCache.SetCacheItem(tranId, output);
				}
				_auditController.OnInsert(_tfmDef.TransformId, output);
			}
		}

		public void WriteCachedRecords()
		{
			var entryItem = _writeCache.EntryItem;
			while (entryItem != null)
			{
				var recordNode = entryItem.TransactionId;
				if (_recordCache.TryGetValue(recordNode, out WriteCacheItem cache))
				{
					if (entryItem.Data != null)
					{
						WriteRecordInternal(entryItem.Data, recordNode);
					}
				}
				entryItem = entryItem.NextItem;
			}
		}

		/// <summary>
		/// Performs the actual writing of the record using the parameter values.
		/// </summary>
		/// <param name="transaction">The transaction being inserted.</param>
		/// <param name="recordId">The record identifier being inserted.</param>
		private void WriteRecordInternal(Transaction transaction, string recordId)
		{
			// The record id is expected to be in _recordCache; both callers check this with
			// TryGetValue before calling.
			ProcessLine(transaction, WriteField, _currentBuilder, _recordCache[recordId].Fields);
		}

		private object WriteField(Transaction transaction, FieldCacheItem cacheItem)
		{
			return transaction.GetValue(cacheItem.FieldId);
		}

		private void WriteHeaders()
		{
			if (_writeHeaders)
			{
				ValueCallback callback = (transaction, cacheItem) => cacheItem.ColumnName;

				//Headers could be optimised by pushing the header data directly to the IO.  At the moment, this provides better consistency all records types
				//(as opposed to taking the definition and applying to the the source)
				if (string.IsNullOrEmpty(_headers))
				{
					//Write out headers for transaction output
					StringBuilder headerBuilder = new StringBuilder();
					_transactionExportSequence.ForEach((recId) =>
					{
						if (_recordCache.ContainsKey(recId))
						{
							// Each header line uses the same widths and justification as the data,
							// with the mapto column name in place of the value.
							ProcessLine(null, callback, headerBuilder, _recordCache[recId].Fields);
						}
					});
					_headers = headerBuilder.ToString();
				}
				_currentBuilder.Append(_headers);
			}
		}

		/// <summary>
		/// Writes the specified cache items
		/// </summary>
		/// <param name="transaction">The transaction being written.</param>
		/// <param name="callback">Serves a delegate to either fetch transaction value or column name (when processing headers)</param>
		/// <param name="stringBuilder">The string builder.</param>
		/// <param name="fields">The collection of fields to process which to process.</param>
		private void ProcessLine(Transaction transaction, ValueCallback callback, StringBuilder stringBuilder, FieldCacheItem[] fields)
		{
			//Using basic int loop, as used over single enumerate pass and speed is of the essence
			int count = fields.Length;
			for (int i = 0; i < count; i++)
			{
				FieldCacheItem fieldItem = fields[i];
				// A null value from the transaction is written as an empty, padded field.
				stringBuilder.Append(PadString(callback(transaction, fieldItem)?.ToString() ?? string.Empty, fieldItem));
			}

			stringBuilder.Append(_newLine);
		}

		private string PadString(string text, FieldCacheItem fieldCacheItem)
		{
			int length = text.Length;

			//Check for truncation setting
			(fieldCacheItem.AllowTruncation || length <= fieldCacheItem.Length).Check<FixedWidthWriterException>(TransformRsrc.FIX_WIDTH_WRT_FIELD_TOO_LARGE, text, fieldCacheItem.FieldId, fieldCacheItem.Length);
			// Values at or over the width are cut to it, which is allowed only because the check
			// above passed. Values exactly at the width come back unchanged.
			if (length >= fieldCacheItem.Length)
			{
				return text.Substring(0, fieldCacheItem.Length);
			}
			//Work out if left justification is turned on for this record
			if (fieldCacheItem.LeftJustify)
			{
				return text.PadRight(fieldCacheItem.Length, _padCharacter);
			}
			else
			{
				return text.PadLeft(fieldCacheItem.Length, _padCharacter);
			}

		}

		/// <summary>
		/// Generates the cache.
		/// </summary>
		/// <param name="recDef">The record definition.</param>
		private void GenerateCache(TransformRecordDefinition recDef)
		{
			//For each record definition
			WriteCacheItem cacheItem = new WriteCacheItem
			{
				Fields = recDef.Where(fldDef => fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD) && Converter.ConvertTo<bool>(fldDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)))
									.OrderBy(fldDef => Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS)))
									.Select(fldDef => new FieldCacheItem
									{
										FieldId = fldDef.Name,
										Length = Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH)),
										Position = Converter.ConvertTo<int>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS)),
										LeftJustify = Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST)),
										AllowTruncation = Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE)),
										ColumnName = fldDef.AttributeByName("mapto")
									}).ToArray()
			};
			//Check to ensure ordering is correct and compact
			ValidateFieldPositions(recDef.RecordId, cacheItem.Fields);

			//Add to cache
			if (cacheItem.Fields.Length > 0)//There may not be any columns defined to export
			{
				_recordCache.Add(recDef.RecordId, cacheItem);
			}
			//Load each record defined as child.  
			foreach (TransformRecordDefinition childRecDef in recDef.ChildrenRecords)
			{
				GenerateCache(childRecDef);
			}
		}

		/// <summary>
		/// Validates the field positions assumed for fixed width writing.  The requirement is that fields are defined contiguously, so any whitespace is filled with padding (as appropriate).  This would
		/// break the fixed width parsing algorithm so cannot be allowed.
		/// </summary>
		/// <param name="recordId">The record identifier.</param>
		/// <param name="fields">The fields which have been extracted, ordered by position</param>
		/// <exception cref="FixedWidthWriterException"></exception>
		private void ValidateFieldPositions(string recordId, FieldCacheItem[] fields)
		{
			// Each field must start where the previous one ended, beginning at 1. For example, a
			// field at position 1 with length 4 means the next field must be at position 5.
			int fieldPosition = INITIAL_FLD_POSITION;
			fields.ToList().ForEach(fldItem =>
			{
				(fieldPosition == fldItem.Position).Check<FixedWidthWriterException>(TransformRsrc.FIX_WIDTH_WRT_NON_CONTIGUOUS, fldItem.Position, recordId);
				fieldPosition = fieldPosition + fldItem.Length;
			});
		}

		/// <summary>
		/// Gets the line delimiter based on the setting required.
		/// </summary>
		/// <param name="lineDelim">The line delim.</param>
		/// <returns>
		/// A <see cref="string" /> representing the value to use when separating output lines.
		/// </returns>
		private string GetLineDelimiter(eCSVWriterLineDelimiterType lineDelim)
		{
			// A delimiter type that is not in the table throws a KeyNotFoundException.
			return _lineDelimiters[lineDelim];
		}
	}
}
