// ReSharper disable  RedundantUsingDirective
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml;

using Pelrobex.Data.Transform.Audit;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Scripting.Eval.VbScript.Providers;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;

using Syncfusion.XlsIO;
// ReSharper restore RedundantUsingDirective
namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Builds aggregate ("calc") records from the transform's data. The constructor turns the
	/// record definition tree into a cache tree and prunes it. ProcessAsync then walks the data
	/// level by level with one shared TransactionIterator. At each level it creates fresh calc
	/// records, fills them from the matching records, optionally deletes that level's records, and
	/// inserts the calc records into the parent's context. Field expressions are computed only
	/// after insertion.
	/// </summary>
	[TransformType(TransformType = TransformTypes.eAggregate)]
	internal class TransformAggregate : ITransformController, IDisposable
	{
		private string _tfmId;
		private bool _testMode;
		private eTransformErrorAction _errorAction;
		private TransformDefinition _tfmDef;
		private TransactionFactory _tranFactory;
		private ITransformAuditController _auditController;
		private TransactionIterator _iterator;
		/// <summary>
		/// Root of the cache tree. It is built by CreateTransformCache and pruned in the
		/// constructor, and the root itself is never removed.
		/// </summary>
		private RecordCacheItem _recordCacheItem;
		private VBScriptEvaluator _vbScriptEvaluator;
		private VBScriptEsqueValueRetriever _vbValueRetriever;
		private ConfigurationServices _configurationServices;
		/// <summary>
		/// Stored by ProcessAsync so that every recursive call and every delete loop can check for
		/// cancellation without passing the token down.
		/// </summary>
		private CancellationToken _cancellationToken;

		/// <summary>
		/// The iterator and evaluator must exist before the cache is built. Pruning runs after the
		/// whole tree is built because it needs each child's calc records and children. Verbose
		/// script logging is on only when the option is present and also converts to true.
		/// </summary>
		public TransformAggregate(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool testMode,
			IVbScriptEvaluatorFactory vbScriptFactory, ConfigurationServices configurationServices)
		{
			_auditController = auditController;
			_tranFactory = transactionFactory;
			_testMode = testMode;
			_tfmDef = _tranFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;
			_errorAction = _tfmDef.AuditDefinition.ErrorAction;
			_configurationServices = configurationServices;

			_iterator = new TransactionIterator(_tranFactory.Data, _tfmDef, configurationServices);
			var verboseLog = _tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT) && _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT);
			var evaluatorOptions = VBScriptOptions.DefaultOptions;
			evaluatorOptions.VerboseLog = verboseLog;
			_vbScriptEvaluator = vbScriptFactory.Get(evaluatorOptions);
			// Used only to coerce a calc record's condition result to a bool in UpdateCalcRecords.
			_vbValueRetriever = (VBScriptEsqueValueRetriever)DefaultRuntimeSupportClassFactory.DefaultVBScriptValueRetriever;
			_recordCacheItem = CreateTransformCache(_tfmDef.TopRecordDefinition);
			PruneEmptyChildren(_recordCacheItem);
		}

		/// <summary>
		/// All work runs synchronously before the completed task is returned. A cancellation
		/// therefore throws OperationCanceledException straight out of this call rather than
		/// returning a faulted task.
		/// </summary>
		public Task ProcessAsync(CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			ProcessRecursive(_recordCacheItem, _tranFactory.DataContext);
			return Task.CompletedTask;
		}

		#region Private classes
		/// <summary>
		/// One node per record definition, with children keyed by record id. A node with no calc
		/// records still stays in the tree if some descendant has calc records, because its level
		/// must be walked to reach them.
		/// </summary>
		private class RecordCacheItem
		{
			public RecordCacheItem()
			{
				ChildrenItems = new Dictionary<string, RecordCacheItem>();
				CalcRecords = new List<CalcRecordCacheItem>();
			}

			public string RecordId { get; set; }
			public Dictionary<string, RecordCacheItem> ChildrenItems { get; }
			public bool Process => CalcRecords.Count > 0;
			public List<CalcRecordCacheItem> CalcRecords { get; }
			/// <summary>
			/// Set in CreateTransformCache to true when no calc record at this level has a
			/// multi-value field. Once every calc record is seeded, later records cannot change it.
			/// </summary>
			public bool CanShortCircuitUpdate { get; set; }
			/// <summary>
			/// True when this record id appears in the delete-details option list. All records at
			/// this level are then deleted after the calc records have been filled.
			/// </summary>
			public bool DeleteChildren { get; set; }
		}

		/// <summary>
		/// One aggregate record to build at a level. Its fields are copied from the first record
		/// that matches its condition, and multi-value fields gather values from later matches.
		/// </summary>
		private class CalcRecordCacheItem
		{
			private string _expression;
			public CalcRecordCacheItem() => Fields = new List<FieldCacheItem>();

			public string Name { get; set; }
			public string Expression 
			{
				get => _expression;
				// A null expression becomes empty. "TRUE" in any case, or exactly "1", marks the
				// condition as always true so no script is evaluated; "true" short-circuits, while
				// " 1" with a space is evaluated.
				set {
					_expression = value ?? string.Empty;
					ShortCircuitTrue = _expression.ToUpperInvariant() == "TRUE" || _expression == "1";
				}
			}

			public TransformRecordDefinition RecordDefinition { get; set; }
			public bool ShortCircuitTrue { get; private set; }
			/// <summary>
			/// Reset by CreateCalcRecords for each pass and set by the first matching record in
			/// UpdateCalcRecords.
			/// </summary>
			public bool Seeded { get; set; }
			public List<FieldCacheItem> Fields { get; }
			public Transaction CurrentTransaction { get; set; }
		}

		/// <summary>
		/// Only fields that have an evaluation value or a true multi-value flag get an entry. Other
		/// fields keep just what was copied when the record was seeded.
		/// </summary>
		private class FieldCacheItem
		{
			public string FieldId { get; set; }
			public bool Evaluate { get; set; }
			public string Expression { get; set; }
			public bool MultiVal { get; set; }
		}
		#endregion

		/// <summary>
		/// Children are descended into before the parent record's calc records are updated. Calc
		/// records from deeper levels are therefore inserted under each parent occurrence while it
		/// is the current item. insertContext is the parent's context, so this level's calc records
		/// become siblings of the records read here.
		/// </summary>
		private void ProcessRecursive(RecordCacheItem recordCacheItem, TransactionContext insertContext)
		{
			var isFirstRecord = true;
			// Breaking out early would skip child levels and deletion. The loop is therefore only
			// cut short when there are no multi-value fields, no deletion and no children.
			var shortCircuitProcessedLoop = recordCacheItem.CanShortCircuitUpdate && !recordCacheItem.DeleteChildren && recordCacheItem.ChildrenItems.Count == 0;
			// New calc records are created on every call. For a child level this gives one set of
			// aggregates per parent record.
			CreateCalcRecords(recordCacheItem);
			while (_iterator.Read())
			{
				_cancellationToken.ThrowIfCancellationRequested();

				var tran = _iterator.Item();
				_auditController.OnProcess(_tfmId, tran);
				foreach (var childRecCacheItem in recordCacheItem.ChildrenItems.Values)
				{
					// MoveChild fails when this record has no such child, and that child is
					// skipped. MoveParent restores the position so Read continues with the next
					// sibling at this level.
					if (!_iterator.MoveChild(childRecCacheItem.RecordId)) continue;
					ProcessRecursive(childRecCacheItem, tran.Context);
					_iterator.MoveParent();
				}

				if (recordCacheItem.Process)
				{
					// Updates are skipped only when every calc record is seeded and none collects
					// multi-values, since a further match would change nothing. Auditing and child
					// processing still go on for each record.
					if (recordCacheItem.CalcRecords.Any(c => !c.Seeded) || !recordCacheItem.CanShortCircuitUpdate)
					{
						// The first matching record seeds every field, later records only add
						// multi-value fields.
						UpdateCalcRecords(recordCacheItem, tran, isFirstRecord);
					}
					if (shortCircuitProcessedLoop && recordCacheItem.CalcRecords.All(c => c.Seeded)) break;
				}
				_auditController.OnUpdate(_tfmId, tran);
				isFirstRecord = false;
			}

			if (recordCacheItem.DeleteChildren)
			{
				// The iterator is rewound and every record at this level is removed. This happens
				// before the calc records are inserted, so the new records are not deleted.
				_iterator.MoveFirst();
				while (_iterator.Read())
				{
					_cancellationToken.ThrowIfCancellationRequested();
					_iterator.Delete();
				}
			}
			
			InsertCalcRecords(recordCacheItem, insertContext);
		}

		/// <summary>
		/// For each calc record whose condition holds, the first match seeds every field of its
		/// definition. Later matches pass false to SetFieldValue, which CalculateCalcRecord's true
		/// contrasts with, to add the multi-value fields. Example: with condition "1", field A
		/// multi-valued and B plain, record one (A=x, B=y) seeds A=x, B=y. Record two (A=z) adds z
		/// to A while B stays y.
		/// </summary>
		private void UpdateCalcRecords(RecordCacheItem recordCacheItem, Transaction transaction, bool isFirstRecord)
		{
			foreach (var calcRecCacheItem in recordCacheItem.CalcRecords)
			{
				var report = calcRecCacheItem.Name;
				if (calcRecCacheItem.ShortCircuitTrue || _vbValueRetriever.BOOL(_vbScriptEvaluator.EvaluateInlineStatement(transaction, calcRecCacheItem.Expression, report), string.Empty))
				{
					if (!calcRecCacheItem.Seeded)
					{
						calcRecCacheItem.Seeded = true;
						foreach (var f in calcRecCacheItem.RecordDefinition)
						{
							calcRecCacheItem.CurrentTransaction.SetFieldValue(f.Name, transaction?.GetValue(f.Name));
						}
						continue;
					}
					var multiVals = calcRecCacheItem.Fields.Where(fldCacheItem => fldCacheItem.MultiVal);
					foreach (var mv in multiVals)
					{
						calcRecCacheItem.CurrentTransaction.SetFieldValue(mv.FieldId, transaction.GetValue(mv.FieldId), false);
					}
				}
			}
		}

		/// <summary>
		/// Each calc record is inserted first and computed afterwards. Field expressions are
		/// evaluated on the record as inserted at insertPosition.
		/// </summary>
		private void InsertCalcRecords(RecordCacheItem recordCacheItem, TransactionContext insertPosition)
		{
			foreach (var calcRecCacheItem in recordCacheItem.CalcRecords)
			{
				TransactionFactory.InsertTransaction(insertPosition, calcRecCacheItem.CurrentTransaction);
				CalculateCalcRecord(calcRecCacheItem.CurrentTransaction, calcRecCacheItem);
			}
		}

		/// <summary>
		/// Each calc record gets an empty transaction named after it. The insert is audited here at
		/// creation, even though the record is only placed in the data by InsertCalcRecords.
		/// </summary>
		private void CreateCalcRecords(RecordCacheItem recordCacheItem)
		{
			foreach (var calcRecCacheItem in recordCacheItem.CalcRecords)
			{
				var tran = _tranFactory.CreateNewTransaction(calcRecCacheItem.RecordDefinition);
				tran.SetTranAttribute(GlobalResources.XML_ATTR_FLD_NAME, calcRecCacheItem.Name);
				calcRecCacheItem.CurrentTransaction = tran;
				calcRecCacheItem.Seeded = false;
				_auditController.OnInsert(_tfmId, tran);
			}
		}

		/// <summary>
		/// Fields are computed in order: by script when Evaluate is set, by string transformation
		/// when an expression exists, otherwise null. Script evaluation errors propagate unchanged.
		/// Other errors are logged against the record. Under reject-record or continue the method
		/// returns, leaving fields already set in place; any other error action wraps the error in
		/// AggregateTransformException.
		/// </summary>
		private void CalculateCalcRecord(Transaction calcTransaction, CalcRecordCacheItem calcRecordCacheItem)
		{
			try
			{
				foreach (var fldCacheItem in calcRecordCacheItem.Fields)
				{
					object result = null;
					if (_testMode)
					{
						WriteTrace("PRE Evaluation - " + calcRecordCacheItem.Name + " - " + fldCacheItem.FieldId + " - " + fldCacheItem.Expression);
					}
					if (fldCacheItem.Evaluate)
					{
						result = EvaluateCondition(calcTransaction, calcRecordCacheItem, fldCacheItem);
					}
					else if (!string.IsNullOrEmpty(fldCacheItem.Expression))
					{
						result = TransformTaskListGenerator.TransformString(fldCacheItem.Expression, calcTransaction);
					}
					// Fields are set in definition order, so a later expression can read an
					// earlier computed field; the result replaces the copied or collected values.
					calcTransaction.SetFieldValue(fldCacheItem.FieldId, result, true);
					if (_testMode)
					{
						WriteTrace(string.Format("POST Evaluation - {0} - {1} - {2}", calcRecordCacheItem.Name, fldCacheItem.FieldId, calcTransaction.GetValue(fldCacheItem.FieldId)));
					}
				}
				_auditController.OnUpdate(_tfmId, calcTransaction);
			}
			catch (VBScriptEvalException)
			{
				throw;
			}
			catch (Exception ex)
			{
				HandleError(calcTransaction, ex.Source, ex.Message);
				if (_errorAction == eTransformErrorAction.eTransformErrorActionRejectRecord || _errorAction == eTransformErrorAction.eTransformErrorActionContinue) return;
				throw new AggregateTransformException($@"Error creating the aggregate transform records.{Environment.NewLine}{ex.Message}");
			}
		}

		/// <summary>
		/// The script name joins the calc record name and the field id, so a record "Totals" with
		/// field "Amount" gives "Totals_Amount". Failures are rethrown with the field id and
		/// transaction id.
		/// </summary>
		private object EvaluateCondition(Transaction calcTransaction, CalcRecordCacheItem calcRecordCacheItem, FieldCacheItem fieldCacheItem)
		{
			try
			{
				var scriptName = $"{calcRecordCacheItem.Name}_{fieldCacheItem.FieldId}";
				return _vbScriptEvaluator.EvaluateInlineStatement(calcTransaction, fieldCacheItem.Expression, scriptName);
			}
			catch (VBScriptEvalException vbEx)
			{
				throw new VbEvaluationException(string.Format(TransformRsrc.MAP_EXPRESSION_ERROR, fieldCacheItem.FieldId, calcTransaction.TransactionId, Environment.NewLine, vbEx.Message));
			}
		}

		/// <summary>
		/// Recursive, depth-first over the record definitions. Calc records come from RECORD nodes
		/// under the aggregate calc node of each record. Children are added by record id, so two
		/// children with the same id make Dictionary.Add throw.
		/// </summary>
		private RecordCacheItem CreateTransformCache(TransformRecordDefinition recDef)
		{
			// The job's shared XmlHelper is used when available; otherwise one is built from the
			// transform's own XML node.
			var xmlHelper = _tfmDef?.JobDefinition?.XmlHelper ?? new Utils.XmlHelper(_tfmDef.GetXmlNode());
			var recordCacheItem = new RecordCacheItem
			{
				RecordId = recDef.RecordId,
				DeleteChildren = _tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT).Contains(recDef.RecordId)
			};
			var calcRecNodes = recDef.GetXmlNode().SelectNodes(GlobalResources.XML_NODE_TFM_AGG_CALC_REC + "/RECORD");
			foreach (XmlNode calcRecNode in calcRecNodes)
			{
				var calcDef = new TransformRecordDefinition(xmlHelper, _tfmDef, calcRecNode, null);
				var calcRec = new CalcRecordCacheItem
				{
					Name = calcDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME),
					Expression = calcDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_TFM_AGG_CONDITION),
					RecordDefinition = calcDef
				};
				foreach (var fldDef in calcDef)
				{
					var evalValue = fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_EVAL_VALUE);
					var hasMultiVals = fldDef.HasAttribute(GlobalResources.XML_ATTR_FLD_MULTIVALS) && Utils.Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_MULTIVALS));
					var isEval = fldDef.HasAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL) && Utils.Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_IS_EVAL));
					// Fields with neither an evaluation value nor multi-values are left out; they
					// are still copied when the record is seeded.
					if (string.IsNullOrEmpty(evalValue) && !hasMultiVals) continue;

					var fldCacheItem = new FieldCacheItem
					{
						FieldId = fldDef.Name,
						Evaluate = isEval,
						Expression = evalValue,
						MultiVal = hasMultiVals
					};
					calcRec.Fields.Add(fldCacheItem);
				}
				recordCacheItem.CalcRecords.Add(calcRec);
			}
			recordCacheItem.CanShortCircuitUpdate = !recordCacheItem.CalcRecords.Any(calcRecCacheItem => calcRecCacheItem.Fields.Any(fldCacheItem => fldCacheItem.MultiVal));

			foreach (var recDefChild in recDef.ChildrenRecords)
			{
				recordCacheItem.ChildrenItems.Add(recDefChild.RecordId, CreateTransformCache(recDefChild));
			}
			return recordCacheItem;
		}

		/// <summary>
		/// Post-order, so a whole empty branch disappears. For A→B→C where only A has calc records,
		/// C is removed first, and then B has no children and no calc records, so it is removed
		/// too. Ids are collected first because removing entries while enumerating a Dictionary
		/// throws.
		/// </summary>
		private void PruneEmptyChildren(RecordCacheItem filterCacheItem)
		{
			var prunedList = new List<string>();
			foreach (var childrenItem in filterCacheItem.ChildrenItems.Values)
			{
				PruneEmptyChildren(childrenItem);
				if (!childrenItem.Process && childrenItem.ChildrenItems.Count == 0)
					prunedList.Add(childrenItem.RecordId);
			}
			foreach (var pruned in prunedList)
			{
				filterCacheItem.ChildrenItems.Remove(pruned);
			}
		}

		private void WriteTrace(string message)
		{
			_auditController.WriteTrace(_tfmId, TraceType.PlainText, TraceLevel.Trace, "TransformAggregate", message);
		}

		/// <summary>
		/// The error is attached to a transaction when one is given; otherwise it goes only to the
		/// audit log.
		/// </summary>
		private void HandleError(Transaction errorTransaction, string reasonCode, string errorReason)
		{
			var errEntry = new List<ErrorEntry> { new ErrorEntry { ErrorReason = errorReason, LogType = LogEntryType.Detail, ResultCode = reasonCode } };
			if (errorTransaction != null) _auditController.OnError(_tfmId, errEntry, errorTransaction);
			else _auditController.WriteAuditLog(_tfmId, errEntry);
		}

		#region IDisposable Support
		private bool _disposedValue;

		/// <summary>
		/// The evaluator is disposed at most once, and only on an explicit Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposedValue) return;
			if (disposing)
			{
				_vbScriptEvaluator.Dispose();
			}
			_disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
