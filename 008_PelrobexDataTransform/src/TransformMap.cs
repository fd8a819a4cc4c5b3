/*
 * Maps data in place by walking the transaction tree depth-first with a TransactionIterator. At
 * construction it builds a pruned cache of the records whose fields carry expressions. For each
 * transaction, child records are processed before the parent's own fields. Each cached field is
 * either evaluated as a VBScript inline statement or expanded with
 * TransformTaskListGenerator.TransformString, and the result is written back to the same field.
 * Failures are audited and then handled by the audit definition's error action. Dispose releases
 * the script evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Implementation;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Map transformer - Maps data from an input definition mutating the data held in the data <see cref="Transaction"/>
	/// into a destination (mapped) format.
	/// </summary>
	[TransformType(TransformType = TransformTypes.eMap)]
	public class TransformMap : ITransformController, IDisposable
	{
		private string _tfmId;
		private bool _testMode;
		private TransformDefinition _tfmDef;
		private eTransformErrorAction _errorAction;
		private TransactionFactory _tranFactory;
		private ITransformAuditController _auditController;
		private TransactionIterator _iterator;
		private RecordCacheItem _recordCacheItem;
        private VBScriptEvaluator _vbScriptEvaluator;
		private ConfigurationServices _configurationServices;

		/// <summary>
		/// Initializes a new instance of the <see cref="TransformMap"/> class.
		/// </summary>
		/// <param name="inputDefinition">The input definition.</param>
		/// <param name="auditController">The audit controller.</param>
		/// <param name="transactionFactory">The transaction factory.</param>
		/// <param name="testMode">if set to <c>true</c>[test mode].</param>
		/// <param name="vbScriptFactory">The script evaluator factory.</param>
		/// <param name="configurationServices">The configuration services.</param>
		public TransformMap(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool testMode, IVbScriptEvaluatorFactory vbScriptFactory, ConfigurationServices configurationServices)
		{
			_auditController = auditController;
			_tranFactory = transactionFactory;
			_testMode = testMode;
			_tfmDef = _tranFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;
			_errorAction = _tfmDef.AuditDefinition.ErrorAction;
			_configurationServices = configurationServices;
			// This next instruction is arranged to default to false.  Currently this VBSCript Evaluator processor hosted in Mapping is the only such scenario.
			bool verboseLog = _tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT) &&
							  _tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT);
			// The evaluator is obtained once per instance and shared by every field evaluation.
			VBScriptOptions vbScriptOptions = VBScriptOptions.DefaultOptions;
			vbScriptOptions.VerboseLog = verboseLog;
			_vbScriptEvaluator = vbScriptFactory.Get(vbScriptOptions);
			// The cache is built from the top record once and reused by every ProcessAsync call.
			_recordCacheItem = CreateTransformCache(_tfmDef.TopRecordDefinition);
		}

		private System.Threading.CancellationToken _cancellationToken;
		public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			// A fresh iterator is created for each call; with no data, nothing is read or audited.
			_iterator = new TransactionIterator(_tranFactory.Data, _tfmDef, _configurationServices);
			if (!_iterator.EOF)
			{
				ProcessRecursive(_recordCacheItem);
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>
		/// Walks one level of the hierarchy. Each transaction's child records are visited and
		/// mapped before its own fields are evaluated.
		/// </summary>
		private void ProcessRecursive(RecordCacheItem recordCacheItem)
		{
			while (_iterator.Read())
			{
				_cancellationToken.ThrowIfCancellationRequested();

				Transaction trans = _iterator.Item();
				_auditController.OnProcess(_tfmId, trans);

				if (recordCacheItem.HasChildren)
				{
					foreach (var childItem in recordCacheItem.ChildrenItems.Values)
					{
						// MoveChild fails when the transaction has no records of that child type.
						// MoveParent restores the position so Read continues at this level.
						if (_iterator.MoveChild(childItem.RecordId))
						{
							ProcessRecursive(childItem);
							_iterator.MoveParent();
						}
					}
				}

				// Records kept only because they have descendants with expressions are walked but
				// not evaluated.
				if (recordCacheItem.Process)
				{
					ProcessTransaction(recordCacheItem, trans);
				}

				// OnUpdate is reported for every transaction read at this level, including ones
				// without expressions and ones whose fields failed.
				_auditController.OnUpdate(_tfmId, trans);
			}
		}

		private void ProcessTransaction(RecordCacheItem recordCacheItem, Transaction transaction)
		{
			try
			{
				// Fields are set in definition order, so a later expression reads values already
				// written by earlier ones. Once a field throws, the remaining fields of that
				// record are left unchanged.
				foreach (var fieldCacheItem in recordCacheItem.Fields)
				{
					if (fieldCacheItem.Evaluate)
					{
                        if (_testMode == true)
                        {
                            WriteTrace(recordCacheItem, fieldCacheItem, "PRE Evaluation - " + recordCacheItem.RecordId + " - " + fieldCacheItem.FieldId + " - " + fieldCacheItem.Expression);
                        }

						EvaluateFieldExpression(fieldCacheItem, transaction);

                        if (_testMode == true)
                        {
                            WriteTrace(recordCacheItem, fieldCacheItem, string.Format("POST Evaluation - {0} - {1} - {2}", recordCacheItem.RecordId, fieldCacheItem.FieldId, transaction.GetValue(fieldCacheItem.FieldId)));
                        }
                    }
					else
					{
						// Non-evaluated fields have their expression expanded against the
						// transaction and stored as a string.
						string newValue = TransformTaskListGenerator.TransformString(fieldCacheItem.Expression, transaction);
						transaction.SetFieldValue(fieldCacheItem.FieldId, newValue, true);
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure is audited before the error action is applied: Abort stops the run,
				// rethrowing the original exception; RejectRecord removes the record from the data.
				List<ErrorEntry> errList = new List<ErrorEntry>()
				{
					new ErrorEntry()
					{
						ResultCode = ex.GetType().Name,
						ErrorReason = ex.Message
					}
				};
				_auditController.OnError(_tfmId, errList, transaction);

				switch (_errorAction)
				{ 
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						// Removes the current transaction; the walk then continues with the next
						// Read.
						_iterator.Delete();
						break;
					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
		}

        /// <summary>
        /// Script failures become VbEvaluationException, with the field id and transaction id in
        /// the message and the original as inner exception. Any other exception passes through
        /// unchanged.
        /// </summary>
        private void EvaluateFieldExpression(FieldCacheItem fieldCacheItem, Transaction transaction)
        {
            try
            {
                var inLineStatement = _vbScriptEvaluator.EvaluateInlineStatement(transaction, fieldCacheItem.Expression, fieldCacheItem.FieldId);
				transaction.SetFieldValue(fieldCacheItem.FieldId, inLineStatement, true);
            }
    		catch (Pelrobex.Scripting.Eval.VbScript.VBScriptEvalException e)
            {
                throw new VbEvaluationException(string.Format(TransformRsrc.MAP_EXPRESSION_ERROR, fieldCacheItem.FieldId, transaction.TransactionId, Environment.NewLine, e.Message), e);
            }
        }


		/// <summary>
		/// Writes the trace.
		/// </summary>
		/// <param name="recordCacheItem">The record.</param>
		/// <param name="fldItem">The FLD item.</param>
		/// <param name="message">The message.</param>
		private void WriteTrace(RecordCacheItem recordCacheItem, FieldCacheItem fldItem, string message)
		{
            // Every message is written at Trace level as plain text, under the source name
            // TransformMap.
            _auditController.WriteTrace(_tfmId, TraceType.PlainText, TraceLevel.Trace, "TransformMap", message);
        }

		/// <summary>
		/// Creates the transform cache.
		/// </summary>
		/// <param name="recDef">The record definition.</param>
		/// <returns>A <see cref="RecordCacheItem"/></returns>
		private RecordCacheItem CreateTransformCache(TransformRecordDefinition recDef)
		{
			RecordCacheItem item = new RecordCacheItem { RecordId = recDef.RecordId };

			// Only fields with a non-empty eval value are cached. Evaluate comes from the is-eval
			// attribute converted to bool.
			item.Fields =
				recDef.Where(fldDef => !string.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_EVAL_VALUE)))
					.Select(fldDef => new FieldCacheItem
					{
						FieldId = fldDef.Name,
						Evaluate = Converter.ConvertTo<bool>(fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_IS_EVAL)),
						Expression = fldDef.AttributeByName(GlobalResources.XML_ATTR_FLD_EVAL_VALUE)
					}).ToList();

			// Child subtrees are kept only if they evaluate fields or lead to ones that do.
			// Example: a record with no expressions whose child has one stays, with Process false
			// and HasChildren true. Duplicate child record ids make ToDictionary throw.
			item.ChildrenItems =
				recDef.ChildrenRecords.Select(childDef => CreateTransformCache(childDef))
					.Where(cacheItem => (cacheItem.Process || cacheItem.HasChildren))
					.ToDictionary(k => k.RecordId, i => i);
			item.Process = (item.Fields.Count > 0);
			item.HasChildren = (item.ChildrenItems.Count > 0);

			return item;
		}

		#region Record/Field Caching


		private class RecordCacheItem
		{
			public string RecordId { get; set; }
			public bool HasChildren { get; set; }
			public Dictionary<string, RecordCacheItem> ChildrenItems { get; set; }
			public List<FieldCacheItem> Fields { get; set; }
			public bool Process { get; set; }
		}

		private class FieldCacheItem
		{
			public string FieldId { get; set; }
			public bool Evaluate { get; set; }
			public string Expression { get; set; }
		}

		#endregion

		#region IDisposable Support
		private bool _disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls do nothing after the first.
			if (!_disposedValue)
			{
				if (disposing)
				{
                    _vbScriptEvaluator.Dispose();
				}
				_disposedValue = true;
			}
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
