/*
 * Runs one Sage 50 import for a transform job. Construction sets up assembly resolution for the
 * interop library and logs on to the company through Sage50Logon. Process stores the records and
 * audit controller and builds a Sage50APIWrapper over the logged-on application. It then picks the
 * importer named by the transform's transaction-type option, initialises it, runs
 * CreateTransactions and disposes it. The logon stays open across calls to Process and is closed
 * only when the connector is disposed.
 */
namespace Pelrobex.Connectors.Sage50
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;
    using interop = interop.sage50;
    using ResourceContainer = Pelrobex.Resources.GlobalResources;
    using Pelrobex.Data.Transform;

    #endregion

    [ComVisible(false)]
    public class Sage50Connector : ITransformProcess, Pelrobex.Connectors.ITransformProcess, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// The audit controller and the iterator below start null from the constructor, and the
        /// public Process sets them before the work starts.
        /// </summary>
        private ITransformAuditController _auditController;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Holds the company connection. OpenCompany creates it, and Dispose(true) closes and
        /// disposes it.
        /// </summary>
        private Sage50Logon _sageLogon;
        private Pelrobex.JobDefinition.TransformDefinition _transformDef;
        private Pelrobex.Resources.eERPUpdateOperation _updateOperation;

        #endregion

        /// <summary>
        /// The engine's system connector transform creates the connector with these arguments and then calls
        /// Process with the records and the audit controller.
        /// </summary>
        public Sage50Connector(Pelrobex.JobDefinition.TransformDefinition transformDef, Pelrobex.Utils.DTO.SystemConnectorDTO system, bool testMode, Pelrobex.Resources.eTransformErrorAction errAction, Pelrobex.Resources.eERPUpdateOperation updateOperation)
        {
            ((ITransformProcess)this).Initialise(transformDef, null, testMode, errAction, updateOperation, system, null);
        }

        /// <summary>
        /// Stores the records and audit controller first because the explicit Process reads both
        /// fields, and Initialise left them null when called from the constructor.
        /// </summary>
        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            _iterator = iterator;
            _auditController = auditController;
            ((ITransformProcess)this).Process();
        }

        #region Destructors/Finalizers

        ~Sage50Connector()
        {
            this.Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the company connection only on an explicit Dispose. The finalizer path leaves the
        /// logon alone, following the standard dispose pattern for managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (_sageLogon != null)
                {
                    _sageLogon.Close();
                    _sageLogon.Dispose();
                }
            }
        }

        /// <summary>
        /// Parses the transform's transaction-type option into Sage50ImportType. A non-numeric
        /// value, or a number not defined in the enum, throws FormatException naming the option
        /// value and the transform id. A defined value with no case below reaches the default and
        /// throws Sage50ImportException. Each call returns a new importer.
        /// </summary>
        private ISage50Import CreateImportObject()
        {
            String optValue = _transformDef.Options.GetProperty(ResourceContainer.SYS_CONNECT_TRAN_TYPE_OPT);

            int type = 0;

            if (int.TryParse(optValue, out type) == false || Enum.IsDefined(typeof(Pelrobex.Resources.Sage50ImportType), type) == false)
            {
                throw new FormatException(String.Format(Sage50Rsrc.INVALID_IMPORT_ID, optValue, _transformDef.TransformId));
            }

            Pelrobex.Resources.Sage50ImportType sageType = (Pelrobex.Resources.Sage50ImportType)type;

            switch (sageType)
            {
                case Pelrobex.Resources.Sage50ImportType.eCustomer:
                    return new SLCustomer();

                case Pelrobex.Resources.Sage50ImportType.eCustomerAddress:
                    return new SLCustomerAddress();

                case Pelrobex.Resources.Sage50ImportType.eSalesInvoice:
                    return new SLInvoice();

                case Pelrobex.Resources.Sage50ImportType.eSalesReceipt:
                    return new SLReceipt();

                case Pelrobex.Resources.Sage50ImportType.eSupplier:
                    return new PLSupplier();

                case Pelrobex.Resources.Sage50ImportType.eAuditInvoice:
                    return new AuditInvoice();

                case Pelrobex.Resources.Sage50ImportType.eSopOrder:
                    return new SOPOrder();

                case Pelrobex.Resources.Sage50ImportType.eStockItem:
                    return new StockItem();

                case Pelrobex.Resources.Sage50ImportType.ePopOrder:
                    return new POPOrder();

                case Pelrobex.Resources.Sage50ImportType.eStockTransfer:
                    return new SCStockTransfer();

                case Pelrobex.Resources.Sage50ImportType.ePLPayment:
                    return new PLPayment();

                default:
                    throw new Sage50ImportException(String.Format(Sage50Rsrc.INVALID_IMPORT_TYPE, sageType));
            }
        }

        /// <summary>
        /// Creates a new Sage50Logon and logs on with the system connection details; Process later
        /// uses its Application.
        /// </summary>
        private void OpenCompany(Pelrobex.Utils.DTO.SystemConnectorDTO system)
        {
            _sageLogon = new Sage50Logon();
            _sageLogon.Logon(system);

            return;
        }

        #endregion

        #region ITransformProcess Members

        void ITransformProcess.Initialise(Pelrobex.JobDefinition.TransformDefinition transformDef, Pelrobex.Data.Transform.TransactionIterator iterator, bool testMode, Pelrobex.Resources.eTransformErrorAction errAction, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Utils.DTO.SystemConnectorDTO system, ITransformAuditController auditController)
        {
            //ensure we grab the correct version of the interop, might be running new and old versions
            AssemblyResolver.Initialise();
            
            // Settings are only stored here; the importer is chosen and created later, in Process.
            _auditController = auditController;
            _transformDef = transformDef;
            _iterator = iterator;
            _errAction = errAction;
            _updateOperation = updateOperation;

            // Logging on happens during construction, before any records are supplied.
            this.OpenCompany(system);         
        }

        /// <summary>
        /// Requires Initialise to have logged on and the iterator to be set. The importer receives
        /// the same transform id, records, update and error settings held here.
        /// </summary>
        void ITransformProcess.Process()
        {
            ISage50Import importObj = null;

            try
            {
                // The wrapper shares the logged-on application and the audit controller, and the
                // importer takes its workspace and audit calls from it.
                Sage50APIWrapper apiWrapper = new Sage50APIWrapper(_sageLogon.Application, _transformDef.TransformId, _auditController);

                importObj = this.CreateImportObject();
                importObj.Initialise(_transformDef.TransformId, _iterator, _updateOperation, _errAction, apiWrapper);
                importObj.CreateTransactions();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The importer is disposed whether the run succeeded or threw; the company logon
                // is not closed here.
                if (importObj != null && importObj is IDisposable)
                {
                    ((IDisposable)importObj).Dispose();
                    importObj = null;
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
