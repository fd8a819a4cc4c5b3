namespace Pelrobex.Data.Transform
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Xml;

	using Pelrobex.JobDefinition;
	using Pelrobex.Log;
	using Pelrobex.Resources;
	using Pelrobex.Utils;
	using Pelrobex.Utils.Entities;
	using Pelrobex.Utils.OM;
	using Pelrobex.Utils.Reflection;

	/// <summary>
	/// Interface definition for starting a new transformation process.
	/// </summary>
	/// <remarks>
	/// This version of the interface is intended for COM interop only.
	/// </remarks>
	[Guid("4C6F1069-3F6A-4909-B585-EABEBE19A491")]
	[ProgId("PelrobexTfmCtl.TransformCtlInterop")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class TransformControllerInterop : ITransformControllerInterop
	{
		private const string LAST_RUN_FLD = "LASTRUNDATE";

		/// <summary>
		/// Full field id for the last-run replacement value, built from the system field prefix and
		/// LASTRUNDATE.
		/// </summary>
		public static string LAST_RUN_FLD_ID { get; } = GlobalResources.TFM_SYSTEM_FLD_IDENT_FULL_PFX + LAST_RUN_FLD;

		/// <summary>
		///This variable keeps track of the audit log position and can be used when closing the object down.
		/// </summary>
		private ITransformAuditController _auditController;

		///<summary>
		///This interface takes all of the parameters and uses them to initialise a unique 
		///worker object.  The object is held by the generic IController interface.
		///</summary>
		private ITransformController _controller;

		///<summary>
		///The transformation definition object for the input data.
		///</summary>
		private TransformDefinition _inputDef;

		///<summary>
		///This flag sets the type of data we expect to use.   If true, the input and output will be
		///string data and used in the test harness.   If false, the input and output will be file
		///paths within the underlying controller layer.
		///</summary>
		private bool _testMode;

		///<summary>
		///This factory creates the transactions used by the transformation.  Since the transform is genric
		///(ie may generate analysis, system or data transactions), we need to call this method to ensure
		///that these transactions are generated in the form expected by the transformation.
		///</summary>
		private TransactionFactory _transactionFactory;

		///<summary>
		///The transformation definition object contains the configuration of the requested
		///transformation.
		///</summary>
		private TransformDefinition _transformDef;

		///<summary>
		/// The unique id of the transform job.
		///</summary>
		private string _jobId;

		///<summary>
		/// The unique id of the transform job instance.
		///</summary>
		private int _instanceId;


		/// <summary>
		/// Creates a new controller interop object.
		/// </summary>
		/// <param name="jobId">The id of the job being run.</param>
		/// <param name="instance">The id of the instance of the job being run.</param>
		/// <param name="inputDefinition">A Transform Input object containing the input header configuration.</param>
		/// <param name="transformDefinition">The transform definition containing the rules to apply.</param>
		/// <param name="data">Can be either a file path or a string containing the XML data.  Generally when used from Realbatch / Discover the file path is used - once done via other connectors the string data will be used.</param>
		/// <param name="testMode">A switch to change the underlying behaviour of the transform builder. If set true then it will receive the test XML as a string, Else it should receive a file path.</param>
		/// <remarks>
		/// The uniqueClientId should be null when the interop is not driving a job.
		/// </remarks>
		public void CreateController(string jobId, int instance, string inputDefinition, string transformDefinition, string data, bool testMode, string uniqueClientId)
		{
			//We want to tack the log function with exception handling.  The Discover version of the transform will wrap this whole function
			//in an exception handler so that only unhandled exceptions are tracked.
			try
			{
				AssemblyResolver.InitialiseAssemblyResolver();

				this._jobId = jobId;
				this._instanceId = instance;
				this._testMode = testMode;

				// The input definition is optional. When it is empty, _inputDef keeps its current
				// value, which is null on a new object, and the controller receives that value.
				if (!string.IsNullOrEmpty(inputDefinition))
				{
					this._inputDef = new TransformDefinition(inputDefinition);
				}

				this._transformDef = new TransformDefinition(transformDefinition);
				var sourceDocument = new XmlDocument();

				// Write transforms keep whitespace so the text layout of the source survives. All
				// other types drop insignificant whitespace.
				if (this._transformDef.TransformType == TransformTypes.eWrite)
				{
					sourceDocument.PreserveWhitespace = true;  //XMLStyle = all
				}
				else
				{
					sourceDocument.PreserveWhitespace = false;  //XMLStyle = leaveData
				}

				// Outside test mode, data is a path handed to Load. In test mode it is the XML
				// text itself.
				if (!this._testMode)
				{
					sourceDocument.Load(data);
				}
				else
				{
					sourceDocument.LoadXml(data);
				}

				this._transactionFactory = new TransactionFactory(this._transformDef, sourceDocument);
				// The audit controller is created once per interop object. A second
				// CreateController call reuses it and does not register the new transform
				// definition.
				if (this._auditController == null)
				{
					this._auditController = new TransformAuditController(jobId, instance, uniqueClientId, testMode);
					((TransformAuditController)this._auditController).AddTransformAuditDefinition(this._transformDef);
				}


				// The session must be bound before the transform object is built, because a Read
				// transform looks up the integration instance through the current builder in
				// GetParameters.
				OpenSessionBuilderFactory();

				this._controller = CreateTransforrmObject();
				this._controller.CreateController(this._inputDef, this._auditController, this._transactionFactory, this._testMode);

			}
			catch (Exception ex)
			{
				// The exception is logged and then rethrown with its stack intact, so the COM
				// caller still receives the original exception.
				UnhandledExceptionLogger.WriteExceptionToLog(ex);
				throw;
			}

		}

		/// <summary>
		///Runs the transformation and then adds the transform summaries to the audit log.
		///</summary>
		public void Process()
		{
			//Tack on a log function for unhandled exceptions.  (The Discover Transform will wrap this method in an exception
			//handler so that only unhandled exceptions are tracked.)
			try
			{
				_controller.Process();
                // Summaries are added only when Process returns without throwing.
                AddTransformSummaries();
			}
			catch (Exception ex)
			{
				UnhandledExceptionLogger.WriteExceptionToLog(ex);
				throw;
			}
		}

        private void AddTransformSummaries()
        {
            // Only the concrete audit controller can record summaries. Other implementations are
            // skipped.
            if (_auditController is TransformAuditController)
            {
                ((TransformAuditController)_auditController).AddTransformSummaries(_transactionFactory);
            }
        }

		/// <summary>
		/// Returns the transformed data either in xml file format or as string.
		/// </summary>
		/// <returns>The output from the transformation, either as a string or an XML file.  The file is written
		/// to the cache folder. </returns>
		public string TransformedData()
		{
			if (!_testMode)
			{
				// Outside test mode, the result is saved to a new temp file in the job-instance
				// cache folder and the path is returned. The file is not removed here.
				string tempname = FileUtil.GetTempFileName(this.CreateInstancedCacheFolder(), "IMRES");
				var xmlW = new XmlTextWriter(tempname, System.Text.Encoding.UTF8);
				xmlW.Formatting = Formatting.None;
				this._transactionFactory.Data.Save(xmlW);
				xmlW.Close();
				return tempname;
			}

			return this._transactionFactory.Data.OuterXml;
		}

		/// <summary>
		/// Returns the count of error events on the audit log over the records of the current transformation.
		/// </summary>
		/// <returns>The count of audit errors.</returns>
		public int ErrorCount()
		{
			// Sums error events for each record of this transform. A transform with no records
			// gives zero.
			return this._transformDef.TransformRecords().Sum(recDef => this._auditController.GetEventCount(this._transformDef.TransformId, recDef.RecordId, AuditEventType.eEventError));
		}

		/// <summary>
		/// Call this method to gracefully close the transformation object.
		/// </summary>
		public void Close()
		{
			// The session is unbound and the audit controller disposed before the references are
			// dropped.
			ThreadStaticSessionBuilder.UnbindSession();
			this._transactionFactory = null;
			(this._auditController as IDisposable)?.Dispose();
			this._auditController = null;
			this._controller = null;
			this._inputDef = null;
			this._transformDef = null;

			// This only applies to highly applied interop from framework
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}


		#region Private Helper Methods

		private string CreateInstancedCacheFolder()
		{
			// Example: job "J1", instance 3 gives a folder "J1-3" under the debug path.
			string folderName = this._jobId + "-" + this._instanceId;
			string newPath = System.IO.Path.Combine(ConfigurationUtil.DebugPath(), folderName);
			if (!System.IO.Directory.Exists(newPath))
			{
				System.IO.Directory.CreateDirectory(newPath);
			}

			return newPath;
		}

		private ITransformController CreateTransforrmObject()
		{
			// Only Read takes constructor arguments. Any other unlisted type throws before a
			// controller exists.
			switch (this._transformDef.TransformType)
			{
				case TransformTypes.eRead:
					return new TransformRead(GetParameters());
				case TransformTypes.eHeirarchy:
					return new TransformHierarchy();
				case TransformTypes.eFlatten:
					return new TransformFlatten();
				case TransformTypes.eSort:
					return new TransformSort();
				case TransformTypes.eTranslate:
					return new TransformTranslate();
				case TransformTypes.eWrite:
					return new TransformWrite();
				case TransformTypes.eTaskEmail:
					return new TransformTaskEmail();
				case TransformTypes.eTaskFileSystem:
					return new TransformTaskFile();
				case TransformTypes.eTaskFTP:
					return new TransformTaskFTP();
				case TransformTypes.eCustomConnector:
					return new TransformSystemConnector();
				default:
					throw new NotImplementedException();
			}
		}

		private List<TransformTaskFieldReplacement> GetParameters()
		{
			IntegrationInstance instance = HibernateQuery.Retrieve<IntegrationInstance>(SessionBuilderFactory.CurrentBuilder, this._jobId);
			List<TransformTaskFieldReplacement> parameters = new List<TransformTaskFieldReplacement>()
			{
				new TransformTaskFieldReplacement()
				{
					IsCustomReplacement = true,
					FieldId = LAST_RUN_FLD_ID,
					Value = instance.LastRunDate == (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue ? DateTime.Now : instance.LastRunDate
				}
			};

			return parameters;
		}

		private static void OpenSessionBuilderFactory()
		{
			// A builder is created only when none exists, but the session is bound on every call.
			if (SessionBuilderFactory.CurrentBuilder == null)
			{
				SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
			}

			ThreadStaticSessionBuilder.BindSession();
		}

		#endregion
	}
}
