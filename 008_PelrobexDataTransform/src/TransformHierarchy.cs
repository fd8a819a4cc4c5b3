/*
 * Rebuilds input records into a new hierarchy under one chosen record, which the options name as
 * the make-to-hierarchy record. The constructor reads the options first, then builds one RecordMap
 * per output record, then chooses how the HierarchicalDataLoader is set up. ProcessAsync runs
 * synchronously. If the chosen record has a parent, it hierarchises under each parent transaction.
 * Otherwise it works once from the /DATA root. Each pass selects the input records, detaches their
 * container node and builds one new transaction per mapped record. Shared state across calls is
 * the record maps, the bulk access map id and the dangling-children list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Implementation;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{

	[TransformType(TransformType = TransformTypes.eHeirarchy)]
	internal class TransformHierarchy : ITransformController
	{
		/// <summary>
		/// Upper bound on input records handled in one pass of MakeHeirarchy; reaching it also
		/// triggers a forced collection in MakeHierarchyFromContext.
		/// </summary>
		private const int MAKE_HIERARCHY_BATCH_SIZE = 150000;

		private string _tfmId;
		private TransformDefinition _tfmDef;
		private TransactionFactory _tranFactory;
		private TransformDefinition _inputDefinition;
		private TransactionFactory _inputFactory;
		private ITransformAuditController _auditController;
		private HierarchicalDataLoader _dataLoader;
		/// <summary>
		/// Ids of transform records that also exist in the input and are nested siblings of the
		/// copy-children record; these get no RecordMap and are never created.
		/// </summary>
		private List<string> _danglingChildren = new List<string>();
		private List<RecordMap> _recordMap = new List<RecordMap>();
		private ConfigurationServices _configurationServices;
		private string _makeToHeirarchyTranId;

		private string _copyChildrenOnTransaction;
		private bool _copyChildrenFlag;

		private string _parentId;
		/// <summary>
		/// Bulk access map over the input make-to record, returning fields in the order built by
		/// CacheFldsUsedInHierarchies.
		/// </summary>
		private int _inputTransactionAccessMapId;

		public TransformHierarchy(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, ConfigurationServices configurationServices)
		{
			_inputDefinition = inputDefinition;
			_tfmDef = transactionFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;
			_configurationServices = configurationServices;
			_inputFactory = new TransactionFactory(_inputDefinition, transactionFactory.Data, configurationServices);
			_tranFactory = transactionFactory;
			
			_auditController = auditController;
			// Must run before InitialiseCacheData, which needs _makeToHeirarchyTranId and the
			// final _danglingChildren list.
			SetOptions();
			InitialiseCacheData();

			// The loader only receives the dangling list and the make-to id when copying children
			// or when working beneath a parent record.
			if (_copyChildrenFlag || !string.IsNullOrEmpty(_parentId))
			{
                _dataLoader = new HierarchicalDataLoader(_tfmDef, _tranFactory, _danglingChildren, _makeToHeirarchyTranId);
            }
			else
			{
				_dataLoader = new HierarchicalDataLoader(_tfmDef, _tranFactory);
			}
        }

		

		private System.Threading.CancellationToken _cancellationToken;
		public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			// A non-empty parent id selects the per-parent path; otherwise the whole document is
			// processed from its root.
			if (!string.IsNullOrEmpty(_parentId))
			{
				ProcessPartialHierarchyTransform();
			}
			else
			{
				ProcessFullHierarchyTransform();
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		private void ProcessPartialHierarchyTransform()
		{
			int batchedIterations = 0;
			
			// The make-to record's HashCode is used as a relative XPath to find the container of
			// those records inside each parent transaction.
			string hashCodeColumn = _inputDefinition[_makeToHeirarchyTranId].HashCode;

			var _inputSelector = _inputFactory.CreateTransactionSelector();
			_inputSelector.ReturnTransaction = _parentId;
			_inputSelector.AddSearch(_parentId, "*");
			_inputSelector.Open();
			while (_inputSelector.Read())
			{
				_cancellationToken.ThrowIfCancellationRequested();

				var currentTransaction = _inputSelector.Item;
				var context = currentTransaction.Context;
				// Numbers each parent context 1, 2, 3… in read order before it is handed to the
				// loader.
				context.AdditionalContext = ++batchedIterations;

				var data = currentTransaction.Data;
				var parentRecordToHierarchise = data.SelectSingleNode(hashCodeColumn);

				MakeHierarchyFromContext(data, parentRecordToHierarchise, context);
            }
		}

		private void ProcessFullHierarchyTransform()
		{
			// Full mode starts at the /DATA root and the top record's container node beneath it.
			var dataNode = _tranFactory.Data.SelectSingleNode("/DATA");
			var makeHierarchyFromNode = dataNode.SelectSingleNode(_inputDefinition.TopRecordDefinition.HashCode);
			MakeHierarchyFromContext(dataNode, makeHierarchyFromNode, null);
		}

		private void MakeHierarchyFromContext(XmlNode dataNode, XmlNode hierarchiseNode, TransactionContext insertContext)
		{
			// Each pass handles up to MAKE_HIERARCHY_BATCH_SIZE records; passes repeat while the
			// container still has child nodes.
			while (hierarchiseNode != null && hierarchiseNode.HasChildNodes)
			{
				_cancellationToken.ThrowIfCancellationRequested();

				int iterations = 0;
				
				// Without a parent context, the selector is scoped to the container node itself;
				// with one, it uses the parent transaction's context.
				var _inputSelector = insertContext == null ?
					_inputFactory.CreateTransactionSelector(new TransactionContext(hierarchiseNode)) :
					_inputFactory.CreateTransactionSelector(insertContext);
				_inputSelector.ReturnTransaction = _makeToHeirarchyTranId;
				_inputSelector.AddSearch(_makeToHeirarchyTranId, "*");
				_inputSelector.Open();
				_inputSelector.MoveFirst();

				// The container is detached before the new records are inserted, and is appended
				// back to dataNode once the pass is done.
				XmlHelper.DeleteNode(hierarchiseNode);

				MakeHeirarchy(_inputSelector, insertContext, ref iterations);

				_inputSelector = null;

				if (iterations >= MAKE_HIERARCHY_BATCH_SIZE)
				{
					//release memory every 150000 iterations, otherwise heap gets too large as StackOverflow is reached
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}

				dataNode.AppendChild(hierarchiseNode);
			}

			// A container left attached after the last pass is removed, so it does not stay in the
			// output.
			if (hierarchiseNode != null && hierarchiseNode.ParentNode != null)
			{
				XmlHelper.DeleteNode(hierarchiseNode);
			}
		}

		/// <summary>
		/// Turns each selected input record into one new transaction per RecordMap, passing context
		/// through to the loader. The shared iterations counter stops the loop at the batch size.
		/// </summary>
		private void MakeHeirarchy(TransactionSelector selector, TransactionContext context, ref int iterations)
		{
			List<XmlNode> copyNodes = new List<XmlNode>();

			while (selector.Read() && (iterations++ < MAKE_HIERARCHY_BATCH_SIZE))
			{
				_cancellationToken.ThrowIfCancellationRequested();

				//If records have been added through complex transform, new actual selection is the new heirarchy root
				var currentTran = selector.Item;

				if (_recordMap.Count == 0)
				{
					return;
				}

				// inputRow holds only the fields in the cached field list, so
				// RecordMap.InputFieldPositions index into it.
				object[] inputRow = currentTran.BulkGetValueNullReturn(_inputTransactionAccessMapId);

				if (_copyChildrenFlag)
				{
					// Child record elements, meaning nodes carrying a record attribute, are
					// gathered so they can be attached under the copy-children transaction later.
					foreach (XmlNode node in currentTran.Data.SelectNodes("*[@record]"))
					{
						copyNodes.Add(node);
					}
				}

				foreach (var recordMap in _recordMap)
				{
					var recordId = recordMap.RecordDefinition.RecordId;
					if (!_danglingChildren.Contains(recordId))
					{
						var recordDef = _tfmDef[recordId];

						Transaction newTransaction;
						// The make-to record is a copy of the current input transaction; every
						// other record is filled field by field.
						if (recordId == _makeToHeirarchyTranId)
						{
							//Copy root transaction to create new Root
							newTransaction = _tranFactory.CreateNewTransaction(recordDef, currentTran, false);
						}
						else
						{
							newTransaction = _tranFactory.CreateNewTransaction(recordDef);
							object[] newTransactionRow = new object[recordMap.InputFieldPositions.Length];
							var inputFldPositions = recordMap.InputFieldPositions;
							// Example: with cached fields [Id, Name] and InputFieldPositions [1,
							// 0], the new row is [inputRow[1], inputRow[0]], which is [Name, Id].
							for (var i = 0; i < inputFldPositions.Length; i++)
							{
								newTransactionRow[i] = inputRow[inputFldPositions[i]];
							}
							newTransaction.BulkSetFieldValue(recordMap.SetAccessMapId, newTransactionRow, true);
						}

						_dataLoader.InsertTransaction(recordDef, newTransaction, context);
						AddRecordRead(newTransaction);

						// Collected child nodes go to the first created transaction matching the
						// copy-children id, and the list is then emptied.
						if (_copyChildrenFlag && recordId == _copyChildrenOnTransaction)
						{
							foreach (XmlNode node in copyNodes)
							{
								newTransaction.Data.AppendChild(node);
							}
							copyNodes.Clear();
						}
					}
				}
			}
		}

		private void InitialiseCacheData()
		{
			var transformRecord = _tfmDef[_makeToHeirarchyTranId];
			AddRecordMap(transformRecord);
			// The make-to record gets its map first, so it leads _recordMap, followed by its
			// non-dangling descendants in depth-first order.
			AddRecordMapRecursive(transformRecord);
			CacheFldsUsedInHierarchies();
		}

		private void AddRecordMapRecursive(TransformRecordDefinition parentRecDef)
		{
			foreach (var childRecord in parentRecDef.ChildrenRecords)
			{
				// A dangling child is skipped together with its whole subtree.
				if (!_danglingChildren.Contains(childRecord.RecordId))
				{
					AddRecordMap(childRecord);
					AddRecordMapRecursive(childRecord);
				}
			}
		}

		private void AddRecordMap(TransformRecordDefinition recDef)
		{
			RecordMap plc = new RecordMap
			{
				RecordDefinition = recDef,
				InputFields = recDef.ToList().Select(i => i.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)).ToList(),
				SetAccessMapId = _tranFactory.CreateAccessStrategy(recDef.RecordId, recDef.FieldIds())
			};
			_recordMap.Add(plc);
		}

		private void CacheFldsUsedInHierarchies()
		{
			List<string> fldsAcrossHierarchies = new List<string>();
			foreach (var rec in _recordMap)
			{
				// Builds the union of import field names across all maps, without duplicates.
				fldsAcrossHierarchies = fldsAcrossHierarchies.Union(rec.InputFields).ToList();
			}

			// Keeps only names that exist in the input make-to record, in that record's field
			// order. Example: input fields [Id, Name, Date] and union [Name, Id, Extra] give [Id,
			// Name].
			fldsAcrossHierarchies = _inputDefinition[_makeToHeirarchyTranId]
				.Select(i => new
				{
					ComparerIndex = fldsAcrossHierarchies.IndexOf(i.Name),
					Name = i.Name
				}).Where(x => x.ComparerIndex != -1)
				.OrderBy(x => x.ComparerIndex == -1 ? 1 : 0) //insertions to the end, to user fields left aligned 
				.Select(x => x.Name).ToList();

			foreach (var rec in _recordMap)
			{
				// Maps each record's import fields to their positions in the cached list, by name.
				rec.InputFieldPositions = rec.InputFields.Select(inputFld => fldsAcrossHierarchies.IndexOf(inputFld)).ToArray();
			}

			_inputTransactionAccessMapId = _inputFactory.CreateAccessStrategy(_makeToHeirarchyTranId, fldsAcrossHierarchies);
		}

		private void SetOptions()
		{
			_makeToHeirarchyTranId = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT);
			// The chosen record's parent id, taken from the transform definition, decides partial
			// versus full processing.
			_parentId = _tfmDef[_makeToHeirarchyTranId].ParentRecordId;
			if (_tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT))
			{
				_copyChildrenOnTransaction = _tfmDef.Options.GetProperty<string>(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT);
				// The copy option counts only when its value is non-empty.
				_copyChildrenFlag = !string.IsNullOrEmpty(_copyChildrenOnTransaction);

				if (_copyChildrenFlag)
				{
					var copyChildrenTo = _tfmDef[_copyChildrenOnTransaction];
					_danglingChildren = _tfmDef.TransformRecords().Where(i => _inputDefinition.HasRecord(i.RecordId) && copyChildrenTo.IsRecordNestedSibling(i.RecordId)).Select(i => i.RecordId).ToList();
				}
			}
		}

		private void AddRecordRead(Transaction transaction)
		{
			// Each created transaction is reported as processed and then as inserted.
			_auditController.OnProcess(_tfmId, transaction);
			_auditController.OnInsert(_tfmId, transaction);
		}

		private class RecordMap
		{
			public TransformRecordDefinition RecordDefinition { get; set; }
			public List<string> InputFields { get; set; }
            public int[] InputFieldPositions { get; set; }
            public int SetAccessMapId { get; set; }

		}
	}
}
