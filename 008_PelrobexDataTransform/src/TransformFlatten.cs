/*
 * Turns a hierarchy of input records into flat output records of one chosen record type, replacing
 * the nested data within the same XML document. ProcessAsync flattens under each instance of the
 * flatten record's parent, or under the whole document when the flatten record is the top record.
 * FlattenStructure recurses down the input records, joins each record's values with those of its
 * descendants into output rows, and inserts the rows at the flatten level. The field mappings that
 * CreateTransformCache builds once drive every copy, and replaced source nodes are deleted in
 * batches.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;



namespace Pelrobex.Data.Transform
{
	[TransformType(TransformType = TransformTypes.eFlatten)]
	internal class TransformFlatten : ITransformController
	{
		/// <summary>
		/// InputMapId reads one input record's mapped fields; OutputMapId writes the matching
		/// fields of the flatten record.
		/// </summary>
		private class RecordMap
		{
			public string RecordId { get; set; }
			public int OutputMapId { get; set; }
			public int InputMapId { get; set; }
		}

		const int MAKE_HIERARCHY_BATCH_SIZE = 150000;

		string _tfmId;
		TransformDefinition _tfmDef;
		TransactionFactory _tranFactory;
		TransformDefinition _inputDefinition;
		TransactionFactory _inputFactory;
		ITransformAuditController _auditController;

		Dictionary<string, RecordMap> _transformCache;
		TransactionContext _topContext;
		List<XmlNode> _nodesToDelete;
		/// <summary>
		/// This counts records read since the last release, not entries in _nodesToDelete, which
		/// gains at most one node per FlattenStructure call.
		/// </summary>
		int _nodeToDeleteCount;

		TransformRecordDefinition _flattenRecDef;
		TransformRecordDefinition _inputFlattenRecDef;

		ConfigurationServices _configurationServices;

		string _flattenRecordId;
		bool _useV3Logic;
		bool _useCartesian;

		CancellationToken _cancellationToken;

		public TransformFlatten(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, ConfigurationServices configurationServices)
		{
			_inputDefinition = inputDefinition;
			_auditController = auditController;
			_tranFactory = transactionFactory;
			_configurationServices = configurationServices;
			_tfmDef = _tranFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;
			_nodesToDelete = new List<XmlNode>();
			// V3 logic follows the children actually present on each record; otherwise every child
			// defined for the record is tried.
			_useV3Logic = false;
			if (_tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT))
			{
				_useV3Logic = _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT);
			}
			_useCartesian = false;
			// When true, a record whose child yields no rows produces no rows at all; when false,
			// the record is kept with its own fields.
			_useCartesian = _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT);
			_flattenRecordId = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
			_flattenRecDef = _tfmDef[_flattenRecordId];
			_inputFlattenRecDef = _inputDefinition[_flattenRecordId];
			// This second factory reads the same data through the input definition, while
			// _tranFactory creates transactions in the output layout.
			_inputFactory = new TransactionFactory(_inputDefinition, transactionFactory.Data, _configurationServices);
			_topContext = _tranFactory.DataContext;
			CreateTransformCache();
		}

		public Task ProcessAsync(CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			if (_flattenRecordId != _tfmDef.TopRecordDefinition.RecordId)
			{
				var seqCtr = 0;
				var hashCode = _inputFlattenRecDef.HashCode;
				var parentId = _flattenRecDef.ParentRecordId;

				var selector = _inputFactory.CreateTransactionSelector();
				selector.ReturnTransaction = parentId;
				selector.AddSearch(parentId, "*");
				selector.Open();
				if (selector.EOF) return Task.CompletedTask;
				selector.MoveFirst();
				while (selector.Read())
				{
					_cancellationToken.ThrowIfCancellationRequested();
					var trans = selector.Item;
					var tranContext = trans.Context;
					// Numbers the parent instances from 1 in the context the flattened rows are
					// inserted with.
					tranContext.AdditionalContext = ++seqCtr;
					var dataNode = trans.Data;
					// The input flatten record's hash code is used as the XPath to its node under
					// this parent; a parent without that node is skipped.
					var contextNode = dataNode.SelectSingleNode(hashCode);

					MakeFlattenFromContext(dataNode, contextNode, tranContext);
				}
			}
			else
			{
				var dataNode = _tranFactory.Data.SelectSingleNode("/DATA");
				var contextNode = dataNode.SelectSingleNode(_inputDefinition.TopRecordDefinition.HashCode);
				MakeFlattenFromContext(dataNode, contextNode, null);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// The source node is removed only when at least one flatten-level record is found. The
		/// rows are then inserted into insertContext, or into the top context when it is null.
		/// </summary>
		void MakeFlattenFromContext(XmlNode dataNode, XmlNode flattenNode, TransactionContext insertContext)
		{
			int iterations = 0;

			if (flattenNode == null) return;

			var selector = insertContext == null
				  ? _inputFactory.CreateTransactionSelector(new TransactionContext(flattenNode))
				  : _inputFactory.CreateTransactionSelector(insertContext);

			selector.ReturnTransaction = _flattenRecordId;
			selector.AddSearch(_flattenRecordId, "*");
			selector.Open();
			if (selector.EOF) return;
			selector.MoveFirst();
			XmlHelper.DeleteNode(flattenNode);
			FlattenStructure(selector, _inputFlattenRecDef, insertContext, ref iterations);
			selector = null;
		}

		/// <summary>
		/// Processes all sibling records at currentRecDef's level and returns their output rows,
		/// handling each record's children one at a time. It moves the selector back to the parent
		/// before returning so the caller's loop continues at its own level.
		/// </summary>
		List<Transaction> FlattenStructure(TransactionSelector selector, TransformRecordDefinition currentRecDef, TransactionContext context, ref int iterations)
		{
			var result = new List<Transaction>();

			var clearSubKey = true;
			var currentRecordId = currentRecDef.RecordId;

			while (selector.Read())
			{
				_cancellationToken.ThrowIfCancellationRequested();
				iterations++;
				_nodeToDeleteCount++;
				var inputTransaction = selector.Item;
				if (clearSubKey)
				{
					var parentNode = inputTransaction.Data.ParentNode;
					_nodesToDelete.Add(parentNode);
					clearSubKey = false;
				}
				var recordResult = new List<Transaction>();
				RecordMap recordMap = null;
				_transformCache.TryGetValue(currentRecordId, out recordMap);
				// A record id without a field map stops reading the remaining siblings at this
				// level.
				if (recordMap == null) break;
				var childrenRecords = 0;
				if (_useV3Logic)
				{
					childrenRecords = selector.ChildRecords; // Actual # of children
				}
				else
				{
					childrenRecords = currentRecDef.ChildrenRecords.Count; // Total possible children
				}

				if (childrenRecords == 0)
				{
					StuffTransaction(result, inputTransaction, recordMap, true);
				}
				else
				{
					for (int i = 0; i < childrenRecords; i++)
					{
						TransformRecordDefinition childDef = null;
						string childRecId = string.Empty;
						var childHasMoved = true;
						if (_useV3Logic)
						{
							childHasMoved = selector.MoveChild(i);
							childRecId = selector.CurrentRecordId;
							childDef = _inputDefinition[childRecId];
						}
						else
						{
							childDef = currentRecDef.ChildrenRecords[i];
							childRecId = childDef.RecordId;
							childHasMoved = selector.MoveChild(childDef.RecordId);
						}

						var tranStackCount = recordResult.Count; //Number of records being copied. 
						// In outer-join mode, with no child found and no rows yet, the parent
						// alone becomes one row; it goes straight to result and is not audited.
						if (!childHasMoved && !_useCartesian && tranStackCount == 0)
						{
							StuffTransaction(result, inputTransaction, recordMap, false);
						}
						else
						{
							List<Transaction> childResult =
								 childHasMoved
									  ? FlattenStructure(selector, childDef, context, ref iterations)
									  : new List<Transaction>();
							if (_useCartesian && childResult.Count == 0)
							{
								//If no child transactions and join type is inner-joint then clear out results;
								recordResult.Clear();
								break;
							}

							// Multiplies the earlier rows by the child's rows. For example, with
							// rows r0 and r1 and three child rows, four copies cycling r0, r1, r0,
							// r1 give six rows. Child 0 then fills rows 0-1, child 1 rows 2-3 and
							// child 2 rows 4-5. With no child rows nothing is added or filled.
							if (tranStackCount > 0)
							{
								int childResultCount = childResult.Count;
								int recordCtr = 0;
								for (int j = 0; j < tranStackCount; j++)
								{
									for (int c = 0; c < childResultCount - 1; c++)
									{
										int nextCount = recordCtr++ % tranStackCount;
										Transaction stackItem = recordResult[nextCount];
										var destinationTran = _tranFactory.CreateNewTransaction(_flattenRecDef);
										_auditController.OnProcess(_tfmId, destinationTran);
										stackItem.CopyTransaction(destinationTran, false);
										recordResult.Add(destinationTran);
									}
								}
								recordCtr = 0;

								RecordMap childRecordMap = null;
								// Outside V3 logic a missing child map is an error; with V3 the
								// child's fields are simply skipped.
								if (!_transformCache.TryGetValue(childRecId, out childRecordMap) && _useV3Logic == false) throw new FlattenTfmException(string.Format(TransformRsrc.FLATTEN_CHILD_EXCEPTION, childRecId));
								if (childRecordMap != null)
								{
									foreach (Transaction childTrans in childResult)
									{
										object[] childValues = childTrans.BulkGetValueNullReturn(childRecordMap.OutputMapId);
										for (int recCount = 0; recCount < tranStackCount; recCount++)
										{
											Transaction resultItem = recordResult[recordCtr++];
											CopyFieldsOntoTransaction(childTrans, resultItem, childRecordMap, childValues);
										}
									}
								}
							}
							else
							{
								recordResult = childResult;
								childResult = null;
							}

							// The parent's values are read once and written onto every row
							// collected so far.
							object[] inputValues = inputTransaction.BulkGetValueNullReturn(recordMap.InputMapId);
							foreach (Transaction resultItem in recordResult)
							{
								CopyFieldsOntoTransaction(inputTransaction, resultItem, recordMap, inputValues);
							}
						}
					}
					result.AddRange(recordResult);
					recordResult = null;
				}
			}

			if (selector.HasParent)
			{
				selector.MoveParent();
			}


			if (currentRecordId == _flattenRecordId)
			{
				result.ForEach(trn => TransactionFactory.InsertTransaction(context == null ? _topContext : context, trn));
			}
			// Deletion is batched; ReleaseDeletedNodes skips nodes already detached elsewhere.
			if (_nodeToDeleteCount >= MAKE_HIERARCHY_BATCH_SIZE)
			{
				ReleaseDeletedNodes();
			}

			return result;
		}

		void StuffTransaction(List<Transaction> result, Transaction inputTransaction, RecordMap recordMap, bool auditEvent)
		{
			var destinationTran = _tranFactory.CreateNewTransaction(_flattenRecDef);
			if (auditEvent) _auditController.OnProcess(_tfmId, destinationTran);
			CopyFieldsOntoTransaction(inputTransaction, destinationTran, recordMap, null);
			result.Add(destinationTran);
		}

		void ReleaseDeletedNodes()
		{
			_nodesToDelete.ForEach(node =>
				 {
					// 1st Clean - the node has been deleted somewhere else
					if (node.ParentNode != null)
						 {
							XmlHelper.DeleteNode(node);
						}
				 }
			);
			_nodesToDelete.Clear();
			_nodeToDeleteCount = 0;
		}

		/// <summary>
		/// Values passed in are written as given; otherwise they are read from the source's input
		/// mapping. Destination nodes are created when missing.
		/// </summary>
		void CopyFieldsOntoTransaction(Transaction source, Transaction destination, RecordMap recordMap, object[] values)
		{
			var createNodesIfNotExist = true;
			if (values == null) values = source.BulkGetValueNullReturn(recordMap.InputMapId);
			destination.BulkSetFieldValue(recordMap.OutputMapId, values, createNodesIfNotExist);
		}

		/// <summary>
		/// Builds one RecordMap per input record id. In Cartesian or V3 mode the ids are the
		/// distinct import ids of the flatten record's fields, in first-seen order, with the
		/// flatten record id first if absent. Otherwise every input record id gets a map, even with
		/// no mapped fields. Each field pairs its import field name with its output name.
		/// </summary>
		void CreateTransformCache()
		{
			_transformCache = new Dictionary<string, RecordMap>();
			var flattenDef = _tfmDef[_flattenRecordId];
			List<string> recordIdList = null;
			if (_useCartesian || _useV3Logic)
			{
				recordIdList = flattenDef
					 .GroupBy(fldDef => fldDef.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR))
					 .Select(fld => fld.First().AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR))
					 .ToList();
				if (!recordIdList.Contains(_flattenRecordId)) recordIdList.Insert(0, _flattenRecordId);
			}
			else
			{
				recordIdList = _inputDefinition.RecordIdList();
			}
			recordIdList.ForEach(inputRecId =>
			{
				var inputTfmDefFields = new List<string>();
				var outputFields = new List<string>();

				flattenDef.Where(fldDef => fldDef.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR) == inputRecId)
							.ToList().ForEach(fldDef =>
							{
								inputTfmDefFields.Add(fldDef.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME));
								outputFields.Add(fldDef.Name);
							});

				_transformCache.Add(inputRecId, new RecordMap()
				{
					InputMapId = _inputFactory.CreateAccessStrategy(inputRecId, inputTfmDefFields),
					OutputMapId = _tranFactory.CreateAccessStrategy(_flattenRecordId, outputFields),
					RecordId = inputRecId
				});
			});
		}
	}
}
