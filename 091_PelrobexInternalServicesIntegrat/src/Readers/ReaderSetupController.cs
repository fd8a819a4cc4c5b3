using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Transform.Db;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using System.Data.Common;
using System.Linq;

namespace Pelrobex.InternalServices.Integration.Readers;

/// <summary>
/// Drives the client reader setup panel: converts a
/// chosen reader transform's persisted options into a client-shaped
/// DTO (carrying the supported IO controllers and their properties)
/// and applies the editor's working copy back through the
/// in-memory definition and its auto-save pattern.
/// </summary>
[Route("integration-api/readersetup")]
public class ReaderSetupController : LoadedDefinitionControllerBase
{
    private readonly TableAdapterFactory _tableAdapterFactory;
    private readonly IMediator _mediator;
    private readonly LoadIOControllerAdapter _loadIOControllerAdapter;
    private readonly HierarchyFieldMapOperations _hierarchyOperations;

    public ReaderSetupController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader,
        TableAdapterFactory tableAdapterFactory,
        IMediator mediator,
        LoadIOControllerAdapter loadIOControllerAdapter,
        FieldMapService fieldMapService)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _tableAdapterFactory = tableAdapterFactory;
        _mediator = mediator;
        _loadIOControllerAdapter = loadIOControllerAdapter;
        _hierarchyOperations = new HierarchyFieldMapOperations(fieldMapService, tableAdapterFactory);
    }

    /// <summary>
    /// The editor snapshot for a reader transform: its options, any
    /// Schema namespace declarations (Schema readers only) and its
    /// IO controller with supported types and properties.
    /// </summary>
    [HttpGet]
    [Route("getsetup")]
    public async Task<ReaderSetupDto> GetSetup(string transformHash)
    {
        // The resolved job definition is not needed here; only the transform's options are read.
        var tfmDef = ResolveReader(transformHash, out _);

        return await Task.FromResult(BuildDto(tfmDef));
    }

    /// <summary>
    /// Applies the editor's working copy of a reader transform's
    /// options and (for Schema readers) namespace declarations. Only
    /// known option members are accepted, each is validated against
    /// its member type, and unsupported combinations are rejected.
    /// The returned snapshot is the confirmation.
    /// </summary>
    [HttpPost]
    [Route("update")]
    public async Task<ReaderSetupDto> Update([FromBody] UpdateReaderOptionsRequest request)
    {
        var tfmDef = ResolveReader(request.TransformHash, out var jobDef);
        // The sub-type integer is cast without a range check. ResolveReader has already rejected
        // sub-types the option catalog does not support.
        var readerType = (eInputReaderType)tfmDef.TransformSubType;

        // This check comes before any option is normalised, so the request fails before anything
        // changes.
        if (request.NamespaceDeclarations != null
            && readerType != eInputReaderType.eXMLReader)
        {
            throw BadRequestException(
                $"Namespace declarations are not supported by reader type '{readerType}'.");
        }

        // Every option is normalised before any is written. An unknown option or a bad value
        // throws here and leaves the stored options untouched, so there is never a partial update.
        var normalised = NormaliseOptions(readerType, request.Options);

        foreach (var item in normalised)
        {
            tfmDef.Options.SetProperty(item.Key, item.Value, false);
        }

        if (request.NamespaceDeclarations != null)
        {
            // Runs only after the options are written, so a namespace failure here can follow
            // option changes already applied in memory.
            SchemaNamespaceMerge.Persist(tfmDef, request.NamespaceDeclarations);
        }

        // Called on every update whatever the reader type. Fixed-width field seeding then sees the
        // options just written.
        _hierarchyOperations.SeedFixedWidthRecordTypeFields(tfmDef);

        // Persists the job that owns the transform, so the in-memory change and the saved
        // definition stay in step.
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildDto(tfmDef);
    }

    /// <summary>
    /// Applies the editor's IO controller type switch and/or
    /// property updates and any Monitor change. A type switch
    /// discards the previous controller's options and monitoring.
    /// </summary>
    [HttpPost]
    [Route("updateiocontroller")]
    public async Task<ReaderSetupDto> UpdateIOController(
        [FromBody] UpdateReaderIOControllerRequest request)
    {
        var tfmDef = ResolveReader(request.TransformHash, out var jobDef);

        // Checked before the cast below, because casting an undefined integer to the enum would
        // not fail.
        if (!System.Enum.IsDefined(typeof(IOControllerType), request.ControllerType))
        {
            throw BadRequestException(
                $"Unknown IO controller type '{request.ControllerType}'.");
        }

        var controllerType = (IOControllerType)request.ControllerType;
        // The supported list comes from the connector for this transform, not from the request.
        var supported = _tableAdapterFactory.Get(tfmDef).SupportedIOControllers;

        if (!supported.Contains(controllerType))
        {
            throw BadRequestException(
                $"IO controller type '{controllerType}' is not supported by this reader. " +
                $"Supported: {string.Join(", ", supported)}.");
        }

        // Unknown or badly typed properties throw here, before any state changes.
        var normalised = NormaliseControllerProperties(controllerType, request.Properties);

        // Runs on the normalised values before they are checked or written, so the checks below
        // see the restored connection string.
        JobSecretMasking.RestoreConnectionString(tfmDef.IOController, normalised);

        // Both permission checks run before any mutation, so a rejected request leaves the
        // controller, its monitoring and its read position as they were.
        CheckConnectionParameterBindingsPermitted(tfmDef, controllerType, normalised);
        CheckMonitorPermitted(controllerType, request.Monitor);

        // The old monitoring and read state are cleared while the controller still has its
        // previous type. They must be cleared before the type is replaced.
        if (tfmDef.IOController.Type != controllerType)
        {
            // Monitoring is switched off on a type switch. A Monitor value in the same request is
            // applied after the switch, so it still takes effect.
            MonitorSupport.Set(tfmDef, _loadIOControllerAdapter, false);
            ReadStateSupport.Discard(tfmDef, _loadIOControllerAdapter);

            tfmDef.IOController.Type = controllerType;
        }

        foreach (var item in normalised)
        {
            // Only the properties in the request are set. Others keep their values, including
            // values left over from the previous type.
            tfmDef.IOController.SetProperty(item.Key, item.Value);
        }

        // A null Monitor leaves monitoring as it is. Only an explicit true or false changes it.
        if (request.Monitor.HasValue)
        {
            MonitorSupport.Set(tfmDef, _loadIOControllerAdapter, request.Monitor.Value);
        }

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildDto(tfmDef);
    }

    /// <summary>
    /// Resets the reader's saved read position to the current end of
    /// the source, so a run reads only records added from now on.
    /// The data read is discarded.
    /// </summary>
    [HttpPost]
    [Route("resetreadpositiontonow")]
    public async Task<ReaderSetupDto> ResetReadPositionToNow([FromBody] ResetReadPositionRequest request)
    {
        // The shared precondition rejects transforms with no IO controller, or whose controller
        // type keeps no read position.
        var tfmDef = ResolveReaderWithReadPosition(request.TransformHash);

        ReadStateSupport.Discard(tfmDef, _loadIOControllerAdapter);

        return await Task.FromResult(BuildDto(tfmDef));
    }

    /// <summary>
    /// Resets the reader's saved read position to the start of the
    /// source, so the next run reads every record again.
    /// </summary>
    [HttpPost]
    [Route("resetreadpositiontozero")]
    public async Task<ReaderSetupDto> ResetReadPositionToZero([FromBody] ResetReadPositionRequest request)
    {
        var tfmDef = ResolveReaderWithReadPosition(request.TransformHash);

        ReadStateSupport.ResetToStart(tfmDef, _loadIOControllerAdapter);

        return await Task.FromResult(BuildDto(tfmDef));
    }

    /// <summary>
    /// Resolves a reader transform that has an IO controller with a
    /// persisted read position — the precondition shared by the read
    /// position endpoints.
    /// </summary>
    private TransformDefinition ResolveReaderWithReadPosition(string transformHash)
    {
        var tfmDef = ResolveReader(transformHash, out _);

        // HasIOController is checked first, so IOController.Type is never read when there is no
        // controller.
        if (!tfmDef.HasIOController
            || !ReadStateSupport.SupportedBy(tfmDef.IOController.Type))
        {
            throw BadRequestException(
                "Transform '" + transformHash + "' does not keep a read position.");
        }

        return tfmDef;
    }

    /// <summary>
    /// Applies the editor's per-record attribute working copy.
    /// Attributes are validated against the reader sub-type's record
    /// catalog before the record is touched.
    /// </summary>
    [HttpPost]
    [Route("updaterecord")]
    public async Task<ReaderSetupDto> UpdateRecord([FromBody] UpdateReaderRecordRequest request)
    {
        var tfmDef = ResolveReader(request.TransformHash, out var jobDef);

        // An empty hash is rejected without a lookup. Note this throws ArgumentException, not
        // BadRequestException like the other checks.
        if (string.IsNullOrEmpty(request.RecordHash) || !tfmDef.HasRecordByHash(request.RecordHash))
        {
            throw new System.ArgumentException("Invalid record hash '" + request.RecordHash + "'.");
        }

        var readerType = (eInputReaderType)tfmDef.TransformSubType;
        var validAttributes = ReaderOptionCatalog.RecordAttributesFor(readerType);

        // All attributes are validated before any is written, so one unknown key rejects the whole
        // request. A null map counts as empty.
        foreach (var item in request.Attributes ?? new Dictionary<string, string>())
        {
            if (!validAttributes.Contains(item.Key))
            {
                throw BadRequestException(
                    $"Unknown record attribute '{item.Key}' for reader type '{readerType}'.");
            }
        }

        var recDef = tfmDef.RecordDefByHash(request.RecordHash);

        foreach (var item in request.Attributes ?? new Dictionary<string, string>())
        {
            // A null value is stored as an empty string, never as null.
            recDef.SetAttribute(item.Key, item.Value ?? string.Empty);
        }

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildDto(tfmDef);
    }

    /// <summary>
    /// HTTP listener endpoints available to an HTTP request reader:
    /// unassigned ones plus the reader's current assignment.
    /// </summary>
    [HttpGet]
    [Route("httplistenerendpoints")]
    public async Task<List<HttpListenerEndpointOptionDto>> GetHttpListenerEndpoints(string transformHash)
    {
        var tfmDef = ResolveHttpRequestReader(transformHash, out _);

        // This may be null or empty if no endpoint is assigned. Then only unassigned endpoints
        // pass the filter below.
        var currentEndpointId = tfmDef.Options.GetProperty("httplistener");

        var endpoints = await _mediator.Send(new GetAllRequest());

        // An endpoint held by another job is hidden. The reader's own endpoint stays listed even
        // though its JobId is set.
        return endpoints
            .Where(e => string.IsNullOrEmpty(e.JobId) || e.HttpListenerEndpointId == currentEndpointId)
            .Select(e => new HttpListenerEndpointOptionDto
            {
                EndpointId = e.HttpListenerEndpointId,
                Description = e.Description,
                Route = e.Route,
            })
            .ToList();
    }

    /// <summary>
    /// Assigns an HTTP listener endpoint to an HTTP request reader.
    /// </summary>
    [HttpPost]
    [Route("associatehttplistener")]
    public async Task<ReaderSetupDto> AssociateHttpListener([FromBody] AssociateHttpListenerRequest request)
    {
        var tfmDef = ResolveHttpRequestReader(request.TransformHash, out var jobDef);

        if (string.IsNullOrEmpty(request.EndpointId))
        {
            throw BadRequestException("EndpointId is required.");
        }

        // The option is written before the association command is sent. If the command throws, the
        // in-memory option is already changed but nothing is auto-saved.
        tfmDef.Options.SetProperty("httplistener", request.EndpointId, false);

        await _mediator.Send(new AssociateJobCommand(request.EndpointId, jobDef.JobId));

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildDto(tfmDef);
    }

    private TransformDefinition ResolveHttpRequestReader(
        string transformHash, out JobDefinition.JobDefinition jobDef)
    {
        var tfmDef = ResolveReader(transformHash, out jobDef);

        if (tfmDef.TransformSubType != (int)eInputReaderType.eHttpRequestReader)
        {
            throw BadRequestException(
                "Transform '" + transformHash + "' is not an HTTP request reader.");
        }

        return tfmDef;
    }

    private TransformDefinition ResolveReader(string transformHash, out JobDefinition.JobDefinition jobDef)
    {
        var tfmDef = ResolveTransform(transformHash, out jobDef);

        // The transform type is checked before the sub-type, so only read transforms are cast to
        // eInputReaderType.
        if (tfmDef.TransformType != TransformTypes.eRead
            || !ReaderOptionCatalog.SupportsReader((eInputReaderType)tfmDef.TransformSubType))
        {
            throw BadRequestException(
                "Transform '" + transformHash + "' is not a supported reader transform.");
        }

        return tfmDef;
    }

    private ReaderSetupDto BuildDto(TransformDefinition tfmDef)
    {
        var readerType = (eInputReaderType)tfmDef.TransformSubType;

        var dto = new ReaderSetupDto
        {
            TransformHash = tfmDef.HashCode,
            ReaderType = tfmDef.TransformSubType,
            IOController = BuildIOController(tfmDef),
        };

        // Every catalog option appears in the DTO, whether or not it is stored, in the client form
        // produced by ToClientValue.
        foreach (var item in ReaderOptionCatalog.OptionsFor(readerType))
        {
            dto.Options[item.Attribute] = item.ToClientValue(tfmDef.Options.GetProperty(item.Attribute));
        }

        if (readerType == eInputReaderType.eXMLReader)
        {
            dto.NamespaceDeclarations = SchemaNamespaceMerge.Load(tfmDef);
        }

        var recordAttributes = ReaderOptionCatalog.RecordAttributesFor(readerType);
        var recordDepths = BuildRecordDepthMap(tfmDef);

        foreach (TransformRecordDefinition recDef in tfmDef)
        {
            var recordDto = new ReaderRecordDto
            {
                RecordHash = recDef.HashCode,
                RecordId = recDef.RecordId,
                ParentRecordId = recDef.ParentRecordId ?? string.Empty,
                Depth = recordDepths.TryGetValue(recDef.HashCode, out var depth) ? depth : 0,
            };

            foreach (var attribute in recordAttributes)
            {
                // Every catalog attribute is present for each record. Missing attributes come back
                // as empty strings.
                recordDto.Attributes[attribute] = recDef.Attributes.HasAttribute(attribute)
                    ? recDef.Attributes.AttributeByName(attribute)
                    : string.Empty;
            }

            dto.Records.Add(recordDto);
        }

        return dto;
    }

    /// <summary>
    /// Maps each record hash to its nesting depth (root = 0), for the
    /// client's nested record panels.
    /// </summary>
    private static Dictionary<string, int> BuildRecordDepthMap(TransformDefinition tfmDef)
    {
        var depths = new Dictionary<string, int>();

        if (tfmDef.TopRecordDefinition != null)
        {
            AddRecordDepth(depths, tfmDef.TopRecordDefinition, 0);
        }

        return depths;
    }

    private static void AddRecordDepth(
        Dictionary<string, int> depths, TransformRecordDefinition recDef, int depth)
    {
        depths[recDef.HashCode] = depth;

        foreach (var childRecDef in recDef.ChildrenRecords)
        {
            AddRecordDepth(depths, childRecDef, depth + 1);
        }
    }

    private IOControllerDto BuildIOController(TransformDefinition tfmDef)
    {
        var controller = tfmDef.IOController;

        var dto = new IOControllerDto { Type = (int)controller.Type };

        foreach (var supportedType in _tableAdapterFactory.Get(tfmDef).SupportedIOControllers)
        {
            dto.SupportedTypes.Add((int)supportedType);
        }

        foreach (var item in ReaderOptionCatalog.ControllerPropertiesFor(controller.Type))
        {
            dto.Properties[item.Attribute] = item.ToClientValue(controller.GetProperty(item.Attribute));
        }

        // A field reader takes its fields from the parent transform's top record. With no parent
        // it gets no top record field ids.
        var topRecordDef = controller.Type == IOControllerType.eTransactionController
            ? tfmDef.ParentTransform?.TopRecordDefinition
            : tfmDef.TopRecordDefinition;

        if (topRecordDef != null)
        {
            dto.TopRecordFieldIds.AddRange(topRecordDef.FieldIds());
        }

        // Parameter names are offered only when bindings are allowed, that is for a database
        // reader with a parent transform, matching CheckConnectionParameterBindingsPermitted.
        if (controller.Type == IOControllerType.eDBController && tfmDef.ParentTransform != null)
        {
            dto.ConnectionParameterNames.AddRange(ConnectionParameterNames(controller));
        }

        dto.InputFieldIds.AddRange(InputFieldIds(tfmDef));

        dto.SupportsMonitor = MonitorSupport.SupportedBy(controller.Type);
        dto.Monitor = MonitorSupport.IsMonitored(tfmDef, _loadIOControllerAdapter);
        dto.SupportsReadPosition = ReadStateSupport.SupportedBy(controller.Type);
        dto.ReadPosition = ReadStateSupport.Position(tfmDef, _loadIOControllerAdapter);

        return dto;
    }

    /// <summary>
    /// Monitoring applies only to the controllers that support it;
    /// a request against any other type is rejected rather than
    /// silently storing an unused flag.
    /// </summary>
    private static void CheckMonitorPermitted(IOControllerType controllerType, bool? monitor)
    {
        // Only an explicit true is rejected. False or null is allowed for any type.
        if (monitor == true && !MonitorSupport.SupportedBy(controllerType))
        {
            throw BadRequestException($"IO controller type '{controllerType}' cannot be monitored.");
        }
    }

    /// <summary>
    /// Field identifiers available to connection parameter bindings:
    /// the fields of the transform's top record that also exist on its
    /// parent transform's top record.
    /// </summary>
    private static List<string> InputFieldIds(TransformDefinition tfmDef)
    {
        var topRecordDef = tfmDef.TopRecordDefinition;
        var parentRecord = tfmDef.ParentTransform?.TopRecordDefinition;

        if (topRecordDef == null || parentRecord == null)
        {
            return new List<string>();
        }

        // Fields are matched to the parent's top record by hash but reported by name.
        return topRecordDef
            .Where(field => parentRecord.FieldByHash(field.HashCode) != null)
            .Select(field => field.Name)
            .ToList();
    }

    /// <summary>
    /// Detected parameter names for the controller's connection string.
    /// The stored connection string is resolved to the real one first;
    /// a connection string that cannot be resolved yields no names.
    /// </summary>
    private List<string> ConnectionParameterNames(IOControllerDefinition controller)
    {
        var connectionString = controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);

        if (string.IsNullOrEmpty(connectionString))
        {
            return new List<string>();
        }

        try
        {
            connectionString = new ManagedDatabaseConnectionFactory(_mediator)
                .GetDatabaseConnection(connectionString).GetUnwrappedConnectionString();
        }
        catch (DataException)
        {
            return new List<string>();
        }

        return DbConnectionParameters.Detect(connectionString);
    }

    /// <summary>
    /// Top-level transforms cannot have connection parameter bindings:
    /// the connection is built from property values, not a record
    /// source.
    /// </summary>
    private static void CheckConnectionParameterBindingsPermitted(
        TransformDefinition tfmDef, IOControllerType controllerType,
        Dictionary<string, string> properties)
    {
        // The rule applies only to a database reader with no parent transform. Everything else
        // passes.
        if (controllerType != IOControllerType.eDBController || tfmDef.ParentTransform != null)
        {
            return;
        }

        // An empty binding value counts as no bindings and is allowed.
        if (properties.TryGetValue("connectparamfields", out var parameterFields)
            && !string.IsNullOrEmpty(parameterFields))
        {
            throw BadRequestException(
                "Connection parameter bindings require the reader to be the child of another transform.");
        }
    }

    /// <summary>
    /// Normalises each option against its catalog entry, rejecting
    /// unknown options and values that do not fit their member type.
    /// Returns the normalised forms to persist.
    /// </summary>
    private static Dictionary<string, string> NormaliseOptions(
        eInputReaderType readerType, Dictionary<string, string> options)
    {
        var normalised = new Dictionary<string, string>();

        // A null options map is treated as empty and returns an empty result.
        foreach (var item in options ?? new Dictionary<string, string>())
        {
            var option = ReaderOptionCatalog.FindOption(readerType, item.Key);

            if (option == null)
            {
                throw BadRequestException(
                    $"Unknown option '{item.Key}' for reader type '{readerType}'.");
            }

            if (!option.TryNormalise(item.Value, out var value))
            {
                throw BadRequestException(
                    $"Invalid value '{item.Value}' for option '{item.Key}'.");
            }

            // The normalised value is stored, not the raw request value, under the request's own
            // key.
            normalised[item.Key] = value;
        }

        return normalised;
    }

    /// <summary>
    /// Normalises each IO controller property against the controller
    /// type's catalog entry, rejecting unknown properties and values
    /// that do not fit their member type.
    /// </summary>
    private static Dictionary<string, string> NormaliseControllerProperties(
        IOControllerType controllerType, Dictionary<string, string> properties)
    {
        var normalised = new Dictionary<string, string>();

        // A null properties map is treated as empty, so only type and monitor changes apply.
        foreach (var item in properties ?? new Dictionary<string, string>())
        {
            var property = ReaderOptionCatalog.FindControllerProperty(controllerType, item.Key);

            if (property == null)
            {
                throw BadRequestException(
                    $"Unknown property '{item.Key}' for IO controller type '{controllerType}'.");
            }

            if (!property.TryNormalise(item.Value, out var value))
            {
                throw BadRequestException(
                    $"Invalid value '{item.Value}' for property '{item.Key}'.");
            }

            normalised[item.Key] = value;
        }

        return normalised;
    }
}
