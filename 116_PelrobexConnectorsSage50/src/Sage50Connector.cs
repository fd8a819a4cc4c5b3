/*
 * Runs one Sage 50 transform. Initialise stores the transform settings and logs on to the company.
 * Process then builds an API wrapper over that logon, picks an import class from the transform's
 * transaction-type option, and lets it write the iterator's transactions. Initialise must run
 * before Process, because Process reads the logon it creates. Dispose closes and releases the
 * logon, while the import object is disposed at the end of each Process call.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>Implementation of the <see cref="ITransformProcess"/> for Sage 50.</summary>
    /// <remarks>The following document id's are available within the transaction business object where 
	/// connector = sage:
	/// <list type="bullet">
	/// <item><description>Customer - 2</description></item>
	/// <item><description>Sales Invoice - 3</description></item>
	/// <item><description>Sales Receipt - 4</description></item>
	/// <item><description>Purchase Ledger - 5</description></item>
	/// <item><description>Audit Invoice - 6</description></item>
	/// <item><description>Sales Order - 8</description></item>
	/// <item><description>Stock - 10</description></item>
	/// <item><description>Purchase Order - 11</description></item>
    /// </list>
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Sage50Connector : ITransformProcess, IDisposable
    {
        /// <summary>
        /// Kept from Initialise and handed to the API wrapper in Process.
        /// </summary>
        private ITransformAuditController _auditController;
        /// <summary>
        /// Passed unchanged to the import, which decides per failing record whether to abort or
        /// carry on.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Set by OpenCompany during Initialise; Process reads its Application, so it is null until
        /// Initialise runs.
        /// </summary>
        private Sage50Logon _sageLogon;
        private TransformDefinition _transformDef;
        /// <summary>
        /// Flags tested by the import to allow inserting new records, modifying existing ones, or
        /// both.
        /// </summary>
        private eERPUpdateOperation _updateOperation;

        #region ITransformProcess Members

        /// <summary>
        /// Stores the settings and logs on straight away; testMode is not kept.
        /// </summary>
        void ITransformProcess.Initialise(TransformDefinition transformDef, TransactionIterator iterator,
            bool testMode, eTransformErrorAction errAction,
            eERPUpdateOperation updateOperation, SystemConnectorDTO system, ITransformAuditController auditController)
        {
            _auditController = auditController;
            _transformDef = transformDef;
            _iterator = iterator;
            _errAction = errAction;
            _updateOperation = updateOperation;

            OpenCompany(system);
        }

        // perform the transformation
        void ITransformProcess.Process()
        {
            // Declared outside the try so the finally block can dispose whatever import was
            // created, even when Initialise or CreateTransactions throws.
            ISage50Import import = null;
            try
            {
                // Binds the logged-on application to this transform's id and audit controller; the
                // import takes the Sage application from this wrapper.
                Sage50APIWrapper wrapper = new Sage50APIWrapper(_sageLogon.Application, _transformDef.TransformId, _auditController);

                import = CreateImportObject();
                import.Initialise(_transformDef.TransformId, _iterator, _updateOperation, _errAction, wrapper);
                import.CreateTransactions();
            }
            catch (Exception)
            {
                // The exception reaches the caller unchanged, and the finally block still disposes
                // the import first.
                throw;
            }
            finally
            {
                // cleanup if we need to
                if ((import != null) && (import is IDisposable))
                {
                    (import as IDisposable).Dispose();
                    import = null;
                }
            }
        }

        // return the correct import object
        private ISage50Import CreateImportObject()
        {
            // The option holds the import type as a number written in text.
            string importStr = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            int import = 0;

            // look up stream handler
            if ((!Int32.TryParse(importStr, out import)) || (!Enum.IsDefined(typeof(Sage50ImportType), import)))
            {
                // Reached when the text does not parse as an integer, or parses to a value that is
                // no defined Sage50ImportType member; the message names both the value and the
                // transform.
                throw new FormatException(String.Format(Sage50Rsrc.INVALID_IMPORT_ID, importStr, _transformDef.TransformId));
            }

            // Only the eleven cases below yield an import object; any other defined member falls
            // to the default and throws Sage50ImportException.
            Sage50ImportType sageImport = (Sage50ImportType)import;
            switch (sageImport)
            {
                // Each call returns a new instance, so no import state carries over between
                // Process runs.
                case Sage50ImportType.ST_IMPORT_CUSTOMER:
                    return new SLCustomer();
                case Sage50ImportType.ST_IMPORT_CUST_ADDRESS:
                    return new SLCustomerAddress();
                case Sage50ImportType.ST_IMPORT_SALES_INVOICE:
                    return new SLInvoice();
                case Sage50ImportType.ST_IMPORT_SALES_RECEIPT:
                    return new SLReceipt();
                case Sage50ImportType.ST_IMPORT_PURCHASE_LEDGER:
                    return new PLSupplier();
                case Sage50ImportType.ST_IMPORT_AUDIT_INVOICE:
                    return new AuditInvoice();
                case Sage50ImportType.ST_IMPORT_SALES_ORDER:
                    return new SOPOrder();
                case Sage50ImportType.ST_IMPORT_STOCK:
                    return new StockItem();
                case Sage50ImportType.ST_IMPORT_PURCHASE_ORDER:
                    return new POPOrder();
                case Sage50ImportType.ST_IMPORT_STOCK_TRANSFER:
                    return new SCStockTransfer();
                case Sage50ImportType.ST_IMPORT_PURCHASE_PAYMENT:
                    return new PLPayment();
                default:
                    throw new Sage50ImportException(String.Format(Sage50Rsrc.INVALID_IMPORT_TYPE, 
                        sageImport));
            }
        }

        #endregion

        // connect to the company
        private void OpenCompany(SystemConnectorDTO system)
        {
            // Logs on with the system connector settings; the logon stays open until Dispose.
            _sageLogon = new Sage50Logon();
            _sageLogon.Logon(system);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Passes false, so the finalizer leaves the logon untouched.
        /// </summary>
        ~Sage50Connector()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>Dispose of all resources used by the object instance.</summary>
        public void Dispose()
        {
            // Suppressing finalization after Dispose(true) stops the finalizer from running for an
            // object already released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // dispose of resources
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Null when Initialise never ran.
                if (_sageLogon != null)
                {
                    // Close ends the company session before Dispose releases the logon object, the
                    // same order PushMetaExtender uses.
                    _sageLogon.Close();
                    _sageLogon.Dispose();
                }
            }
        }
        #endregion
    }
}
