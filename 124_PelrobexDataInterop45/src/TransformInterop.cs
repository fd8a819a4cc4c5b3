using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.Resources;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Connectors.Resources;
using System.Collections.Generic;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Interop45
{
	/// <summary>
	/// Provides transformation services to data instances based upon previous sucessful transformations
	/// </summary>
	[Guid("A91B3054-1A36-4FF2-B9ED-F9234BFCFB91")]
	[ProgId("PelrobexDataTfm45.TransformInterop")]
    [ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class TransformInterop : ITransformInterop
	{
        #region Development properties
        private ITransformAuditController _auditController;
		private ISessionBuilder _builder;
		private DynamicCompanySelector _dynCompanySelector;
		private bool _testMode;
		private TransactionFactory _transactionFactory;
		private TransformDefinition _transformDef;
		private XmlDocument _xmlDocument;
        private string _jobId;
        private int _instanceId;
		#endregion

        /// <summary>
        /// Must run before Process, TransformedData or Close; it sets up the document, factory,
        /// selector and audit controller they use.
        /// </summary>
        void ITransformInterop.CreateController(string jobId, int instance, string transformDefinition, string data, bool testMode, string uniqueClientId)
		{
            try
            {
                _jobId = jobId;
                _instanceId = instance;
                _testMode = testMode;

                // The resolver and session are set up before the definition is parsed and
                // connectors are loaded.
                AssemblyResolver.InitialiseAssemblyResolver();
                this.OpenSessionBuilderFactory();

                // Create a definition from the XML...

                _transformDef = new TransformDefinition(transformDefinition);
                _xmlDocument = new XmlDocument();

                // Load the data...

                if (!_testMode)
                {
                    // In production data is a file path; in test mode it is the XML text itself.
                    _xmlDocument.Load(data);
                }

                else
                {
                    _xmlDocument.LoadXml(data);
                }

                // Transaction Factory to wrap access to XML doc...

                _transactionFactory = new TransactionFactory(_transformDef, _xmlDocument);
                // Built after the factory because it reads the dynamic company option from the
                // factory's definition.
                _dynCompanySelector = new DynamicCompanySelector(_transactionFactory);

                // Instantiate the audit controller, but only if a controller has not already been supplied
                // as a proxy...

                if (_auditController == null)
                {
                    // A controller given earlier through SetAuditProxy is kept, so SetAuditProxy
                    // must be called before CreateController to take effect.
                    _auditController = new TransformAuditController(jobId, instance, uniqueClientId);
                    ((TransformAuditController)_auditController).AddTransformAuditDefinition(_transformDef);
                }
            }

            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }
		}

		void ITransformInterop.Process()
		{
			ITransformProcess process = null;

			try
			{
                // Both options are read before any system runs, so a bad update operation fails
                // the job before any connector is loaded.
                eTransformErrorAction errorAction = this.GetErrorAction();
                eERPUpdateOperation updateOperation = this.GetUpdateOperation();

                TransactionIterator dataIterator = null;

                // DynamicCompany Support

                List<string> systemConnectorIds = new List<string>();
                bool supportsDynamic = _dynCompanySelector.SupportsDynamicCompany;

                if (supportsDynamic)
                {
                    // When dynamic company is on but no transaction holds a company id, the loop
                    // runs no systems and no connector is called.
                    systemConnectorIds = _dynCompanySelector.DynamicCompanyIds;
                }
                    
                else
                {
                    // Without dynamic company the list holds exactly one id, taken from the
                    // options.
                    systemConnectorIds.Add(_transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT));
                }

                // Iterate through the Dynamic ERP Systems ...

                foreach (string systemConnectorId in systemConnectorIds)
                {
                    // Extract the option from the transformDefinition...

                    SystemConnectorDTO system = this.GetSystem(systemConnectorId);

                    // In dynamic mode each system sees only its own transactions; otherwise one
                    // iterator walks the whole document.
                    if (supportsDynamic)
                    {
                        dataIterator = _dynCompanySelector.CreateIterator(systemConnectorId);
                    }

                    else
                    {
                        // Create an iterator to walk the document...

                        dataIterator = this.CreateIterator(_xmlDocument, _transformDef);
                    }
                    // Create the transformation...

                    if (process is IDisposable)
                    {
                        ((IDisposable)process).Dispose();
                    }
                    process = null;
                    process = this.CreateTransforrmObject(system.Assembly);

                    // Initialse the transfrom process / object...

                    process.Initialise(_transformDef, dataIterator, _testMode, errorAction, updateOperation, system, _auditController);

                    // Execute TransformProcess...

                    process.Process();
                }

                // Add the Transformation Summaries to the Audit Controller...

                var ac = _auditController as TransformAuditController;

                // Summaries are added only for the built-in controller; a proxy controller
                // supplied through SetAuditProxy is left to its owner.
                if (ac != null)
                {
                    ((TransformAuditController)_auditController).AddTransformSummaries(_transactionFactory);
                }
            }

            catch (Exception ex)
            {
                UnhandledExceptionLogger.WriteExceptionToLog(ex);
                throw;
            }

            finally
            {
                // Only the process from the last loop pass is left to dispose here; earlier
                // passes were disposed in the loop.
                if (process != null && process is IDisposable)
                {
                    ((IDisposable)process).Dispose();
                    process = null;
                }

                // The session is unbound after every Process call, success or failure, matching
                // the bind done in CreateController.
                if (_builder is ThreadStaticSessionBuilder)
                {
                    ThreadStaticSessionBuilder.UnbindSession();
                }
            }
		}

		string ITransformInterop.TransformedData()
		{
			if (!_testMode)
			{
				string cacheFolder = this.CreateInstancedCacheFolder();
				// The file goes in a folder named by job and instance, so repeated runs of one
				// instance share that folder.
				string tempFileName = FileUtil.GetTempFileName(cacheFolder, "IMRES");
				XmlTextWriter writer = new XmlTextWriter(tempFileName, Encoding.UTF8);
				// Written without indentation so no whitespace is added to the saved data.
				writer.Formatting = Formatting.None;
				_xmlDocument.Save(writer);
				writer.Close();
				// Returns a file path in production and the XML text in test mode, mirroring how
				// CreateController read the data.
				return tempFileName;
			}

			else
			{
				//Return the transformed Data when in Test Mode
				return _xmlDocument.OuterXml;
			}
		}

		void ITransformInterop.Close()
		{
			// Unbinds again even if Process already did; then drops all state, so CreateController
			// must run before this instance is used again.
			ThreadStaticSessionBuilder.UnbindSession();
			_transactionFactory = null;
			_auditController = null;
			_builder = null;
			_dynCompanySelector = null;
			_transformDef = null;
			_xmlDocument = null;
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		#region Private member functions

        /// <summary>
        /// Creates a unique folder for all instanced data within Job - added to allow easier cleanup when instance part of retry as opposed to normal run.
        /// </summary>
        /// <returns>The path to the unique instanced cache</returns>
        private string CreateInstancedCacheFolder()
        {
            // Folder name is jobId-instance, e.g. job "J7" instance 3 gives "J7-3" under the debug
            // path.
            var instance = _jobId + "-" + _instanceId.ToString();
            var path = Path.Combine(ConfigurationUtil.DebugPath(), instance);

            // Confirm unique folder exists
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

		/// <summary>
		/// Other transform processes can use this interop as a proxy, and supply their
		/// own 'local' audit controller which they can use to collate all error messages
		/// as part of the current transformation.
		/// </summary>
		/// <param name="proxyController">The audit controller to use</param>
		public void SetAuditProxy(ITransformAuditController proxyController)
		{
			// Takes effect only if called before CreateController, which creates a controller only
			// when none is set.
			_auditController = proxyController;
		}

		/// <summary>
		/// Create a transformation process using the assemblyName supplied in the
		/// transformDef
		/// </summary>
        /// <param name="assemblyName">The assembly name of the transform process to create</param>
		/// <returns>A new transformation process object</returns>
		private ITransformProcess CreateTransforrmObject(string assemblyName)
		{
			TransformTypes transformType = _transformDef.TransformType;

			// Only the custom callout type can be processed; any other type throws
			// NotSupportedException.
			switch(transformType)
			{
				case TransformTypes.IE_CUSTOMCALLOUT:
				{
					return this.LoadCustomConnector(assemblyName);
				}

				default:
				{
					throw new NotSupportedException(string.Format(DataInteropRsrc.CONNECTOR_TYPE_NOT_SUPPORTED,_transformDef.TransformType));
				}
			}
		}

        /// <summary>
        /// Attempt to load the supplied connector using the assemblyName supplied with options
        /// </summary>
        /// <param name="assemblyName">The assembly name of the ERP Connector to load</param>
        /// <returns>Initialised ERPConnector</returns>
        private ITransformProcess LoadCustomConnector(string assemblyName)
		{
            return CustomConnectorLoader.LoadTransformProcess(assemblyName);
		}

		/// <summary>
		/// Returns the error action definition from the transform definition
		/// </summary>
		/// <returns>The error action to be applied during transformation process</returns>
		private eTransformErrorAction GetErrorAction()
		{
			return _transformDef.AuditDefinition.ErrorAction;
		}

		/// <summary>
		/// Gets the update operation from the definition.
		/// </summary>
		/// <returns>Returns the update operation</returns>
        private eERPUpdateOperation GetUpdateOperation()
		{
			// Check the update operation is valid....

			string updateOperation = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
			int operation = 0;
			
			// The option must be an integer; any integer is cast, including ones with no named
			// eERPUpdateOperation value.
			if(!int.TryParse(updateOperation,out operation))
			{
				throw new FormatException(string.Format(DataInteropRsrc.INVALID_UPDATE_OPERATION,updateOperation,_transformDef.TransformId));
			}

            return (eERPUpdateOperation)operation;
		}

		/// <summary>
		/// Load the system using the supplied system id
		/// </summary>
		/// <returns>The system as defined by the system id</returns>
		private SystemConnectorDTO GetSystem(string systemId)
		{
			try
			{
				return new SystemConnectorDTO(systemId);
			}

			catch (NoMatchingEntityException)
			{
				// An unknown system id is reported as a load failure naming the id; the original
				// lookup exception is not attached.
				throw new SystemConnectorLoadException(string.Format(DataInteropRsrc.SYS_CONNECT_LOAD_EXCEPTION , systemId));
			}
		}

		/// <summary>
		/// Create an iterator for the supplied document
		/// </summary>
		/// <param name="data">The document to attach the iterator to</param>
		/// <returns>A new data iterator</returns>
		private TransactionIterator CreateIterator(XmlDocument data,TransformDefinition transformDef)
		{
			return new TransactionIterator(data,transformDef);
		}

		/// <summary>
		/// Opens a Session Builder Factory
		/// </summary>
		private void OpenSessionBuilderFactory()
		{
            // An existing builder is reused; a new thread-static builder is created only when none
            // is current.
            _builder = (SessionBuilderFactory.CurrentBuilder != null)
                ? SessionBuilderFactory.CurrentBuilder
                : SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);

			// Only thread-static builders are bound here, and Process and Close unbind only that
			// kind.
			if (_builder is ThreadStaticSessionBuilder)
			{
				ThreadStaticSessionBuilder.BindSession();
			}
		}
		#endregion
	}
}
