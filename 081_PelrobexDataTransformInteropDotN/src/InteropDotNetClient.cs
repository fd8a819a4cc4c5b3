/*
 * COM entry point that runs one transform. Initialise keeps the property bag and, unless the
 * assembly name is "RunUnitTests", loads the connector's transform process; Process then hands the
 * transaction iterator and audit controller to it. With that test name no connector is loaded, and
 * Process runs a built-in pass that rewrites every set field and reports each transaction to the
 * audit controller. Process relies on Initialise having run on the same instance.
 */
using System.Runtime.InteropServices;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A1BA7704-A6A4-4534-987B-C7C5EF9A38BC")]
    [ProgId("PelrobexData.TransactionInterop")]
    [ComVisible(true)]
    public class InteropDotNetClient : IInteropDotNetClient
    {
        private const string TEST_ASSEMBLY_NAME = "RunUnitTests";

        private bool _runInTestMode;

        private IDotNetTransformProcess _transformProcess;
        private PropertyBagInterop _propertyBag;

        public void Initialise(string assembly, string addinPath, string assemblyLoadPath, SysInterop systemInterop, PropertyBagInterop propertyBag)
        {
            var numberOfRecordsProcessed = false;
            // Exact, case-sensitive match on the assembly name.
            _runInTestMode = assembly == TEST_ASSEMBLY_NAME;

            // Integer codes from the bag are cast straight to the enums, with no range check.
            var errAction = (eTransformErrorAction)propertyBag.ErrorAction;
            var updateOperation = (eERPUpdateOperation)propertyBag.UpdateOperation;

            var conInfo = new SystemConnectorDTO
                              {
                                  SystemId = systemInterop.SystemId,
                                  UserId   = systemInterop.UserName,
                                  Password = systemInterop.Password,
                                  Company  = systemInterop.CompanyId
                              };
            // Kept for RunIntegrationTest, which reads TransformId from it.
            _propertyBag = propertyBag;

            if (!_runInTestMode)
            {
                // The fourth argument, always false here, fills the loader's testMode parameter.
                _transformProcess = CustomConnectorDotNetLoader.LoadTransformProcess(assembly, addinPath, assemblyLoadPath, propertyBag, conInfo, numberOfRecordsProcessed, errAction, updateOperation);
            }
        }

        public void Process(InteropThunk.TransactionIterator transactionIterator, TransformAuditThunker auditController)
        {
            if (_runInTestMode)
            {
                RunIntegrationTest(transactionIterator, auditController);
                return;
            }

            // Null if Initialise was not called on this instance.
            _transformProcess.Process(transactionIterator, auditController);
        }

        /// <summary>
        /// Rewinds the iterator and traces "started", then for each transaction calls OnProcess,
        /// replaces each set field's value with a descriptive string, calls OnInsert, and finally
        /// traces "ended".
        /// </summary>
        private void RunIntegrationTest(InteropThunk.TransactionIterator transactionIterator, TransformAuditThunker auditController)
        {
            transactionIterator.MoveFirst();

            var transactionId = _propertyBag.TransformId;
            var started = "started";
            auditController.WriteTrace(ref transactionId, ref started);

            while (transactionIterator.Read())
            {
                var transaction = transactionIterator.Item;

                // Continue processing transactions.
                var transformId = _propertyBag.TransformId;
                auditController.OnProcess(ref transformId,
                                          ref transaction);

                foreach (var fieldName in transaction.FieldNames())
                {
                    var trimmedName = fieldName.Trim();
                    // Fields missing or not set are left unchanged.
                    if (!transaction.HasFieldAndSet(ref trimmedName))
                    {
                        continue;
                    }

                    // The untrimmed name reads the value and the trimmed name writes it; the cast
                    // gives null for non-string values.
                    var name = fieldName;
                    var value = transaction.GetFieldValues(ref name) as string;
                    // A set field named "RaiseError" aborts the run with its value as the message,
                    // so OnInsert and the "ended" trace are skipped.
                    if (trimmedName.ToString() == "RaiseError")
                    {
                        throw new System.Exception(value);
                    }

                    // E.g. field "Qty" holding "5" becomes "Field Qty - Value 5".
                    object tempVal = $"Field {trimmedName} - Value {value}";
                    transaction.SetFieldValue(ref trimmedName, ref tempVal);
                }

                auditController.OnInsert(ref transformId,
                                         ref transaction);

            }

            // Read again because the ref call above may have replaced the local.
            transactionId = _propertyBag.TransformId;
            var ended = "ended";
            auditController.WriteTrace(ref transactionId, ref ended);
        }
    }
}
