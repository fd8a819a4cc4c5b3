/*
 * Runs a job's transforms as a tree. Top-level transforms, those with an empty parent id, run in
 * priority order, and each transform's output data becomes the input of its children. Each
 * transform runs through a controller from the factory and is audited and signalled when it ends.
 * Two flags shared across the run, an empty filter result and whether any transform with a type
 * value below 100 ran, decide the final job event and whether an audit report is sent. When a
 * transform has more than one child outside design mode, its data is written to disk and each
 * child reads its own copy; that folder is deleted when the run ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Pelrobex.Data.Transform.Audit;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform
{
	public class TransformCoordinator : ITransformCoordinator
	{
		private readonly ITransformAuditController _auditController;
		private readonly IAuditReportManager _auditReportManager;
		private readonly ISession _session;
		private readonly ITransformControllerFactory _controllerFactory;
		private readonly ITransformEventSignaller _eventSignaller;
		/// <summary>
		/// Created lazily on the first persist or retrieve; it stays null if no transform had more
		/// than one child.
		/// </summary>
		private TransformCoordinatorDataPersister _coordinatorPersister;
		/// <summary>
		/// Set when a filter leaves no data and continue-no-data is off. Once set, it is never
		/// cleared for the rest of the run.
		/// </summary>
		private bool _emptyDataSet;
		/// <summary>
		/// Turns true once any transform with a numeric type below 100 has run, and never turns
		/// back to false.
		/// </summary>
		private bool _hasNonProcessedTaskTransform;
		private JobDefinition.JobDefinition _jobDef;
		private eJobSendAuditReport _sendAuditReport;
		private bool _continueNoData;
		private bool _writeDebug;
		private ConfigurationServices _configurationServices;

		public TransformCoordinator(ISession session, ITransformControllerFactory controllerFactory, ITransformAuditController auditController, 
			IAuditReportManager auditReportManager, ConfigurationServices configurationServices, ITransformEventSignaller eventSignaller)
		{
			_eventSignaller = eventSignaller;
			_session = session;
			_jobDef = _session.JobDefinition;
			_controllerFactory = controllerFactory;
			_auditController = auditController;
			_auditReportManager = auditReportManager;
			_configurationServices = configurationServices;
			SetOptions();
		}

		private void SetOptions()
		{
			_sendAuditReport = _jobDef.JobProperties.GetProperty<eJobSendAuditReport>(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT);
			_continueNoData = _jobDef.JobProperties.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT);
			_writeDebug = _jobDef.JobProperties.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT);
		}

		#region Run Specific transform
		/// <summary>
		/// Runs one transform on an existing factory without running its children or logging job
		/// events.
		/// </summary>
		public Task ExecuteTransformAsync(TransactionFactory factory, TransformDefinition inputDefinition, CancellationToken cancellationToken)
		{
			return RunTransformAsync(factory, inputDefinition, cancellationToken);
		}
		#endregion

		/// <summary>
		/// Cancellation signals a cancelled run and rethrows, with no failure log and no audit
		/// report. Other failures log a failure, signal it, and send the report unless reporting is
		/// set to never. The finally clause deletes any persisted data folder in every case.
		/// </summary>
		public async Task ProcessAsync(CancellationToken cancellationToken)
		{
			try
			{
				LogJobEvent(eJobEvent.eJobEventStart);
				_eventSignaller.OnRunStarted(_jobDef.JobId, _session.Instance);
				foreach (var tfmDef in TransformsInPriority(_jobDef.TransformsByParent(string.Empty)))
				{
					await RunTransformStreamAsync(tfmDef, null, cancellationToken);
				}
				LogJobEvent(!_emptyDataSet ? eJobEvent.eJobEventSucessEnd : eJobEvent.eJobEventNoData);
				// Reporting is either always, or when-data, which needs data and at least one
				// transform with a type below 100. Other settings send no report on success.
				if (_sendAuditReport == eJobSendAuditReport.eSendAlways ||
				    (_sendAuditReport == eJobSendAuditReport.eSendWhenData && !_emptyDataSet && _hasNonProcessedTaskTransform))
				{
					SendAuditReport();
				}
				_session.LogJobSuccess();
				_eventSignaller.OnRunEnded(_jobDef.JobId, _session.Instance, _emptyDataSet ? RunOutcome.NoData : RunOutcome.Success);
			}
			catch (OperationCanceledException)
			{
				_eventSignaller.OnRunEnded(_jobDef.JobId, _session.Instance, RunOutcome.Cancelled);
				throw;
			}
			catch (Exception ex)
			{
				LogJobEvent(eJobEvent.eJobEventFailureEnd, ex);
				_eventSignaller.OnRunEnded(_jobDef.JobId, _session.Instance, RunOutcome.Failed);
				if (_sendAuditReport != eJobSendAuditReport.eSendNever)
				{
					SendAuditReport();
				}
				throw;
			}
			finally
			{
				_coordinatorPersister?.Close();
			}
		}


		#region Private Helpers
		/// <summary>
		/// A top-level transform starts from its own definition's data, while a child starts from
		/// its parent's data. A filter that empties the data stops its branch unless
		/// continue-no-data is set. Later siblings and top-level transforms still run.
		/// </summary>
		private async Task RunTransformStreamAsync(TransformDefinition tfmDef, TransactionFactory parentFactory, CancellationToken cancellationToken)
		{
			try
			{
				var currentFactory = parentFactory == null ?
				   new TransactionFactory(tfmDef, _configurationServices) :
				   new TransactionFactory(tfmDef, parentFactory.Data, _configurationServices);

				await RunTransformAsync(currentFactory, parentFactory?.TransformDefinition, cancellationToken);
				var isFilter = tfmDef.TransformType == TransformTypes.eFilter;
				var dataSetEmpty = IsEmpty(currentFactory);
				if (isFilter && !_continueNoData && dataSetEmpty)
				{
					_emptyDataSet = true;
					return;
				}

				var childrenTransforms = tfmDef.ChildrenTransforms;
				var childrenCount = childrenTransforms.Count;
				if (childrenCount == 0)
				{
					return;
				}
				// Copies are made only when several children would work on the same output. A
				// single child uses the data directly, and design mode never writes copies.
				bool shouldPersistData = !_session.DesignMode && childrenCount > 1;
				if (shouldPersistData)
				{
					PersistData(currentFactory);
				}
				var currentChildIteration = 0;
				foreach (var tfmInputDef in TransformsInPriority(childrenTransforms))
				{
					if (shouldPersistData)
					{
						// The counter is incremented before the test, so every child, the first
						// one included, gets a fresh copy read from disk.
						if (++currentChildIteration >= 1)
						{
							currentFactory = new TransactionFactory(tfmDef, RetrieveDataCopy(tfmDef), _configurationServices);
						}
					}
					await RunTransformStreamAsync(tfmInputDef, currentFactory, cancellationToken);
				}
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception)
			{
				// With the continue failure action, a failed branch is dropped and its siblings go
				// on. Cancellation is rethrown above this, so it always propagates.
				if (_jobDef.TransformFailAction == eTransformFailure.eTransformFailureContinue)
				{
					return;
				}
				throw;
			}
		}

		/// <summary>
		/// Summaries and the end signal come only after a successful run. On any failure an audit
		/// entry is written with the exception type name as its code, and the exception is
		/// rethrown. The controller is disposed in every case when it is IDisposable.
		/// </summary>
		private async Task RunTransformAsync(TransactionFactory factory, TransformDefinition inputDefinition, CancellationToken cancellationToken)
		{
			var tfmDef = factory.TransformDefinition;
			ITransformController transformController = null;
			try
			{
				cancellationToken.ThrowIfCancellationRequested();
				_hasNonProcessedTaskTransform = _hasNonProcessedTaskTransform || (int)tfmDef.TransformType < 100;
				if (_auditController is TransformAuditController)
				{
					((TransformAuditController)_auditController).AddTransformAuditDefinition(tfmDef);
				}
				transformController = _controllerFactory.Get(tfmDef.TransformType, inputDefinition, factory, _session.DesignMode);
				if (tfmDef.AuditDefinition.LogStart)
				{
					LogTransformEvent(tfmDef, eTransformEvent.eTransformEventStart);
				}
				await transformController.ProcessAsync(cancellationToken);
				if (tfmDef.AuditDefinition.LogEnd)
				{
					LogTransformEvent(tfmDef, eTransformEvent.eTransformEventEnd);
				}
				AddTransformSummaries(factory);
				SignalTransformEnd(tfmDef);
			}
			catch (Exception ex)
			{
				var errorMsg = string.Format(TransformRsrc.TFM_COORD_TFM_ERROR, tfmDef.TransformId, Environment.NewLine, ex.Message);
				LogAuditEntry(tfmDef, ex.GetType().Name, errorMsg);
				throw;
			}
			finally
			{
				(transformController as IDisposable)?.Dispose();
			}
		}

		/// <summary>
		/// OrderBy is stable, so transforms with equal priority keep their definition order.
		/// </summary>
		private IOrderedEnumerable<TransformDefinition> TransformsInPriority(IEnumerable<TransformDefinition> transforms)
		{
			return transforms.OrderBy(i => i.Priority);
		}

		/// <summary>
		/// A new iterator starts at the beginning, so EOF means the factory holds no records.
		/// </summary>
		private bool IsEmpty(TransactionFactory factory)
		{
			return factory.CreateTransactionIterator().EOF;
		}

		private void AddTransformSummaries(TransactionFactory factory)
		{
			if (_auditController is TransformAuditController)
			{
				((TransformAuditController)_auditController).AddTransformSummaries(factory);
			}
		}

		/// <summary>
		/// Signals the transform's end with its audit counters, per record and in total.
		/// </summary>
		private void SignalTransformEnd(TransformDefinition tfmDef)
		{
			// The totals passed on are sums over the records; for example, two records with 3 and
			// 4 processed give 7.
			var metrics = tfmDef.TransformRecords().Select(recDef => new RecordEventMetrics
			{
				RecordId = recDef.RecordId,
				Processed = _auditController.GetEventCount(tfmDef.TransformId, recDef.RecordId, AuditEventType.eEventOnProcess),
				Inserted = _auditController.GetEventCount(tfmDef.TransformId, recDef.RecordId, AuditEventType.eEventOnInsert),
				Updated = _auditController.GetEventCount(tfmDef.TransformId, recDef.RecordId, AuditEventType.eEventOnUpdate),
				Deleted = _auditController.GetEventCount(tfmDef.TransformId, recDef.RecordId, AuditEventType.eEventOnDelete),
				Errors = _auditController.GetEventCount(tfmDef.TransformId, recDef.RecordId, AuditEventType.eEventError)
			}).ToList();
			_eventSignaller.OnTransformEnd(_jobDef.JobId, _session.Instance, tfmDef.TransformId, (short)tfmDef.TransformType,
				(short)tfmDef.AuditDefinition.ErrorAction, metrics.Sum(m => m.Processed), metrics.Sum(m => m.Inserted),
				metrics.Sum(m => m.Updated), metrics.Sum(m => m.Deleted), metrics.Sum(m => m.Errors), metrics);
		}

		/// <summary>
		/// Sums the warning event counts for every record of every transform in the job. This sum
		/// is the count SendAuditReport passes to the report.
		/// </summary>
		public int ErrorCount()
		{
			return _jobDef.Transforms.SelectMany(tfmDef => tfmDef.TransformRecords()).Sum(recDef => _auditController.GetEventCount(recDef.TransformDefinition.TransformId, recDef.RecordId, AuditEventType.eEventWarning));
		}

		private void SendAuditReport()
		{
			var warningCount = ErrorCount();
			_auditReportManager.GeneratorAuditReport(warningCount);
		}

		private void LogJobEvent(eJobEvent jobEvent, Exception ex = null)
		{
			// ResultCode is the exception's type name, or null when no exception is given.
			var errEntry = new ErrorEntry { ProcessId = _jobDef.JobId, Source = "TransformCoordinator", ResultCode = ex?.GetType().Name };
			switch (jobEvent)
			{
				case eJobEvent.eJobEventStart:
					errEntry.LogType = LogEntryType.JobStart;
					errEntry.ErrorReason = TransformRsrc.TFM_COORD_JOB_START_EVENT_MSG;
					break;
				case eJobEvent.eJobEventSucessEnd:
					errEntry.LogType = LogEntryType.JobComplete;
					errEntry.ErrorReason = TransformRsrc.TFM_COORD_JOB_END_EVENT_MSG;
					break;
				case eJobEvent.eJobEventFailureEnd:
					errEntry.LogType = LogEntryType.JobComplete;
					errEntry.ErrorReason = string.Format(TransformRsrc.TFM_COORD_JOB_FAILURE_MSG, _jobDef.JobId);
					break;
				case eJobEvent.eJobEventNoData:
					errEntry.LogType = LogEntryType.JobComplete;
					errEntry.ErrorReason = string.Format(TransformRsrc.TFM_COORD_JOB_EXIT_NO_DATA_MSG, TransformRsrc.TFM_COORD_JOB_EXIT_NO_AUDIT_MSG);
					break;
			}
			_auditController.WriteAuditLog(errEntry);
		}

		private void LogTransformEvent(TransformDefinition tfmDef, eTransformEvent eTransformEventStart)
		{
			var summary = string.Empty;
			switch (eTransformEventStart)
			{
				case eTransformEvent.eTransformEventStart:
					summary = string.Format(TransformRsrc.TFM_COORD_TFM_START, tfmDef.TransformId);
					break;
				case eTransformEvent.eTransformEventEnd:
					summary = string.Format(TransformRsrc.TFM_COORD_TFM_END, tfmDef.TransformId);
					break;
			}
			// "-1" is the result code written for both start and end entries.
			LogAuditEntry(tfmDef, "-1", summary);
		}

		private void LogAuditEntry(TransformDefinition tfmDef, string errorCode, string errorMessage)
		{
			var errEntry = new ErrorEntry {
				ProcessId = _jobDef.JobId,
				TransformId = tfmDef.TransformId,
				Source = "TransformCoordinator",
				ResultCode = errorCode,
				ErrorReason = errorMessage
			};
			_auditController.WriteAuditLog(errEntry);
		}

		private void OutputTransform(TransactionFactory factory)
		{
			factory.Data.Save(GenerateDebugPath(factory.TransformDefinition.TransformId, true));
		}
		/// <summary>
		/// For job "J1" and transform "T2", data gives "Data-J1-T2.xml" under the configured debug
		/// path, and metadata gives "MetaData-J1-T2.xml".
		/// </summary>
		private string GenerateDebugPath(string transformId, bool isDataPath)
		{
			var dataPath = isDataPath ? "Data" : "MetaData";
			var fileName = dataPath + "-" + _jobDef.JobId + "-" + transformId + ".xml";
			return _configurationServices.FileSystem.Path.Combine(_configurationServices.ConfigurationProvider.DebugPath, fileName);
		}

		private XmlDocument RetrieveDataCopy(TransformDefinition tfmDef)
		{
			_coordinatorPersister = _coordinatorPersister ?? new TransformCoordinatorDataPersister(_jobDef, _session.Instance, _configurationServices);
			return _coordinatorPersister.RetrieveDataCopy(tfmDef);
		}

		private void PersistData(TransactionFactory factory)
		{
			_coordinatorPersister = _coordinatorPersister ?? new TransformCoordinatorDataPersister(_jobDef, _session.Instance, _configurationServices);
			_coordinatorPersister.PersistData(factory);
		}
		#endregion
	}

	#region TransformCoordinator Class Declerations
	/// <summary>
	/// Holds one file per persisted transform in a folder named "{JobId}-{instance}" under the
	/// debug path. For job J1 and instance 42 that is DebugPath/J1-42/Data-T2.xml. The map from
	/// transform id to file exists only after the first PersistData.
	/// </summary>
	internal class TransformCoordinatorDataPersister
	{
		private Dictionary<string, string> _persistedData;
		private readonly JobDefinition.JobDefinition _jobDef;
		private readonly long _instanceId;
		private ConfigurationServices _configurationServices;
		private readonly IFileSystem _fileSystem;
		private readonly Utils.Model.IConfigurationProvider _configurationProvider;

		public TransformCoordinatorDataPersister(JobDefinition.JobDefinition jobDef, long instanceId, ConfigurationServices configurationServices)
		{
			_jobDef = jobDef;
			_instanceId = instanceId;
			_fileSystem = configurationServices.FileSystem;
			_configurationProvider = configurationServices.ConfigurationProvider;
			_configurationServices = configurationServices;
		}

		public string InstancedFolder => _fileSystem.Path.Combine(_configurationProvider.DebugPath, $@"{_jobDef.JobId}-{_instanceId}");

		#region Methods
		/// <summary>
		/// Throws the persister exception when nothing was persisted for this transform id. Each
		/// call loads a new document, so children never share one. With XmlResolver set to null,
		/// external resources are not resolved while loading.
		/// </summary>
		public XmlDocument RetrieveDataCopy(TransformDefinition tfmDef)
		{
			var xmlFile = string.Empty;
			Utils.ExceptionExtensions.Check<TransformCoordinatorPersisterException>(_persistedData != null && _persistedData.TryGetValue(tfmDef.TransformId, out xmlFile), TransformRsrc.TFM_COORD_CACHE_TFM_NOT_EXISTS, tfmDef.TransformId);
			var newXmlDoc = new XmlDocument { XmlResolver = null };
			using (var fs = _fileSystem.FileStream.New(xmlFile, FileMode.OpenOrCreate))
			{
				newXmlDoc.Load(fs);
			}
			return newXmlDoc;
		}

		/// <summary>
		/// Dictionary.Add throws if the same transform id is persisted twice in one run.
		/// FileMode.Create overwrites any file already at that path.
		/// </summary>
		public void PersistData(TransactionFactory factory)
		{
			_persistedData = _persistedData ?? new Dictionary<string, string>();
			var path = CreateInstancedCacheFolder(factory.TransformDefinition.TransformId);
			_persistedData.Add(factory.TransformDefinition.TransformId, path);
			using (var fs = _fileSystem.FileStream.New(path, FileMode.Create))
			using (var writer = System.Xml.XmlWriter.Create(fs))
			{
				factory.Data.WriteTo(writer);
			}
		}

		/// <summary>
		/// Deletes the whole instance folder with every persisted file in it.
		/// </summary>
		public void Close()
		{
			_fileSystem.Directory.Delete(InstancedFolder, true);
		}

		private string CreateInstancedCacheFolder(string transformId)
		{
			var instancedFolder = InstancedFolder;
			_fileSystem.Directory.CreateDirectory(instancedFolder);
			return _fileSystem.Path.Combine(instancedFolder, @"Data-" + transformId + ".xml");
		}
		#endregion
	}

	[Serializable]
	internal class TransformCoordinatorPersisterException : Exception
	{
		public TransformCoordinatorPersisterException(string message) : base(message)
		{
		}

		public TransformCoordinatorPersisterException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Serialization constructor, which goes with the Serializable attribute.
		/// </summary>
		protected TransformCoordinatorPersisterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
	#endregion
}
