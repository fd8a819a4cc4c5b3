using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Writers;

/// <summary>
/// Supports the loaded-definition editing experience for output writer options, record attributes, IO controller and
/// commit configuration. Every endpoint resolves the loaded definition, applies the change to the in-memory job
/// definition and immediately auto-saves it.
/// </summary>
[Route("integration-api/writersetup")]
public class WriterSetupController : LoadedDefinitionControllerBase
{
  private readonly TableAdapterFactory _tableAdapterFactory;
  private readonly IMediator _mediator;

  public WriterSetupController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                               IJobDefinitionLoader jobDefinitionLoader,
                               TableAdapterFactory tableAdapterFactory,
                               IMediator mediator)
    : base(loadedJobDefinitionManager, jobDefinitionLoader)
  {
    _tableAdapterFactory = tableAdapterFactory;
    _mediator = mediator;
  }

  /// <summary>
  /// Returns the full writer setup for a writer transform: updatable options, record attributes, IO controller and commit support.
  /// </summary>
  [HttpGet("getsetup")]
  public async Task<WriterSetupDto> GetSetup(string transformHash)
  {
    var tfmDef = ResolveWriter(transformHash, out _);
    return await BuildDto(tfmDef);
  }

  /// <summary>
  /// Applies updated writer options (and optionally the XML writer namespace declarations) then auto-saves the loaded definition.
  /// </summary>
  [HttpPost("update")]
  public async Task<WriterSetupDto> Update([FromBody] UpdateWriterOptionsRequest request)
  {
    var tfmDef = ResolveWriter(request.TransformHash, out var jobDef);
    var writerType = (eOutputWriterType)tfmDef.TransformSubType;

    // Namespace declarations are only meaningful for XML writers.
    if (request.NamespaceDeclarations != null && writerType != eOutputWriterType.eXMLWriter)
      throw BadRequestException($"Namespace declarations are not supported by writer type '{writerType}'.");

    // Every option is validated before any is written, so a single bad key or value fails the
    // request with 400 and leaves the options untouched.
    var normalised = NormaliseOptions(writerType, request.Options);
    foreach (var (key, value) in normalised)
      tfmDef.Options.SetProperty(key, value);

    // A non-null list replaces the stored declarations; a null list leaves them as they are, so
    // clients must send an empty list to clear them.
    if (request.NamespaceDeclarations != null)
      tfmDef.Options.SetPropertyList(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, request.NamespaceDeclarations, true);

    // Saving happens only after all changes are applied; a throw earlier leaves the request
    // unsaved, although earlier property writes stay on the in-memory definition.
    await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
    return await BuildDto(tfmDef);
  }

  /// <summary>
  /// Applies the IO controller type and validated properties then auto-saves the loaded definition.
  /// </summary>
  [HttpPost("updateiocontroller")]
  public async Task<WriterSetupDto> UpdateIOController([FromBody] UpdateWriterIOControllerRequest request)
  {
    var tfmDef = ResolveWriter(request.TransformHash, out var jobDef);

    // The raw integer is checked first because casting an undefined value to the enum would
    // succeed silently.
    if (!Enum.IsDefined(typeof(IOControllerType), request.ControllerType))
      throw BadRequestException($"Unknown IO controller type '{request.ControllerType}'.");

    var controllerType = (IOControllerType)request.ControllerType;
    var normalised = NormaliseControllerProperties(controllerType, request.Properties);

    // The masked connection-string placeholder round-trips as an empty value. Resolve it back to the stored string
    // before that empty value would otherwise wipe the saved reference.
    JobSecretMasking.RestoreConnectionString(tfmDef.IOController, normalised);

    // Re-type the controller when the type changes, then apply the supplied properties.
    if (tfmDef.IOController.Type != controllerType)
      tfmDef.IOController.Type = controllerType;

    // Properties are applied after re-typing so they land on the controller of the requested type.
    foreach (var (key, value) in normalised)
      tfmDef.IOController.SetProperty(key, value);

    await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
    return await BuildDto(tfmDef);
  }

  /// <summary>
  /// Updates an individual record's attributes (and optionally the writer options for that transform)
  /// then auto-saves the loaded definition.
  /// </summary>
  [HttpPost("updaterecord")]
  public async Task<WriterSetupDto> UpdateRecord([FromBody] UpdateWriterRecordRequest request)
  {
    var tfmDef = ResolveWriter(request.TransformHash, out var jobDef);

    // This path throws ArgumentException rather than BadRequestException, unlike the other
    // validation failures in this controller.
    if (string.IsNullOrEmpty(request.RecordHash) || !tfmDef.HasRecordByHash(request.RecordHash))
      throw new ArgumentException($"Invalid record hash '{request.RecordHash}'.");

    var writerType = (eOutputWriterType)tfmDef.TransformSubType;

    // Validate the supplied record attributes belong to the writer type.
    var recordAttributeNames = WriterOptionCatalog.RecordAttributesFor(writerType);
    // All attribute names are checked before options or attributes are written, so an unknown name
    // changes nothing.
    foreach (var (key, _) in request.Attributes ?? new Dictionary<string, string>())
    {
      if (!recordAttributeNames.Contains(key))
        throw BadRequestException($"Unknown record attribute '{key}' for writer type '{writerType}'.");
    }

    var normalisedOptions = NormaliseOptions(writerType, request.Options);
    foreach (var (key, value) in normalisedOptions)
      tfmDef.Options.SetProperty(key, value);

    var recDef = tfmDef.RecordDefByHash(request.RecordHash);
    // A null attribute value is stored as an empty string rather than removing the attribute.
    foreach (var (key, value) in request.Attributes ?? new Dictionary<string, string>())
      recDef.SetAttribute(key, value ?? string.Empty);

    // This runs after the options above are applied, so an operation switched to Insert in the
    // same request clears the where clause immediately.
    if (writerType == eOutputWriterType.eDBWriter && GetDbOperation(tfmDef) == eDBWriteSqlOperation.eSQLBldrInsert)
      recDef.SetAttribute(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE, string.Empty);

    await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
    return await BuildDto(tfmDef);
  }

  // ---------------------------------------------------------------------------------------------------------------
  // Resolution and DTO building

  /// <summary>
  /// Resolves the loaded definition, locates the transform and confirms it is a supported writer transform.
  /// </summary>
  private TransformDefinition ResolveWriter(string transformHash, out Pelrobex.JobDefinition.JobDefinition jobDef)
  {
    var tfmDef = ResolveTransform(transformHash, out jobDef);

    // The subtype is cast to the writer enum only after the output-transform check, since other
    // transform types reuse the subtype number for different meanings.
    if (tfmDef.TransformType != TransformTypes.eWrite || !WriterOptionCatalog.SupportsWriter((eOutputWriterType)tfmDef.TransformSubType))
      throw BadRequestException($"Transform '{transformHash}' is not a supported writer transform.");

    return tfmDef;
  }

  /// <summary>
  /// Builds the client facing writer setup model from the transform definition.
  /// </summary>
  private async Task<WriterSetupDto> BuildDto(TransformDefinition tfmDef)
  {
    var writerType = (eOutputWriterType)tfmDef.TransformSubType;
    var dto = new WriterSetupDto
    {
      TransformHash = tfmDef.HashCode,
      WriterType = tfmDef.TransformSubType,
      Commit = BuildCommit(tfmDef, writerType),
      IOController = await BuildIOController(tfmDef)
    };

    // Writer options.
    foreach (var option in WriterOptionCatalog.OptionsFor(writerType))
      dto.Options[option.Attribute] = option.ToClientValue(tfmDef.Options.GetProperty(option.Attribute));

    // XML writer namespace declarations are a list attribute rather than a scalar.
    if (writerType == eOutputWriterType.eXMLWriter && tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE))
      dto.NamespaceDeclarations = tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE);

    // Record attributes.
    var recordAttributeNames = WriterOptionCatalog.RecordAttributesFor(writerType);
    var depths = BuildRecordDepthMap(tfmDef);
    // Records missing from the depth map, that is those not reachable from the top record, are
    // reported at depth 0.
    foreach (var recDef in tfmDef)
    {
      var recordDto = new WriterRecordDto
      {
        RecordHash = recDef.HashCode,
        RecordId = recDef.RecordId,
        Depth = depths.TryGetValue(recDef.HashCode, out var depth) ? depth : 0
      };

      foreach (var attribute in recordAttributeNames)
      {
        // Every catalog attribute appears in the result, with an empty string where the record has
        // none, so clients see a fixed key set.
        recordDto.Attributes[attribute] = recDef.Attributes.HasAttribute(attribute)
          ? recDef.Attributes.AttributeByName(attribute)
          : string.Empty;
      }

      dto.Records.Add(recordDto);
    }

    return dto;
  }

  /// <summary>
  /// Maps each transform record hash to its hierarchy depth (root record = 0, direct children = 1 and so on).
  /// </summary>
  private static Dictionary<string, int> BuildRecordDepthMap(TransformDefinition tfmDef)
  {
    var depths = new Dictionary<string, int>();
    if (tfmDef.TopRecordDefinition != null)
      AddRecordDepth(depths, tfmDef.TopRecordDefinition, 0);
    return depths;
  }

  /// <summary>
  /// Recursively assigns hierarchy depths from a record down through its child records.
  /// </summary>
  private static void AddRecordDepth(Dictionary<string, int> depths, TransformRecordDefinition recDef, int depth)
  {
    // A hash reached twice keeps the deeper of the later visits' depth, because later assignment
    // overwrites.
    depths[recDef.HashCode] = depth;
    foreach (var child in recDef.ChildrenRecords)
      AddRecordDepth(depths, child, depth + 1);
  }

  /// <summary>
  /// Builds the IO controller DTO: type, properties, supported types, connection parameter detection for database
  /// controllers and the description of the incoming web API subscription for HTTP listener controllers.
  /// </summary>
  private async Task<IOControllerDto> BuildIOController(TransformDefinition tfmDef)
  {
    var controller = tfmDef.IOController;
    var dto = new IOControllerDto
    {
      Type = (int)controller.Type
    };

    // The writer's table adapter determines which IO controller types it supports.
    var adapter = _tableAdapterFactory.Get(tfmDef);
    foreach (var type in adapter.SupportedIOControllers)
      dto.SupportedTypes.Add((int)type);

    // Persisted controller properties.
    foreach (var property in WriterOptionCatalog.ControllerPropertiesFor(controller.Type))
    {
      var stored = controller.GetProperty(property.Attribute);
      dto.Properties[property.Attribute] = property.ToClientValue(stored);
    }

    // Top record field identifiers.
    var topRecord = tfmDef.TopRecordDefinition;
    if (topRecord != null)
      dto.TopRecordFieldIds.AddRange(topRecord.FieldIds());

    // Database controllers surface the binding parameters detected from the connection string.
    if (controller.Type == IOControllerType.eDBController)
      dto.ConnectionParameterNames.AddRange(ConnectionParameterNames(controller));

    // HTTP listener controllers surface the incoming web API subscription description.
    if (controller.Type == IOControllerType.eHttpListenerController)
      dto.HttpListenerDescription = await GetHttpListenerDescription(tfmDef);

    return dto;
  }

  /// <summary>
  /// Returns the binding parameter names found within a database controller's connection string.
  /// </summary>
  private List<string> ConnectionParameterNames(IOControllerDefinition controller)
  {
    var connectionString = controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
    // A missing connection string yields an empty list before any resolution is attempted.
    if (string.IsNullOrEmpty(connectionString))
      return new List<string>();

    try
    {
      // Resolve through the connection manager so database connection references are handled, then detect the placeholders.
      connectionString = new Pelrobex.Utils.Data.ManagedDatabaseConnectionFactory(_mediator).GetDatabaseConnection(connectionString).GetUnwrappedConnectionString();
    }
    catch (Pelrobex.Utils.DataException)
    {
      // An unresolvable connection yields no parameters rather than breaking the setup screen.
      return new List<string>();
    }

    // Only DataException is caught above; other exceptions from resolution propagate to the
    // caller.
    return Pelrobex.Data.Transform.Db.DbConnectionParameters.Detect(connectionString);
  }

  /// <summary>
  /// Resolves the incoming web API subscription and describes it as its id and description.
  /// </summary>
  private async Task<string> GetHttpListenerDescription(TransformDefinition tfmDef)
  {
    var incomingWebApiId = GetIncomingWebApiId(tfmDef);
    if (string.IsNullOrEmpty(incomingWebApiId))
      return string.Empty;

    var endpoint = await _mediator.Send(new Pelrobex.Data.Repository.HttpListenerEndpoints.GetByIdRequest(incomingWebApiId));
    // An unknown subscription id yields an empty description rather than an error.
    return endpoint == null ? string.Empty : $"{endpoint.HttpListenerEndpointId} - {endpoint.Description}";
  }

  /// <summary>
  /// Walks from the transform up through its parents to the HTTP listener subscriber scripting transform and returns
  /// its incoming web API subscription id.
  /// </summary>
  private static string GetIncomingWebApiId(TransformDefinition tfmDef)
  {
    var currentTfmDef = tfmDef;
    while (currentTfmDef != null)
    {
      // The search stops at the nearest ancestor of this type and includes the transform itself;
      // if the chain ends without one, the result is empty.
      if (currentTfmDef.TransformType == TransformTypes.eRead && currentTfmDef.TransformSubType == (int)eInputReaderType.eHttpRequestReader)
        return currentTfmDef.Options.GetProperty("httplistener");

      currentTfmDef = currentTfmDef.ParentTransform;
    }

    return string.Empty;
  }

  /// <summary>
  /// Determines the commit behaviour offered for the writer type and lists the record ids that form the fixed
  /// parent hierarchy when committing by a specific transaction.
  /// </summary>
  private static WriterCommitDto BuildCommit(TransformDefinition tfmDef, eOutputWriterType writerType)
  {
    var commit = new WriterCommitDto();

    switch (writerType)
    {
      // These writers support committing with no data and a committable transaction.
      case eOutputWriterType.eCSVWriter:
      case eOutputWriterType.eXMLWriter:
      case eOutputWriterType.eJSONWriter:
        commit.SupportsCommitNoData = true;
        commit.SupportsCommittableTransaction = true;
        break;
      // SQL writers support a committable transaction only.
      case eOutputWriterType.eDBWriter:
        commit.SupportsCommitNoData = false;
        commit.SupportsCommittableTransaction = true;
        break;
      // Other writers offer no commit options.
      default:
        commit.SupportsCommitNoData = false;
        commit.SupportsCommittableTransaction = false;
        break;
    }

    // Transaction ids are computed only when a committable transaction is offered; otherwise the
    // DTO keeps its default list.
    if (commit.SupportsCommittableTransaction)
      commit.CommittableTransactionIds = CommittableTransactions(tfmDef);

    return commit;
  }

  /// <summary>
  /// Walks down the record hierarchy while each level contains exactly one record, returning those record ids. These
  /// form the set of unambiguous fixed parents that can be nominated as a committable transaction. The walk stops as
  /// soon as a level does not hold exactly one record.
  /// </summary>
  private static List<string> CommittableTransactions(TransformDefinition tfmDef)
  {
    var committable = new List<string>();
    var parentId = string.Empty;

    // Example: root A has one child B, B has two children; the result is [A, B]. If the root level
    // has zero or several records, the result is empty.
    while (true)
    {
      var children = tfmDef.TransformRecordsByParent(parentId);
      // The loop ends once a level does not hold exactly one record, so a cycle of single records
      // in the parent ids would never terminate.
      if (children.Count != 1)
        break;

      committable.Add(children[0].RecordId);
      parentId = children[0].RecordId;
    }

    return committable;
  }

  // ---------------------------------------------------------------------------------------------------------------
  // Validation and normalisation

  /// <summary>
  /// Validates and normalises the supplied writer options, throwing for unknown attributes or invalid values.
  /// </summary>
  private static Dictionary<string, string> NormaliseOptions(eOutputWriterType writerType, Dictionary<string, string> options)
  {
    var normalised = new Dictionary<string, string>();
    foreach (var (key, value) in options ?? new Dictionary<string, string>())
    {
      // Keys are checked against the writer type's catalog, so options of other writer types are
      // rejected rather than ignored.
      var option = WriterOptionCatalog.FindOption(writerType, key) ?? throw BadRequestException($"Unknown option '{key}' for writer type '{writerType}'.");
      if (!option.TryNormalise(value, out var clientValue))
        throw BadRequestException($"Invalid value '{value}' for option '{key}'.");

      // The normalised value is stored rather than the raw one, so clients may send any form that
      // TryNormalise accepts.
      normalised[key] = clientValue;
    }
    return normalised;
  }

  /// <summary>
  /// Validates and normalises the supplied IO controller properties.
  /// </summary>
  private static Dictionary<string, string> NormaliseControllerProperties(IOControllerType controllerType, Dictionary<string, string> properties)
  {
    var normalised = new Dictionary<string, string>();
    foreach (var (key, value) in properties ?? new Dictionary<string, string>())
    {
      // Lookup uses the requested type, not the controller's current type, so properties for a
      // type change validate against the new type.
      var property = WriterOptionCatalog.FindControllerProperty(controllerType, key) ?? throw BadRequestException($"Unknown property '{key}' for IO controller type '{controllerType}'.");
      if (!property.TryNormalise(value, out var clientValue))
        throw BadRequestException($"Invalid value '{value}' for property '{key}'.");

      normalised[key] = clientValue;
    }
    return normalised;
  }

  /// <summary>
  /// Returns the configured SQL write operation for the writer transform.
  /// </summary>
  private static eDBWriteSqlOperation GetDbOperation(TransformDefinition tfmDef)
  {
    return tfmDef.Options.GetProperty<eDBWriteSqlOperation>(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT);
  }
}
