/*
 * Write adapter for Acumatica. The constructor transposes the transform definition with
 * PushDataTransposer and keeps the IO controller. Process then drives a TransformWrite that pairs
 * the iterator and audit controller with that controller and a new AcumaticaJsonWriter.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Connectors.Acumatica
{
    public class PushDataInterop : ITransformProcess
    {
        private TransformDefinition _transformDef;
        private AcumaticaIOController _ioControllerAdapter;

        public PushDataInterop(TransformDefinition tfmDef,
                                           bool designMode,
                                           SystemConnectorDTO systemConnectorDTO,
                                           eTransformErrorAction errAction,
                                           eERPUpdateOperation updateOperation,
                                           AcumaticaIOController ioControllerAdapter
                                           )
        {
            _transformDef = PushDataTransposer.Transpose(tfmDef);
            _ioControllerAdapter = ioControllerAdapter;
        }

        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            // A fresh configuration service, backed by the Windows file system and configuration
            // provider, is built on every Process call.
            ConfigurationServices config = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());

            TransformWrite tfmWrite = new TransformWrite(config);
            // The controller is created before Process runs, and the write uses the transposed
            // definition stored by the constructor.
            tfmWrite.CreateController(auditController, _transformDef, iterator, _ioControllerAdapter, new AcumaticaJsonWriter());
            tfmWrite.Process();
        }
    }
}
