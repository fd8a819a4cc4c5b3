/*
 * Builds a JSON document in memory from a tree of transaction records and hands its text to an IO
 * controller on each commit. InitClass turns the transform definition into a per-record cache of
 * paths and exported field models, and builds an outer token from the init path. MoveChild,
 * MoveParent and WriteRecord keep a stack of insert contexts so that each record's object lands in
 * the array under its parent's last written object. Commit first writes the absolute-path fields
 * captured during the cycle, then serializes the document and optionally replays the returned data
 * onto transactions. It then raises audit inserts and rebuilds the document at the same depth, and
 * a write cache lets cached ancestor records be replayed into the fresh document.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Xml;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    public class JSONWriter : IOutputWriter, IStateWriter, IHierarchichalDataIterator
    {
		private const string RETURN_PATH_FLD_ATTRIB = "returnpath";
		/// <summary>
		/// Separates values of a field whose last path node is an array; ParseValuesIntoArray
		/// splits "a|b|c" into three elements.
		/// </summary>
		private const string ARRAY_VALUE_SEPARATOR = "|";
		/// <summary>
		/// An init path equal to "[]" makes the top record's template the outer token, and it
		/// enables the anonymous-array case for the top record's children.
		/// </summary>
		private const string EMPTY_ARRAY = "[]";
		private string _initPath = null;
		/// <summary>
		/// True when there is no init path and only one record with no exported fields is cached;
		/// WriteRecord, MoveChild and MoveParent then do nothing.
		/// </summary>
		private bool _isEmpty;
		/// <summary>
		/// Recomputed for each record GenerateCache visits, so after InitClass it holds the value
		/// from the last record visited.
		/// </summary>
		private bool _hasAnonymousArrayInImmediateChild;

		private Pelrobex.JobDefinition.IOControllerAdapter _ioController = null;
		private Pelrobex.JobDefinition.TransformDefinition _tfmDef = null;
		/// <summary>
		/// Root of the serialized document; CreateTopNode replaces it each cycle, and the "[]" and
		/// omit-outer-structure paths can replace it again.
		/// </summary>
		private JToken _outerToken = null;
		private string _topParent;
		private string _currentTransactionId = null;
		/// <summary>
		/// Record id at which commits happen; it is read only when a write cache is supplied, and
		/// otherwise the top record drives the audit count.
		/// </summary>
		private string _commitTransaction = null;
		private bool _omitOuterStructure;

		/// <summary>
		/// Keyed by record id; a non-top record with an empty path is left out, so MoveChild only
		/// pushes for it and WriteTransaction skips it.
		/// </summary>
		private Dictionary<string, RecordWriteModel> _recordCache = new Dictionary<string, RecordWriteModel>();
		/// <summary>
		/// Pushed and popped together with _transactionIds, so both stacks always have the same
		/// depth; PopAndMoveToTop uses the ids to re-enter the same depth after a reset.
		/// </summary>
		private Stack<InsertItem> _parentNodes = new Stack<InsertItem>();
		private Stack<string> _transactionIds = new Stack<string>();

		/// <summary>
		/// NestedObjectInsertPoint is the last object written at this depth, under which children
		/// go; ArrayInsertPoint is where records of this depth are added.
		/// </summary>
		private InsertItem _context = null;
		/// <summary>
		/// Container that receives top record objects; it is reset to null each cycle and set by
		/// the first MoveChild for the top record.
		/// </summary>
		private Newtonsoft.Json.Linq.JContainer _topInsertContext = null;
		/// <summary>
		/// Set after each commit so the next WriteTransaction replays cached ancestor records
		/// before the current one.
		/// </summary>
		private bool _needToWriteStructure;

		private WriteRecordCache _writeCache;
		private bool _hasWriteCache = false;
		private bool _needsToWriteInsertAuditEvents;
		/// <summary>
		/// Reset only by BeginTransaction; UpdateAuditCount raises one insert event per count.
		/// </summary>
		private int _commitLevelTransactionWritten;
		private WriterRewriteType _rewriteType;
		private IWriterWriteback<string> _textualRewriter;

		private IWriterWriteback<byte[]> _binaryRewriter;
		protected ITransformAuditController AuditController { get; set; }

		/// <summary>
		/// Order matters: CreateTopNode sets _topParent, which GenerateCache reads, and _isEmpty
		/// can only be computed once the cache is filled.
		/// </summary>
		public void InitClass(Pelrobex.JobDefinition.TransformDefinition tfmDefinition, Pelrobex.JobDefinition.IOControllerAdapter ioController,
			List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
		{
			_context = new InsertItem();
			_ioController = ioController;
			_ioController.SetOption(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, ResourceEnumConverter.ConvertToString(HttpContentType.eJSON));
			_tfmDef = tfmDefinition;
			AuditController = auditController;
			_writeCache = wrcRecordCache;
			if (_writeCache != null)
			{
				_commitTransaction = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);
				// The cache is used only when commits happen below the top record, which is where
				// ancestor records must be replayed into each new document.
				_hasWriteCache = _tfmDef.TopRecordDefinition.RecordId != _commitTransaction;
			}

			string initPath = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
			_initPath = initPath;
			_omitOuterStructure = _tfmDef.Options.GetProperty<bool>(GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE);
			_rewriteType = _tfmDef.Options.GetProperty<WriterRewriteType>("rewrite");

			CreateTopNode();
			GenerateCache(_tfmDef.TopRecordDefinition);
			// For example, an empty init path with a single cached record that has zero fields
			// makes the writer ignore every record.
			_isEmpty = (String.IsNullOrEmpty(initPath) && _recordCache.Count == 1 && _recordCache.First().Value.FieldCacheItems.Count == 0);
		}

		public void BeginTransaction()
		{
			_commitLevelTransactionWritten = 0;
		}

		/// <summary>
		/// Absolute fields are written before serializing so they appear in the output; the finally
		/// block resets to the top even when the write throws, so the next cycle starts a new
		/// document.
		/// </summary>
		public virtual void Commit(Transaction beingComitted, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
		{
			try
			{
				GenerateAndResetNonRelativeFields(); // Update the output document with non relative fields
                // An empty writer hands null to the IO controller instead of a document.
                string outputData = _isEmpty ? null : _outerToken.ToString();
				switch (_rewriteType)
				{
					case WriterRewriteType.None:
						_ioController.WriteDataSet(outputData, beingComitted);
						break;
					case WriterRewriteType.SequentialText:
						// Rewriters are created on first use and kept for later commits.
						_textualRewriter = _textualRewriter ?? new JSONWriterSequentialReplay();
						string toRewrite = _ioController.WriteDataSet(outputData, beingComitted);
						RewriteValuesOntoTransaction(toRewrite, beingComitted, configurationServices);
						break;
					case WriterRewriteType.KeyedText:
						_textualRewriter = _textualRewriter ?? new JSONWriterKeyedReplay();
						string rewritable = _ioController.WriteDataSet(outputData, beingComitted);
						RewriteValuesOntoTransaction(rewritable, beingComitted, configurationServices);
						break;
					case WriterRewriteType.Binary:
						byte[] byteToRewrite = _ioController.WriteDataSetReturnByte(outputData, beingComitted);
						RewriteValuesOntoTransaction(byteToRewrite, beingComitted, configurationServices);
						break;
				}
				UpdateAuditCount(beingComitted);
            }
            finally
            {
				// prepare context for next cycle of insertion, need to move to the top of tree
				PopAndMoveToTop();
			}
		}

		/// <summary>
		/// Same flow as the other Commit, but textual rewrites iterate from the given iterator
		/// state; the binary case still uses the overload without state.
		/// </summary>
		public virtual void Commit(Transaction beingComitted, TransactionIterator.IteratorState state, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
		{
			try
			{
				GenerateAndResetNonRelativeFields(); // Update the output document with non relative fields
				switch (_rewriteType)
				{
					case WriterRewriteType.None:
						_ioController.WriteDataSet(_outerToken.ToString(), beingComitted);
						break;
					case WriterRewriteType.SequentialText:
						_textualRewriter = _textualRewriter ?? new JSONWriterSequentialReplay();
						string output = _ioController.WriteDataSet(_outerToken.ToString(), beingComitted);
						RewriteValuesOntoTransaction(output, beingComitted, state, configurationServices);
						break;
					case WriterRewriteType.KeyedText:
						_textualRewriter = _textualRewriter ?? new JSONWriterKeyedReplay();
						string rewrite = _ioController.WriteDataSet(_outerToken.ToString(), beingComitted);
						RewriteValuesOntoTransaction(rewrite, beingComitted, state, configurationServices);
						break;
					case WriterRewriteType.Binary:
						byte[] byteToRewrite = _ioController.WriteDataSetReturnByte(_outerToken.ToString(), beingComitted);
						RewriteValuesOntoTransaction(byteToRewrite, beingComitted, configurationServices);
						break;
				}

				UpdateAuditCount(beingComitted);
            }
            finally
            {
                // prepare context for next cycle of insertion, need to move to the top of tree
                PopAndMoveToTop();
            }
		}

		public void WriteRecord(Transaction output)
		{
			if (_isEmpty) return; // Empty writer, ignore all records thrown at it

			string currentParent = output.TransactionId;

			// The top record re-entering pops the level left by the previous top record before
			// pushing a new one; no ancestor replay is needed at the top.
			if (currentParent == _topParent)
			{
				if (_parentNodes.Count != 0)
					MoveParent(); // This is the top parent re-entering scope

				MoveChild(currentParent);
				_needToWriteStructure = false;
			}

			WriteTransaction(output);

			// Counts the commit record, or the top record when no commit record is set.
			if ( _commitTransaction == currentParent || (String.IsNullOrEmpty(_commitTransaction) && currentParent == _topParent))
				_commitLevelTransactionWritten++;
		}

		/// <summary>
		/// Climbs to the root and writes every cached record from the entry item down. It then
		/// re-enters the commit record if the previously current record is its nested sibling,
		/// otherwise the previous record. It does not re-enter when commits are at the top.
		/// </summary>
		public void WriteCachedRecords()
		{
			_needToWriteStructure = false;

			// Move to top of structure, so nested children are inserted at the right depth
			while (_parentNodes.Count > 0)
			{
				MoveParent();
			}
			// Save context for later, so nested children are returned to the right depth
			string tempTransactionId = _currentTransactionId;

			// write the record cache
			for (WriteRecordCacheItem a = _writeCache.EntryItem; a != null; a = a.NextItem)
			{
				MoveChild(a.TransactionId);
				WriteTransaction(a.Data); // need to insert into  the parent correctly
			}

			// restore the context to the last node
			if (_commitTransaction != tempTransactionId && _tfmDef[_commitTransaction].IsRecordNestedSibling(tempTransactionId))
				tempTransactionId = _commitTransaction;

			if (_commitTransaction != _topParent)
				MoveChild(tempTransactionId);

		}

		/// <summary>
		/// Always 0.
		/// </summary>
		public int RecordCount
		{
			get { return 0; }
		}

		/// <summary>
		/// The context and id are pushed even for uncached records so that each MoveParent stays
		/// paired.
		/// </summary>
		public void MoveChild(string recordId)
		{
			if (_isEmpty) return; // Empty writer, ignore all records thrown at it

			InsertItem tempInsertContext = _context;
			_parentNodes.Push(tempInsertContext);
			_transactionIds.Push(recordId);

			if (!_recordCache.ContainsKey(recordId)) return;

			RecordWriteModel recordModel = _recordCache[recordId];
			Newtonsoft.Json.Linq.JContainer template = JSONHelper.GenerateNodeTemplate(recordModel.PathTokens) as Newtonsoft.Json.Linq.JContainer;
			_context = new InsertItem();

			if (template != null)
			{
				Newtonsoft.Json.Linq.JContainer node2 = template;
				// Follows the first child at each level to reach the template's innermost
				// container.
				while (node2.First != null)
					node2 = node2.First as Newtonsoft.Json.Linq.JContainer;

				// The top template is placed only once per cycle and only when the outer structure
				// is kept; a second top record in the same cycle gets just a fresh context.
				if (_tfmDef.TopRecordDefinition.RecordId == recordId)
				{
					if (_topInsertContext == null && !_omitOuterStructure) // this is the first time through, need to insert into parent node, and need to insert top level nodes
					{
						// With "[]" the template itself becomes the document and the container for
						// top records.
						if (_initPath == EMPTY_ARRAY)
						{
							_outerToken = template; // When there isn't an outer structure, then override it
							tempInsertContext.NestedObjectInsertPoint = template; // Cause the template to become the below model . . . 
							_topInsertContext = template;
							_context.ArrayInsertPoint = _topInsertContext;
						}
						else
						{
							JSONHelper.InsertNode(tempInsertContext.NestedObjectInsertPoint, template, MergeNodeAction.CreateNewOnAllLevels, false);
							_topInsertContext = node2;
							_context.ArrayInsertPoint = _topInsertContext;
						}
					}
				}
				else
				{
					// Merges the record's path under the parent's last written object, reusing or
					// creating nodes along it.
					node2 = JSONHelper.MergeNodeTokenPath(tempInsertContext.NestedObjectInsertPoint, recordModel.PathTokens, MergeNodeAction.CreateNewOnAllLevels);

					bool isAnonymousArray = IsAnonymousArrayInImmediateChild(recordModel.Path, _tfmDef[recordModel.RecordId]);
					// Anonymous-array children of the top record are added straight into the top
					// container.
					if (_hasAnonymousArrayInImmediateChild && isAnonymousArray)
					{
						_context.ArrayInsertPoint = _topInsertContext;
					}
					else
						_context.ArrayInsertPoint = (JArray)node2.First;
				}
			}
		}

		private void MoveChild(string recordId, bool insertRecord)
		{
		}

		public void MoveNextRecord()
		{
		}

		public void MoveParent()
		{
			if (_isEmpty) return; // Empty writer, ignore all records thrown at it

			// Restores the context saved by the matching MoveChild.
			_context = _parentNodes.Pop();
			_transactionIds.Pop();
		}
		protected virtual void WriteTransaction(Transaction output)
		{
			string tid = output.TransactionId;

			// Uncached records write nothing and leave the context unchanged.
			if (!_recordCache.ContainsKey(tid)) return;

			if (_needToWriteStructure && _hasWriteCache) // so the definitions can be interpreted correctly, add the structure before the record
			{
				// Cleared before replaying so the recursive WriteTransaction calls below do not
				// replay again.
				_needToWriteStructure = false;

				// write null value into structure
				while (_parentNodes.Count > 0)
				{
					MoveParent();
				}

				WriteRecordCacheItem entryItem = _writeCache.EntryItem;
				while (entryItem != null)
				{
					MoveChild(entryItem.TransactionId);
					WriteTransaction(entryItem.Data); // need to insert into  the parent correctly
					entryItem = entryItem.NextItem;
					// Stops before the cached entry for the current record, since that record is
					// written fresh below.
					if (entryItem == null || entryItem.TransactionId == tid)
						break;
				}

				// restore the context to the current node
				MoveChild(tid);
			}

			JObject dataRecord = new JObject();
			CreateTransaction(output, dataRecord);

			// Store the transaction if the write cache is enabled
			if (_hasWriteCache)
			{
				// Kept so it can be replayed into the document built after the next commit.
				_writeCache.SetCacheItem(tid, output);
			}

			InsertItem tempInsertContext = _context;
			if (_tfmDef.TopRecordDefinition.RecordId == tid)
			{
				// With the outer structure omitted, each top record object becomes the whole
				// document, replacing the one before it.
				if (_omitOuterStructure)
				{
					_outerToken = dataRecord;
					_topInsertContext = dataRecord;
				}
				else if (!_hasAnonymousArrayInImmediateChild || (tid != _topParent))
					JSONHelper.InsertNode(_topInsertContext, dataRecord, MergeNodeAction.CreateNewOnAllLevels, false);
			}
			else
				JSONHelper.InsertNode(tempInsertContext.ArrayInsertPoint, dataRecord, MergeNodeAction.CreateNewOnAllLevels, false);

			// Children moved into next push this context and nest under this object.
			_context.NestedObjectInsertPoint = dataRecord;
			_currentTransactionId = tid;
		}

		private void CreateTransaction(Transaction transaction, JObject insertContext)
		{
			// Only fields that are set on the transaction or have a default are written.
			foreach (FieldWriteModel fieldModel in _recordCache[transaction.TransactionId].FieldCacheItems)
			{
				bool fieldSet = (transaction.HasField(fieldModel.FieldName) && transaction.IsFieldSet(fieldModel.FieldName));
				string path = fieldModel.Path;
				object node = null;

				if (fieldModel.HasDefaultValue || fieldSet)
				{
					// if the path is empty, then it is written directly against the in memory tree
					if (!String.IsNullOrEmpty(path))
					{
						// Absolute-path fields are not written here: the first row in the cycle is
						// kept on the field model and written at commit, and later rows are
						// ignored.
						if (!fieldModel.RelativePath)
						{
							if (fieldModel.AbsolutePathProcessed) continue; // cached for replay, only process first one
							fieldModel.Transaction = transaction;
							fieldModel.AbsolutePathProcessed = true;
							continue;
						}
						else
						{
							if (fieldModel.PathTokens.Count > 0)
							{
								node = JSONHelper.MergeNodeTokenPath((Newtonsoft.Json.Linq.JContainer)insertContext, fieldModel.PathTokens, MergeNodeAction.CreateNewOnAllLevels);
								// This is the value property, return the containing object
								if (node is JProperty)
									node = (node as JProperty).Value;
							}
							else
							{
								// A one-segment path has no container tokens, so the property goes
								// directly on the record object.
								node = insertContext;
							}
						}
					}
					WriteValueToNode(transaction, fieldModel, fieldSet, node, MergeNodeAction.CreateNewOnAllLevels);
				}

			}
		}

		private JArray ParseValuesIntoArray(IntManFieldTypeEnum fieldType, object value)
		{
			JArray array = new JArray();
			// A null value yields an empty array.
			if (value == null) return array;
			try
			{
				string[] delimitedData = TextUtil.SplitDelimitedLine(value.ToString(), ARRAY_VALUE_SEPARATOR);
				foreach (string valueStr in delimitedData)
					array.Add(Converter.ConvertFrom(fieldType, valueStr));
			}
			catch (UnterminatedQuoteException)
			{
				// A value that cannot be split because of an unterminated quote is kept whole as a
				// single element.
				array.Add(value);
			}
			return array;
		}

		protected virtual void RewriteValuesOntoTransaction(string data, Transaction transaction, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
		{

            // Without a commit record, the rewrite iterates over the whole tree from the
            // transaction's parent node; otherwise it targets only the committed transaction.
            if (String.IsNullOrEmpty(_commitTransaction))
			{
				TransactionIterator tIterator = new TransactionIterator(transaction.Data.ParentNode, _tfmDef, configurationServices);
				_textualRewriter.RewriteValues(_tfmDef, data, tIterator);
			}
			else
			{
				_textualRewriter.RewriteValues(_tfmDef, data, transaction, configurationServices);
			}
		}

		protected virtual void RewriteValuesOntoTransaction(string data, Transaction transaction, TransactionIterator.IteratorState state, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
		{
			TransactionIterator tIterator = new TransactionIterator(state, configurationServices);
			_textualRewriter.RewriteValues(_tfmDef, data, tIterator);
		}

		private void RewriteValuesOntoTransaction(byte[] data, Transaction transaction, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
		{
			_binaryRewriter = _binaryRewriter ?? new BinaryResultReplay();
			_binaryRewriter.RewriteValues(_tfmDef, data, transaction, configurationServices);
		}

		private void PopAndMoveToTop()
		{
			// The ids are copied first because MoveParent pops them.
			Stack<string> cloned = _transactionIds.Clone();
			while (_parentNodes.Count > 0)
			{
				MoveParent();
			}

			_context = new InsertItem(); // Reset context like the first entry, but keep the insert items
			// Cleared so the replayed MoveChild for the top record inserts its template into the
			// new outer token.
			_topInsertContext = null;
			// Move to top of structure, so nested children are inserted at the right depth
			CreateTopNode();

			// Save context for later, so nested children are returned to the right depth
			InsertItem tempContext = _context;
			// Replays the saved record ids so the stack depth matches the depth before the commit.
			while (cloned.Count > 0)
			{
				string transId = cloned.Pop();
				MoveChild(transId);
			}
			_needToWriteStructure = true; // need to write the null structure during cache write
			// Current context becomes the new root context, while the stacks keep the replayed
			// depth.
			_context = tempContext;
		}

		private void UpdateAuditCount(Transaction beingComitted)
		{
			// For example, three commit-level records written in the cycle give three OnInsert
			// calls.
			for (int count = 0; count < _commitLevelTransactionWritten; count++)
			{
				AuditController.OnInsert(_tfmDef.TransformId, beingComitted);
			}
		}

		private void GenerateCache(TransformRecordDefinition recDef)
		{
			string id = recDef.RecordId;

			string path = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
			List<JSONNodeDefinition> recordNodePaths = new JSONParser().Parse(path);
			this._hasAnonymousArrayInImmediateChild = IsAnonymousArrayInImmediateChild(path, recDef);

			// Returning here also skips recursion, so children of a skipped record are never
			// cached.
			if ((_tfmDef.TopRecordDefinition.RecordId != id) && IsEmptyJPath(recordNodePaths) && !_hasAnonymousArrayInImmediateChild)
				return; // No xpath dictated


			if (recordNodePaths.Count > 0)
				recordNodePaths[recordNodePaths.Count - 1].IsPredicate = true; // Make sure this is an array

			Newtonsoft.Json.Linq.JToken recordTemplate = JSONHelper.GenerateNodeTemplate(recordNodePaths);
			RecordWriteModel recordModel = new RecordWriteModel { RecordId = id, Path = path, PathTokens = recordNodePaths, RecordTemplate = recordTemplate };

			// look at upstream field export flag
			foreach (TransformRecordField field in recDef)
			{
				// Only fields whose export attribute converts to true are cached.
				if (field.Attributes.HasAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD) && Converter.ConvertTo<bool>(field.Attributes.AttributeByName(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)))
				{
					string path2 = field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);

					// An exported field must have a path.
					ExceptionExtensions.Check<InvalidJSONPathException>(!String.IsNullOrEmpty(path2),
						String.Format(TransformRsrc.JSON_WRITE_EMPTY_FIELD_PATH, field.Name));

					FieldWriteModel fieldModel = new FieldWriteModel
					{
						FieldName = field.Attributes.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME),
						FieldType = field.Type,
						RelativePath = Converter.ConvertTo<bool>(field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH)),
						Path = path2,
						PathTokens = GetPathTokensFromPath(path2),
						Property = GetLastNodeDefinitionFromPath(path2),
						DefaultValue = field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE),
						HasDefaultValue = !String.IsNullOrEmpty(field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE))
					};

					if (fieldModel.HasDefaultValue)
					{
						// The literal default "null" becomes JSON null and "empty" becomes an
						// empty string; HasDefaultValue stays true for both.
						if (fieldModel.DefaultValue == "null")
							fieldModel.DefaultValue = null;
						else if (fieldModel.DefaultValue == "empty")
							fieldModel.DefaultValue = String.Empty;
					}

					recordModel.FieldCacheItems.Add(fieldModel);
				}
			}

			// In the anonymous-array case, a record without exported fields is not cached.
			if (!_hasAnonymousArrayInImmediateChild || (_hasAnonymousArrayInImmediateChild && recordModel.FieldCacheItems.Count > 0))
			{
				_recordCache.Add(id, recordModel);
				_hasAnonymousArrayInImmediateChild = _hasAnonymousArrayInImmediateChild && _recordCache[_topParent].FieldCacheItems.Count == 0;
			}

			// Recursively evaluate child records
			foreach (TransformRecordDefinition childRecDef in recDef.ChildrenRecords)
				GenerateCache(childRecDef);
		}

		private static bool IsEmptyJPath(List<JSONNodeDefinition> recordNodePaths)
		{
			// True for no tokens, or for one token without a name.
			return recordNodePaths.Count <= 1 && String.IsNullOrEmpty(recordNodePaths.FirstOrDefault()?.Name);
		}

		private bool IsAnonymousArrayInImmediateChild(string path, TransformRecordDefinition childRecDef)
		{
			// Holds when the init path is "[]", the record has no path and its parent is the top
			// record.
			return (_initPath == EMPTY_ARRAY && string.IsNullOrEmpty(path) && childRecDef.ParentRecordId == _topParent);
		}

		private List<JSONNodeDefinition> GetPathTokensFromPath(string path)
		{
			List<JSONNodeDefinition> pathElements = new JSONParser().Parse(path);
			// Drops the last segment, so a three-segment path gives two container tokens;
			// GetLastNodeDefinitionFromPath returns that last segment as the property.
			if (pathElements.Count > 0) pathElements.RemoveAt(pathElements.Count - 1);
			return pathElements;
		}
		private JSONNodeDefinition GetLastNodeDefinitionFromPath(string path)
		{
			List<JSONNodeDefinition> pathElements = new JSONParser().Parse(path);
			if (pathElements.Count > 0) return pathElements[pathElements.Count - 1];
			return null;
		}

		private void CreateTopNode()
		{
			// Prefixes "/" unless the path already starts with "/" or "[", so "root" becomes
			// "/root"; repeated calls leave the value unchanged.
			_initPath = ((_initPath.StartsWith("/") || _initPath.StartsWith("[")) ? _initPath : ("/" + _initPath));

			List<JSONNodeDefinition> initPathToken = new JSONParser().Parse(_initPath);
			_outerToken = JSONHelper.GenerateNodeTemplate(initPathToken); // Convert path into nested tree

			// The root context inserts under the node the init path points to.
			_context.NestedObjectInsertPoint = JSONParser.GetToken(_outerToken as Newtonsoft.Json.Linq.JContainer, _initPath);  // Based upon the initiliased path, navigate to the bottom of the tree
			_topParent = _tfmDef.TopRecordDefinition.RecordId;
		}

		private void GenerateAndResetNonRelativeFields()
		{
			foreach (RecordWriteModel recordModel in _recordCache.Values)
			{
				bool firstFoundAbsoluteField = true;
				foreach (FieldWriteModel fieldModel in recordModel.FieldCacheItems)
				{
					// Absolute fields listed before a record's first relative field reuse a
					// matching node anywhere in the document; those listed after it create new
					// nodes.
					if (!fieldModel.RelativePath)
					{
						// Reset so CreateTransaction captures a row again in the next cycle.
						fieldModel.AbsolutePathProcessed = false;
						if (fieldModel.Transaction == null) continue; // No row captured in this cycle
						MergeNodeAction mergeNodeAction = firstFoundAbsoluteField ? MergeNodeAction.ReturnIfFoundAnywhere : MergeNodeAction.CreateNewOnAllLevels;

						object registerNode = JSONHelper.MergeNodeTokenPath(_outerToken as Newtonsoft.Json.Linq.JContainer, fieldModel.PathTokens, mergeNodeAction);
						WriteValueToNode(fieldModel.Transaction, fieldModel, true, registerNode, mergeNodeAction);
						// Drops the captured row so the next cycle starts empty.
						fieldModel.Transaction = null; // Flush cache reference for garbage collector
					}
					else
					{
						firstFoundAbsoluteField = false;
					}
				}
			}
		}

		protected virtual void WriteValueToNode(Transaction transaction, FieldWriteModel fieldModel, bool fieldSet, object fieldNode, MergeNodeAction mergeAction)
		{
			// A default is used only when the field is not set.
			var value = fieldSet ? transaction.GetValue(fieldModel.FieldName) : fieldModel.DefaultValue;
			JProperty property = null;

			// An array-marked property gets the "|"-split values; otherwise the value is converted
			// by field type, or written as JSON null.
			if (fieldModel.Property.IsPredicate)  // If the path leading to the data element is an array, then wrap the value in an array
			{
				var jsonArray = ParseValuesIntoArray(fieldModel.FieldType, value);
				property = new JProperty(fieldModel.Property.Name, jsonArray);
			}
			else
			{
				var jsonValue = (value == null) ? (object) Newtonsoft.Json.Linq.JValue.CreateNull() :  Converter.ConvertFrom(fieldModel.FieldType, value);
				property = new JProperty(fieldModel.Property.Name, jsonValue); // Wrap the field value into a node
			}
			JSONHelper.InsertNode(fieldNode as Newtonsoft.Json.Linq.JContainer, property, mergeAction, false);
		}

		/// <summary>
		/// Per-record cache built by GenerateCache, holding the record's path, tokens, template and
		/// exported fields.
		/// </summary>
		public class RecordWriteModel
		{
			public RecordWriteModel()
			{
				this.PathTokens = new List<JSONNodeDefinition>();
				this.FieldCacheItems = new List<FieldWriteModel>();
			}
			public string RecordId { get; set; }
			public string Path { get; set; }
			public string RecordName { get; set; }
			public List<JSONNodeDefinition> PathTokens { get; set; }
			public List<FieldWriteModel> FieldCacheItems { get; private set; }
			public JToken RecordTemplate { get; set; }
		}

		/// <summary>
		/// Transaction and AbsolutePathProcessed carry per-cycle state for absolute fields from
		/// CreateTransaction to Commit.
		/// </summary>
		public class FieldWriteModel
		{
			public FieldWriteModel()
			{
				PathTokens = new System.Collections.Generic.List<JSONNodeDefinition>();
			}
			public string FieldName { get; set; }
			public IntManFieldTypeEnum FieldType { get; set; }
			public string Path { get; set; }
			public bool RelativePath { get; set; }
			public bool AbsolutePathProcessed { get; set; }
			public List<JSONNodeDefinition> PathTokens { get; set; }
			public JSONNodeDefinition Property { get; set; }
			public bool HasDefaultValue { get; set; }
			public string DefaultValue { get; set; }
			public Transaction Transaction { get; set; }
		}

		private class InsertItem
		{
			public Newtonsoft.Json.Linq.JContainer NestedObjectInsertPoint { get; set; }
			/// <summary>
			/// Defaults to a fresh JArray, so a depth whose array is never set adds records to an
			/// array outside the document.
			/// </summary>
			public Newtonsoft.Json.Linq.JContainer ArrayInsertPoint { get; set; } = new Newtonsoft.Json.Linq.JArray(); // instead of setting this in the ctor
		}
	}
}
