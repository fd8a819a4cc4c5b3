/*
 * Runs a transform by handing it to an interop thunk. The constructor captures the transform id,
 * the connector assembly name, the credentials and the options into interop structures once.
 * Process wraps the iterator and the audit controller for interop, resolves the connector DLL
 * under the addin directory, and passes everything by reference to a new InteropThunkClass. Each
 * call to Process creates its own thunk.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Interop;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Services;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    internal class DotNetTransformProcessShim : ITransformProcess
    {
        private readonly string _tfmId;
        private readonly string _connectorAssembly;
        private readonly SystemInterop _systemInterop;
        private readonly PropertyBag _propertyBag;
        private readonly ConfigurationServices _configurationServices;
        private readonly ObjectLoaderProvider _objectLoaderProvider;

        public DotNetTransformProcessShim(TransformDefinition tfmDef, 
                                          SystemConnectorDTO systemConnectorDTO, 
                                          bool testMode, 
                                          eTransformErrorAction errAction, 
                                          eERPUpdateOperation updateOperation, 
                                          ConfigurationServices configurationServices,
                                          ObjectLoaderProvider objectLoaderProvider)
        {
            _tfmId = tfmDef.TransformId;
            _connectorAssembly = systemConnectorDTO.Assembly;
            // Credentials come from the connector DTO, with tracing always on.
            _systemInterop = new SystemInterop()
            {
                SystemId = systemConnectorDTO.SystemId,
                CompanyId = systemConnectorDTO.Company,
                UserName = systemConnectorDTO.UserId,
                Password = systemConnectorDTO.Password,
                Trace = true
            };
            // The enums are passed as their integer values. ImportType is read as an int from the
            // transform options under the transaction-type key.
            _propertyBag = new PropertyBag()
            {
                ErrorAction = (int) errAction,
                UpdateOperation = (int)updateOperation,
                ImportType = tfmDef.Options.GetProperty<int>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT),
                TransformId = _tfmId
            };
            _configurationServices = configurationServices;
            _objectLoaderProvider = objectLoaderProvider;
		}

        public void Process(Pelrobex.Data.Transform.TransactionIterator iterator, ITransformAuditController auditController)
        {
            var iteratorInterop = new TransactionIteratorInterop(iterator);
            var auditControllerInterop = new AuditControllerInterop(_tfmId, auditController);
            var addinDir = _configurationServices.ConfigurationProvider.AddinDirectory;
            var callingAsmPath = _objectLoaderProvider.AssemblyPath;
            // ".dll" is always appended, so _connectorAssembly must hold the bare name. For
            // example, "Orders" becomes AddinDirectory combined with "Orders.dll".
            var connectorPath = _configurationServices.FileSystem.Path.Combine(addinDir, _connectorAssembly + ".dll");
            var connectorBinaryFiles = new InteropThunkClass();
            // Readonly fields cannot be passed by ref outside a constructor, so locals carry the
            // references into the call.
            var systemInterop = _systemInterop;
            var propertyBag = _propertyBag;

            connectorBinaryFiles.Process(ref connectorPath, ref addinDir, ref callingAsmPath, ref iteratorInterop, ref auditControllerInterop, ref systemInterop, ref propertyBag);
        }
    }
}
