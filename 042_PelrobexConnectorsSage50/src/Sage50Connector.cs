/*
 * Runs one import transform against a Sage 50 company. The constructor loads the assembly
 * resolver, stores the transform definition, error action and update operation, and logs on.
 * Process wraps the logged-on workspace with the transform id and the audit controller, and picks
 * the importer named by the transform's transaction-type option. It then initialises the importer
 * with the iterator, update operation, error action and wrapper, and lets it create the
 * transactions. The importer is disposed after each Process call whether it succeeds or throws,
 * while the logon stays open until the connector itself is disposed.
 */
using System;

using Pelrobex.Connectors.Sage50;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
    public class Sage50Connector : ITransformProcess, IDisposable
    {
        #region Private
        private eTransformErrorAction _errAction;
        private Sage50Logon _sageLogon;
        private TransformDefinition _transformDef;
        private eERPUpdateOperation _updateOperation;
        #endregion

        public Sage50Connector(
			TransformDefinition transformDef,
			SystemConnectorDTO system,
			bool testMode,
			eTransformErrorAction errAction,
			eERPUpdateOperation updateOperation)
        {
            AssemblyResolver.Initialise();

            this._transformDef = transformDef;
            this._errAction = errAction;
            this._updateOperation = updateOperation;

            this.OpenCompany(system);
        }

        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            ISage50Import sageImport = null;

            try
            {                
                Sage50APIWrapper sageObj = new Sage50APIWrapper(this._sageLogon.Application, this._transformDef.TransformId, auditController);                
                sageImport = this.CreateImportObject();

                sageImport.Initialise(this._transformDef.TransformId, iterator, this._updateOperation, this._errAction, sageObj);
                sageImport.CreateTransactions();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The importer is disposed only when it implements IDisposable, and this runs even
                // when CreateTransactions throws.
                if (sageImport != null && sageImport is IDisposable)
                {
                    (sageImport as IDisposable).Dispose();
                    sageImport = null;
                }
            }
        }
        
        /// <summary>
        /// The transaction-type option must parse to an integer defined in Sage50ImportType,
        /// otherwise a FormatException names the option value and the transform; for example, "abc"
        /// or an undefined number fails here. A defined value with no case below falls through to
        /// the default Sage50ImportException.
        /// </summary>
        private ISage50Import CreateImportObject()
        {
            string sageTransObjProp = this._transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            int sageTransObjInt = 0;
            if (!int.TryParse(sageTransObjProp, out sageTransObjInt) || !Enum.IsDefined(typeof(Sage50ImportType), sageTransObjInt))
            {
                throw new FormatException(string.Format(Pelrobex.Connectors.Resources.Sage50Rsrc.INVALID_IMPORT_ID, sageTransObjProp, this._transformDef.TransformId));
            }

            Sage50ImportType importType = (Sage50ImportType)sageTransObjInt;
            switch (importType)
            {
                case Sage50ImportType.SLCustomer:
                    return new SLCustomer();

                case Sage50ImportType.SLCustomerAddress:
                    return new SLCustomerAddress();

                case Sage50ImportType.SLInvoice:
                    return new SLInvoice();

                case Sage50ImportType.SLReceipt:
                    return new SLReceipt();

                case Sage50ImportType.PLSupplier:
                    return new PLSupplier();

                case Sage50ImportType.AuditInvoice:
                    return new AuditInvoice();

                case Sage50ImportType.SOPOrder:
                    return new SOPOrder();

                case Sage50ImportType.StockItem:
                    return new StockItem();

                case Sage50ImportType.POPOrder:
                    return new POPOrder();

                case Sage50ImportType.SCStockTransfer:
                    return new SCStockTransfer();

                case Sage50ImportType.PLPayment:
                    return new PLPayment();

                default:
                    throw new Sage50ImportException(string.Format(
                        Pelrobex.Connectors.Resources.Sage50Rsrc.INVALID_IMPORT_TYPE,
                        importType));
            }
        }

        private void OpenCompany(SystemConnectorDTO system)
        {
            this._sageLogon = new Sage50Logon();
            this._sageLogon.Logon(system);
        }
		#region IDisposable Support
		~Sage50Connector()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close disconnects and nulls the workspace and engine, so the Close inside the following
        /// Dispose finds nothing left to release; a finalizer call does nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sageLogon != null)
                {
                    this._sageLogon.Close();
                    this._sageLogon.Dispose();
                }
            }
        }
        #endregion
	}
}
