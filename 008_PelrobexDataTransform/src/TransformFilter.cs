/*
 * Deletes each record whose filter condition evaluates to false from a hierarchical transaction
 * set. The constructor builds a tree of cache items from the record definitions that keeps only
 * branches carrying a condition. ProcessAsync then walks the shared iterator depth-first through
 * that tree and runs each record's condition after its children have been visited. Conditions run
 * in a VBScript evaluator with a 60-second timeout. Failures go to the audit controller and are
 * then handled by the configured error action.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Transform Filter
	/// </summary>
	[TransformType(TransformType = TransformTypes.eFilter)]
	internal class TransformFilter : ITransformController, IDisposable
	{
		private const int TIMEOUT_SECONDS = 60;

		private string _tfmId;
		private bool _testMode;

		private TransformDefinition _tfmDef;
		private eTransformErrorAction _errorAction;
		private TransactionFactory _tranFactory;
		private ITransformAuditController _auditController;

		/// <summary>
		/// Read, MoveChild, MoveParent and Delete all act on this cursor's current position, so the
		/// recursive walk must leave it at the right level before each deletion.
		/// </summary>
		private TransactionIterator _iterator;

		private FilterCacheItem _filterCacheItem;

		private VBScriptEvaluator _vbScriptEvaluator;
		private VBScriptEsqueValueRetriever _vbValueRetriever;

		private ConfigurationServices _configurationServices;

		private CancellationToken _cancellationToken;

		public TransformFilter(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, IVbScriptEvaluatorFactory vbScriptFactory, ConfigurationServices configurationServices)
		{
			_auditController = auditController;
			_tranFactory = transactionFactory;
			_testMode = designMode;
			_tfmDef = _tranFactory.TransformDefinition;
			_tfmId = _tfmDef.TransformId;
			_errorAction = _tfmDef.AuditDefinition.ErrorAction;

			_configurationServices = configurationServices;
			_iterator = new TransactionIterator(_tranFactory.Data, _tfmDef, configurationServices);

			// Verbose evaluator logging stays off unless the option is present and true.
			var vbLoggingOption = _tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT) &&
					_tfmDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_MAP_VERBOSE_LOG_OPT);
			var vbOptions = new VBScriptOptions
			{
				ScriptTimeoutSeconds = TIMEOUT_SECONDS,
				VerboseLog = vbLoggingOption
			};
			_vbScriptEvaluator = vbScriptFactory.Get(vbOptions);
			// The BOOL conversion of this retriever turns each filter result into the
			// keep-or-delete decision.
			_vbValueRetriever = (VBScriptEsqueValueRetriever)Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.DefaultRuntimeSupportClassFactory.DefaultVBScriptValueRetriever;

			_filterCacheItem = CreateTransformCache(_tfmDef.TopRecordDefinition);
		}

		public Task ProcessAsync(CancellationToken cancellationToken)
		{
			_cancellationToken = cancellationToken;
			// Empty data skips the walk entirely; the work runs synchronously, so the returned
			// task is already complete.
			if (!_iterator.EOF) ProcessRecursive(_filterCacheItem);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Reads each sibling record at the iterator's current level. It descends into cached
		/// children, recurses and climbs back with MoveParent, so the parent is current again
		/// before its own filter runs. Children with no cache entry are never entered.
		/// </summary>
		void ProcessRecursive(FilterCacheItem filterCacheItem)
		{
			while (_iterator.Read())
			{
				_cancellationToken.ThrowIfCancellationRequested();
				if (filterCacheItem.HasChildren)
				{
					foreach (var childFilterCacheItem in filterCacheItem.ChildrenItems.Values)
					{
						if (_iterator.MoveChild(childFilterCacheItem.RecordId))
						{
							ProcessRecursive(childFilterCacheItem);
							_iterator.MoveParent();
						}
					}
				}
				if (filterCacheItem.HasFilter) EvaluateFilterExpression(filterCacheItem);
			}
		}

		/// <summary>
		/// Any failure is logged with its exception type name and message before the error action
		/// applies, including the exceptions the inner overload rethrows.
		/// </summary>
		void EvaluateFilterExpression(FilterCacheItem filterCacheItem)
		{
			var transactionItem = _iterator.Item();
			try
			{
				EvaluateFilterExpression(filterCacheItem, transactionItem);
			}
			catch (Exception exc)
			{
				var errorList = new List<ErrorEntry>
				{
					new ErrorEntry
					{
						ResultCode = exc.GetType().Name,
						ErrorReason = exc.Message
					}
				};
				_auditController.OnError(_tfmId, errorList, transactionItem);
				// Abort rethrows and stops the whole run; RejectRecord removes the failed record;
				// Continue goes on with the next record, leaving the failed one in place.
				switch (_errorAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						_iterator.Delete();
						break;
					case eTransformErrorAction.eTransformErrorActionContinue:
						break;
				}
			}
		}

		/// <summary>
		/// A condition states which records to keep, because its result is converted to a boolean
		/// and then negated. For example, an expression that returns False gives resultBool true,
		/// so the record is audited and deleted; True leaves it in place.
		/// </summary>
		void EvaluateFilterExpression(FilterCacheItem filterCacheItem, Transaction transaction)
		{
			// This is declared outside the try so the type-mismatch message can include the value;
			// it stays null if the mismatch is raised during evaluation.
			object result = null;
			try
			{
				if (_testMode)
					WriteTrace("PRE Evaluation - " + filterCacheItem.RecordId + " - " + filterCacheItem.FilterExpression);
				result = _vbScriptEvaluator.EvaluateInlineStatement(transaction, filterCacheItem.FilterExpression, "Filter");
				var resultBool = !_vbValueRetriever.BOOL(result, string.Empty);
				if (_testMode)
					WriteTrace(string.Format("POST Evaluation - {0} - Result: {1} - Deleted: {2}",
					                         filterCacheItem.RecordId, result, resultBool
					                        )
					          );
				if (resultBool)
				{
					_auditController.OnDelete(_tfmId, transaction);
					_iterator.Delete();
				}
			}
			catch (VBScriptEvalException ex)
			{
				throw new VbEvaluationException(
					string.Format(TransformRsrc.FILTER_EXPRESSION_ERROR,
					              transaction.TransactionId,
					              Environment.NewLine,
					              ex.Message
					             )
				);
			}
			catch (TypeMismatchException)
			{
				throw new TransformFilterException(string.Format(TransformRsrc.FILTER_EXPRESSION_NOT_BOOLEAN_ERROR, result));
			}
		}

		/// <summary>
		/// Recursively mirrors the record definitions and drops any child that has neither a
		/// condition nor a descendant with one, so the walk never descends into it. Siblings are
		/// keyed by record id, so duplicate ids make ToDictionary throw.
		/// </summary>
		FilterCacheItem CreateTransformCache(TransformRecordDefinition recDef)
		{
			var filterExpression = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION);
			var filterCacheItem = new FilterCacheItem
			{
				RecordId = recDef.RecordId,
				FilterExpression = filterExpression,
				HasFilter = !string.IsNullOrEmpty(filterExpression)
			};
			filterCacheItem.ChildrenItems = recDef.ChildrenRecords
				.Select(childDef => CreateTransformCache(childDef))
				.Where(cacheItem => cacheItem.HasFilter || cacheItem.HasChildren)
				.ToDictionary(k => k.RecordId, i => i);
			filterCacheItem.HasChildren = filterCacheItem.ChildrenItems.Count > 0;

			return filterCacheItem;
		}

		void WriteTrace(string message)
		{
			_auditController.WriteTrace(_tfmId, Pelrobex.Log.TraceType.PlainText, Pelrobex.Log.TraceLevel.Trace, "TransformFilter", message);
		}

		#region IDisposable Support
		private bool _disposedValue = false;

		/// <summary>
		/// A node of the pruned tree; HasChildren is set only after ChildrenItems has been pruned.
		/// </summary>
		class FilterCacheItem
		{
			public string RecordId { get; set; }
			public bool HasFilter { get; set; }
			public string FilterExpression { get; set; }

			public bool HasChildren { get; set; }
			public Dictionary<string, FilterCacheItem> ChildrenItems { get; set; }
		}

		/// <summary>
		/// Disposes the evaluator at most once; later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					_vbScriptEvaluator.Dispose();
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
