/*
 * Runs a transform over XML data for COM clients. CreateController loads the definition and data
 * and sets up the shared state. Process then runs one custom connector transform per system
 * connector id, TransformedData returns the document, and Close releases everything. Process and
 * TransformedData rely on fields that CreateController sets, so it must be called first. The same
 * XmlDocument backs the TransactionFactory, the dynamic company selector and the default iterator.
 * A session is bound in CreateController when the builder is thread-static, unbound in the finally
 * block of Process under the same condition, and unbound unconditionally in Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

using Pelrobex.Connectors;
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Reflection;
using Pelrobex.Log;

namespace Pelrobex.Data.Interop
{
    [Guid("4D003C81-5205-4caf-8C79-505B6E7028A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ITransformInterop
    {
        void CreateController(string jobId, int instance, string transformDefinition, string data, bool testMode, string uniqueClientId);
        void Process();
        string TransformedData();
        void Close();
    }

    [Guid("F05F5DAC-F405-4e61-A697-4C68E65A3985")]
    [ProgId("PelrobexDataTfm.TransformInterop")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class TransformInterop : ITransformInterop
    {

        #region « Declarations »

        /// <summary>
        /// Holds either the TransformAuditController made by CreateController or a controller set
        /// through SetAuditProxy; summaries are added only for the concrete type.
        /// </summary>
        private ITransformAuditController _auditController;
        private ISessionBuilder _builder;
        private DynamicCompanySelector _dynCompanySelector;
        private string _jobId;
        private bool _testMode;
        private TransactionFactory _transactionFactory;
        private TransformDefinition _transformDef;
        private int _instanceId;
        private XmlDocument _xmlDocument;
        
        #endregion

        #region « ITransformInterop Implementation »

        void ITransformInterop.CreateController(string jobId, int instance, string transformDefinition, string data, bool testMode, string uniqueClientId)
        {
            try
            {
                _jobId = jobId;
                _instanceId = instance;
                _testMode = testMode;
                AssemblyResolver.InitialiseAssemblyResolver();
                OpenSessionBuilderFactory();
                _transformDef = new TransformDefinition(transformDefinition);
                _xmlDocument = new XmlDocument();
                // Outside test mode, data is whatever XmlDocument.Load can open, such as a file
                // path; in test mode, data is the XML text itself.
                if (!_testMode)
                {
                    _xmlDocument.Load(data);
                }
                else
                {
                    _xmlDocument.LoadXml(data);
                }

                _transactionFactory = new TransactionFactory(_transformDef, _xmlDocument);
                _dynCompanySelector = new DynamicCompanySelector(_transactionFactory);

                // An audit controller already set through SetAuditProxy is kept, and in that case
                // no audit definition is added to it.
                if (_auditController == null)
                {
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
            ITransformProcess transformer = null;

            try
            {

                eTransformErrorAction errorAction = GetErrorAction();
                eERPUpdateOperation updateOperation = GetUpdateOperation();
                TransactionIterator iterator = null;

                List<string> ids = new List<string>();

                // With dynamic company on, the ids come from the data. Otherwise the single system
                // connector id option is used, so the loop runs once. An empty id list means no
                // transformer is created; only the summaries step and the finally block run.
                bool dynCompanySelector = _dynCompanySelector.SupportsDynamicCompany;

                if (dynCompanySelector)
                {
                    ids = _dynCompanySelector.DynamicCompanyIds;
                }
                else
                {
                    ids.Add(_transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT));
                }

                foreach (string id in ids)
                {

                    // The system is looked up before the iterator is built, so an unknown id stops
                    // the loop with SystemConnectorLoadException before any work for that id.
                    SystemConnectorDTO system = GetSystem(id);

                    if (dynCompanySelector)
                    {
                        iterator = _dynCompanySelector.CreateIterator(id);
                    }
                    else
                    {
                        iterator = CreateIterator(_xmlDocument, _transformDef);
                    }

                    // A new transformer is created per id; the previous one is disposed first,
                    // and the last one is disposed in the finally block.
                    if (transformer is IDisposable)
                    {
                        ((IDisposable)transformer).Dispose();
                    }
                    transformer = null;
                    // Each id's own SystemConnectorDTO supplies the assembly, so the connector is
                    // loaded anew for every id.
                    transformer = CreateTransforrmObject(system.Assembly);

                    // Every transformer gets the same definition, error action, update operation
                    // and audit controller; only the iterator and the system differ per id.
                    transformer.Initialise(_transformDef, iterator, _testMode, errorAction, updateOperation, system, _auditController);
                    transformer.Process();
                }

                // Summaries are taken from the transaction factory once, after all ids are
                // processed. They are skipped when the audit controller is any other
                // ITransformAuditController.
                if (_auditController is TransformAuditController)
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
                if (transformer != null && transformer is IDisposable)
                {
                    ((IDisposable)transformer).Dispose();
                    transformer = null;
                }

                // The unbinding sits in finally so the thread-static session is released whether
                // the loop finishes or throws.
                if (_builder is ThreadStaticSessionBuilder)
                {
                    ThreadStaticSessionBuilder.UnbindSession();
                }
            }

        }

        string ITransformInterop.TransformedData()
        {

            // Outside test mode, the document is saved unformatted as UTF-8 to a temp file from
            // FileUtil.GetTempFileName in the instance cache folder, and the path is returned. For
            // job J1, instance 2, that folder is J1-2 under the debug path. Test mode returns the
            // XML text itself.
            if (!_testMode)
            {
                string cacheFolder = CreateInstancedCacheFolder();
                string tempFile = FileUtil.GetTempFileName(cacheFolder, "IMRES");

                XmlTextWriter writer = new XmlTextWriter(tempFile, Encoding.UTF8);
                writer.Formatting = Formatting.None;
                _xmlDocument.Save(writer);
                writer.Close();
                return tempFile;
            }
            else
            {
                return _xmlDocument.OuterXml;
            }
        }

        /// <summary>
        /// Unbinds the thread-static session without checking the builder type and clears the
        /// shared references. It then waits for pending finalizers before forcing a collection.
        /// </summary>
        void ITransformInterop.Close()
        {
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

        #endregion

        #region « Methods »

        /// <summary>
        /// This is here for the developers need to check in a VBScript module
        /// </summary>
        /// <param name="message">The message to be written to the file</param>
        private void WriteDebug(string message)
        {
            System.String logFile = System.IO.Path.Combine(ConfigurationUtil.DebugPath(), "Pelrobex.Data.Interop.LoadDebug.log");
            System.IO.File.AppendAllText(logFile, System.DateTime.Now.ToString() + " - " + message + System.Environment.NewLine);
        }

        /// <summary>
        /// Creates a cache folder for the instance of the transform
        /// </summary>
        /// <returns>The physical path to the instanced cache</returns>
        private string CreateInstancedCacheFolder()
        {
            // The folder name is the job id, a hyphen and the instance number; an existing folder
            // is reused.
            string folder = _jobId + "-" + _instanceId.ToString();
            string instanceCacheFolder = System.IO.Path.Combine(ConfigurationUtil.DebugPath(), folder);

            if (!Directory.Exists(instanceCacheFolder))
            {
                Directory.CreateDirectory(instanceCacheFolder);
            }

            return instanceCacheFolder;
        }

        /// <summary>
        /// Setting the proxy before CreateController stops the default controller from being made;
        /// setting it afterwards replaces the controller that Process uses.
        /// </summary>
        public void SetAuditProxy(ITransformAuditController proxyController)
        {
            _auditController = proxyController;
        }

        /// <summary>
        /// Creates a class which implements ITransformProcess
        /// </summary>
        /// <param name="assemblyName">The assembly to be loaded</param>
        /// <returns>ITransformProcess implementation</returns>
        /// <remarks>
        /// This method creates the open object.
        /// Once closed, the calling code must destroy the object if it implements IDisposable
        /// </remarks>
        private ITransformProcess CreateTransforrmObject(string assemblyName)
        {

            // Only TransformTypes.CustomConnector is handled; any other transform type throws
            // NotSupportedException.
            TransformTypes transformer = _transformDef.TransformType;

            switch (transformer)
            {
                case TransformTypes.CustomConnector:
                    return LoadCustomConnector(assemblyName);
                default:
                    throw new NotSupportedException(string.Format(DataInteropRsrc.CONNECTOR_TYPE_NOT_SUPPORTED, _transformDef.TransformType));
            }
        }

        private ITransformProcess LoadCustomConnector(string assemblyName)
        {
            return CustomConnectorLoader.LoadTransformProcess(assemblyName);
        }

        private eTransformErrorAction GetErrorAction()
        {
            return _transformDef.AuditDefinition.ErrorAction;
        }

        private eERPUpdateOperation GetUpdateOperation()
        {
            // The option must parse as an integer, which is cast straight to eERPUpdateOperation;
            // for example, "2" gives value 2. Text such as "abc" throws FormatException naming the
            // value and the transform id.
            string updateOperation = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            int updateValue = 0;

            if (!int.TryParse(updateOperation, out updateValue))
            {
                throw new FormatException(string.Format(DataInteropRsrc.INVALID_UPDATE_OPERATION, updateOperation, _transformDef.TransformId));
            }

            return (eERPUpdateOperation)updateValue;
        }

        private SystemConnectorDTO GetSystem(string systemId)
        {
            try
            {
                // Only NoMatchingEntityException is turned into SystemConnectorLoadException, with
                // the id in its message; other exceptions pass through unchanged.
                return new SystemConnectorDTO(systemId);
            }
            catch (NoMatchingEntityException)
            {
                throw new SystemConnectorLoadException(string.Format(DataInteropRsrc.SYS_CONNECT_LOAD_EXCEPTION, systemId));
            }
        }

        private TransactionIterator CreateIterator(XmlDocument data, TransformDefinition transformDef)
        {
            return new TransactionIterator(data, transformDef);
        }

        private void OpenSessionBuilderFactory()
        {
            // An existing current builder is reused, and the session is bound only when the
            // builder in use is thread-static.
            _builder = SessionBuilderFactory.CurrentBuilder;

            if (_builder == null)
            {
                _builder = SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
            }

            if (_builder is ThreadStaticSessionBuilder)
            {
                ThreadStaticSessionBuilder.BindSession();
            }

        }

        #endregion

    }
}
