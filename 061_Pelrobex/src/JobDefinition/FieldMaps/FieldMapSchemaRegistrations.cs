/*
 * Builds a registry of field-map schemas. Each schema describes, for a transform type and optional
 * reader or writer subtype, which attributes a field carries, which grid columns show them, when
 * each column's value is written back, and what the field list may do. CreateDefault makes a new
 * registry and hands it to Register, which adds the schemas in a fixed order, some paired with a
 * factory that creates a field source. The builders share helpers: ReaderSchema, PathReaderSchema,
 * ByNameBoundReaderSchema and WriterSchema set common shapes, WriterColumns prepends shared
 * columns, and the value checks and option predicates decide which column values are written. Some
 * schemas add per-record capability functions, default attributes drawn from a table adapter, or
 * hooks that rewrite the saved record's field attributes after each save.
 */
using System.Collections.Generic;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.FieldMaps
{
  /// <summary>
  /// Builds the default field-map schema registry and registers every descriptor.
  /// </summary>
  public static class FieldMapSchemaRegistrations
  {
    /// <summary>
    /// Creates a registry with the default field-map schemas registered. The given
    /// metadata client is passed to the custom reader's field source.
    /// </summary>
    /// <param name="metaDataClient">Optional metadata client used to supply custom schemas.</param>
    public static FieldMapSchemaRegistry CreateDefault(IMetaDataClient metaDataClient = null)
    {
      // The registry is new on each call, so each caller gets its own populated instance.
      var registry = new FieldMapSchemaRegistry();
      // A null metadata client is allowed here and passes unchanged into Register, where only the
      // custom reader's field-source factory captures it.
      Register(registry, metaDataClient);
      return registry;
    }

    /// <summary>
    /// Registers all field-map schema descriptors against the registry.
    /// </summary>
    /// <param name="registry">The registry to populate.</param>
    /// <param name="metaDataClient">Optional metadata client used by the custom reader family.</param>
    public static void Register(FieldMapSchemaRegistry registry, IMetaDataClient metaDataClient = null)
    {
      // Schemas registered with one argument get no field-source factory from this method. Those
      // with a second argument pass a lambda that ignores the transform definition and creates a
      // fresh source on each call.
      registry.Register(MapSchema());
      registry.Register(SortSchema());
      registry.Register(TranslateSchema());
      // Flatten and hierarchy each get a source of their own type; the parameter name differs
      // between the two lambdas, but neither lambda reads it.
      registry.Register(FlattenSchema(), transformDefinition => new FlattenFieldSource());
      registry.Register(HierarchySchema(), tfmDef => new HierarchyFieldSource());
      registry.Register(AggregateSchema());
      registry.Register(SystemConnectorSchema(), transformDefinition => new SystemConnectorFieldSource());
      // The CSV, Excel, form-url, HTTP request, database and parameter readers share the
      // acknowledged-schema field source. The JSON, XML and fixed-width readers registered among
      // them get none.
      registry.Register(CsvReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      registry.Register(ExcelReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      registry.Register(JsonReaderSchema());
      registry.Register(XmlReaderSchema());
      registry.Register(FormUrlReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      registry.Register(HttpRequestReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      registry.Register(FixedWidthReaderSchema());
      registry.Register(DbReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      registry.Register(ParameterReaderSchema(), transformDefinition => new AcknowledgedSchemaFieldSource());
      // The lambda captures metaDataClient, so every custom reader source built later holds the
      // client given to Register, or null when none was supplied.
      registry.Register(CustomReaderSchema(), transformDefinition => new CustomReaderFieldSource(metaDataClient));
      // From here on only writer schemas are registered, and none of them has a field-source
      // factory.
      registry.Register(CsvWriterSchema());
      registry.Register(ExcelWriterSchema());
      registry.Register(FixedWidthWriterSchema());
      registry.Register(RedirectWriterSchema());
      registry.Register(FormUrlWriterSchema());
      registry.Register(JsonWriterSchema());
      registry.Register(XmlWriterSchema());
      registry.Register(DbWriterSchema());
    }

    #region Wrappers

    /// <summary>
    /// Map wrapper: renames and retypes fields, with the evaluation attributes and log key.
    /// The import field name is the identity key.
    /// </summary>
    private static FieldMapSchema MapSchema()
    {
      // Rows are keyed by the import field name, so a rename changes only the new-name attribute
      // while the current name stays read-only. Evaluate is written whenever its text parses as a
      // boolean, so an explicit False is stored as well as True. Evaluate String is written only
      // when non-empty. Log Key defaults to 0 and has no write condition.
      return new FieldMapSchema(TransformTypes.eMap)
      {
        Capabilities = FieldMapCapabilities.Write
                     | FieldMapCapabilities.SortToSchema,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_IMPORT_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Current Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("New Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_IS_EVAL, FieldMapColumnKind.Boolean)
                        .WithHeader("Evaluate")
                        .WithWriteWhen(value => bool.TryParse(value, out var parsed)),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, FieldMapColumnKind.Expression)
                        .WithHeader("Evaluate String")
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, FieldMapColumnKind.Integer)
                        .WithHeader("Log Key")
                        .WithDefault("0")
        }
      };
    }

    /// <summary>
    /// Sort wrapper: sort keys and directions over the sourced fields, with no capabilities.
    /// </summary>
    private static FieldMapSchema SortSchema()
    {
      // No capability flags are set. Sort key and direction are written only when they parse as an
      // integer other than zero: "2" and "-1" are written, while "0", empty or "abc" leave the
      // attribute out, so zero stands for an unsorted field.
      return new FieldMapSchema(TransformTypes.eSort)
      {
        Capabilities = FieldMapCapabilities.None,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Sort Key")
                        .WithWriteWhen(IsNonZeroInteger),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR, FieldMapColumnKind.Integer)
                        .WithHeader("Sort Direction")
                        .WithWriteWhen(IsNonZeroInteger)
        }
      };
    }

    /// <summary>
    /// Translate wrapper: per-column type conversion plus the matching renames.
    /// </summary>
    private static FieldMapSchema TranslateSchema()
    {
      // Uses the same identity, template and first four columns as the map wrapper, but sets
      // Refresh instead of SortToSchema and has no evaluation or log-key columns.
      return new FieldMapSchema(TransformTypes.eTranslate)
      {
        Capabilities = FieldMapCapabilities.Write | FieldMapCapabilities.Refresh,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_IMPORT_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Current Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("New Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type")
        }
      };
    }

    /// <summary>
    /// Flatten wrapper: only flatten-sourced records get the rename capability.
    /// </summary>
    private static FieldMapSchema FlattenSchema()
    {
      // Capabilities holds the static Write flag, while CapabilitiesFor works per record. Every
      // record gets Write, and RenamableFields is added only when FlattenFieldWalker reports the
      // record as flatten-sourced. Fields are identified by the pair of import id and import field
      // name. Those two read-only columns are written back only when non-empty, and
      // SeedNameFromParent is switched off.
      return new FieldMapSchema(TransformTypes.eFlatten)
      {
        Capabilities = FieldMapCapabilities.Write,
        CapabilitiesFor = (transformDefinition, recordId)
          => FieldMapCapabilities.Write
           | (FlattenFieldWalker.IsFlattenSourcedRecord(transformDefinition, recordId)
               ? FieldMapCapabilities.RenamableFields
               : FieldMapCapabilities.None),
        SeedNameFromParent = false,
        FieldIdentityAttributes = new[]
        {
          GlobalResources.XML_GENERIC_IMPORT_ID_ATTR,
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME
        },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_GENERIC_IMPORT_ID_ATTR,
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_FLD_NAME
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, FieldMapColumnKind.Text)
                        .WithHeader("Import Tran Id")
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Import Field")
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("New Name")
        }
      };
    }

    /// <summary>
    /// Hierarchy wrapper: capabilities are granted per record by
    /// <see cref="HierarchyCapabilities"/>; the fields take renames and the heirarchy key.
    /// </summary>
    private static FieldMapSchema HierarchySchema()
    {
      // The static Capabilities is None, and the per-record result comes from
      // HierarchyCapabilities. The Key column reads its attribute directly and shows 0 as its
      // foreign default. It is written only for integers above zero, so "0", "-3" or text drop the
      // key attribute while "2" keeps it.
      return new FieldMapSchema(TransformTypes.eHeirarchy)
      {
        Capabilities = FieldMapCapabilities.None,
        CapabilitiesFor = HierarchyCapabilities,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_IMPORT_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Input Field Name"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("New Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Key")
                        .WithRead(field => field.AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID))
                        .WithForeignDefault("0")
                        .WithWriteWhen(IsPositiveInteger)
        }
      };
    }

    /// <summary>
    /// System connector wrapper: fixed field set (no add/delete), default attributes from
    /// the table adapter, and the dynamic option stamped after saving.
    /// </summary>
    private static FieldMapSchema SystemConnectorSchema()
    {
      // The field list is fixed because adding and deleting are off. Extra default attributes come
      // from the table adapter passed to DynamicAttributes, and after each save
      // StampDynamicSystemConnectorOption updates the transform options. Log Key shows 0 as its
      // foreign default and is written only when it is a positive integer.
      return new FieldMapSchema(TransformTypes.eCustomConnector)
      {
        Capabilities = FieldMapCapabilities.Write | FieldMapCapabilities.RenamableFields | FieldMapCapabilities.Refresh,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_IMPORT_FLD_NAME },
        AllowAdd = false,
        AllowDelete = false,
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_FLD_TYPE,
          GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY
        },
        DynamicAttributes = (transformDefinition, tableAdapter) => tableAdapter.GetDefaultAttributes(),
        PostSave = StampDynamicSystemConnectorOption,
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Map To Field"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, FieldMapColumnKind.Integer)
                        .WithHeader("Log Key")
                        .WithForeignDefault("0")
                        .WithWriteWhen(IsPositiveInteger)
        }
      };
    }

    /// <summary>
    /// Stamps onto the system connector transform options whether the header record
    /// holds the dynamic company field.
    /// </summary>
    private static void StampDynamicSystemConnectorOption(TransformDefinition transformDefinition,
                                                          TransformRecordDefinition recordDefinition)
    {
      // Only the top (header) record sets the option. Any other record, or a transform with no top
      // record, leaves the options untouched.
      if (transformDefinition.TopRecordDefinition != null
          && recordDefinition.RecordId == transformDefinition.TopRecordDefinition.RecordId)
      {
        // The stored value is the string form of HasField, True or False. The option is therefore
        // rewritten on every save of the header record and becomes False once the company field is
        // absent.
        transformDefinition.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT,
                                                recordDefinition.HasField(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD).ToString(),
                                                false);
      }
    }

    #endregion

    #region Shared capability presets

    /// <summary>
    /// Hierarchy capabilities: parent-sourced records allow writes and renames; other
    /// records get none.
    /// </summary>
    private static FieldMapCapabilities HierarchyCapabilities(TransformDefinition transformDefinition, string recordId)
    {
      // Starts from None, so a record that is not parent-sourced ends with no capabilities at all.
      var capabilities = FieldMapCapabilities.None;

      // IsParentSourced decides per record id, using the transform definition passed in.
      if (HierarchyFieldSource.IsParentSourced(transformDefinition, recordId))
      {
        // Both flags are added together; this function never grants Refresh or SortToSchema.
        capabilities |= FieldMapCapabilities.Write | FieldMapCapabilities.RenamableFields;
      }

      return capabilities;
    }

    /// <summary>
    /// Aggregate-value wrapper: names and types are fixed, but the multi-value flag,
    /// Evaluate flag and expression are editable.
    /// </summary>
    private static FieldMapSchema AggregateSchema()
    {
      // Only SortToSchema is set, without Write. Multi-Value has no write condition, and the
      // hidden write-once flag stays in the template. Evaluate is written only when it parses as
      // True, and Evaluate String only when non-empty. Unlike the map wrapper, a False evaluate
      // flag is dropped rather than stored.
      return new FieldMapSchema(TransformTypes.eAggregate)
      {
        Capabilities = FieldMapCapabilities.SortToSchema,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_FLD_MULTIVALS,
          GlobalResources.XML_ATTR_FLD_WRITEONCE,
          GlobalResources.XML_ATTR_FLD_IS_EVAL,
          GlobalResources.XML_ATTR_FLD_EVAL_VALUE
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_MULTIVALS, FieldMapColumnKind.Boolean)
                        .WithHeader("Multi-Value"),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_FLD_WRITEONCE, FieldMapColumnKind.Boolean),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_IS_EVAL, FieldMapColumnKind.Boolean)
                        .WithHeader("Evaluate")
                        .WithWriteWhen(IsTrueBoolean),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, FieldMapColumnKind.Expression)
                        .WithHeader("Evaluate String")
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value))
        }
      };
    }

    /// <summary>
    /// Prepends the shared hashcode/field-name/type/export columns to writer-specific columns.
    /// </summary>
    private static FieldMapColumn[] WriterColumns(params FieldMapColumn[] writerColumns)
    {
      // These four columns come first in every writer built through this helper, so
      // writer-specific columns always appear after Export.
      var columns = new List<FieldMapColumn>
      {
        FieldMapColumn.Hidden("hashcode"),
        FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                      .WithHeader("Field Name"),
        FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                      .WithHeader("Type"),
        FieldMapColumn.Editable(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, FieldMapColumnKind.Boolean)
                      .WithHeader("Export")
      };

      // Writer columns are appended in the order given. An empty params array, as the Excel writer
      // passes, leaves only the four shared columns.
      columns.AddRange(writerColumns);

      return columns.ToArray();
    }

    #endregion

    #region Readers

    private static FieldMapSchema CsvReaderSchema()
    {
      // The CSV and Excel readers share one shape and differ only in the reader subtype passed on.
      return ReaderSchema(eInputReaderType.eCSVReader);
    }

    private static FieldMapSchema ExcelReaderSchema()
    {
      return ReaderSchema(eInputReaderType.eXLReader);
    }

    private static FieldMapSchema ReaderSchema(eInputReaderType readerType)
    {
      // The reader enum cast to int, together with eRead, selects this schema. Fields are
      // identified by datafield first and import field name second. Key defaults to 0. The hidden
      // datafield, position and on-change attributes are written only when non-empty, so empty
      // values are dropped rather than stored blank. The post-save hook strips the import flag and
      // then restores parent lineage.
      return new FieldMapSchema(TransformTypes.eRead, (int)readerType)
      {
        Capabilities = FieldMapCapabilities.Write | FieldMapCapabilities.RenamableFields,
        AllowAdd = false,
        AllowDelete = false,
        FieldIdentityAttributes = new[] { "datafield", GlobalResources.XML_ATTR_IMPORT_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID,
          GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE,
          "datafield",
          GlobalResources.XML_ATTR_CSV_READ_TRAN_POS
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Key")
                        .WithDefault("0"),
          FieldMapColumn.Hidden("datafield")
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS)
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value))
        },
        PostSave = StripDeadImportFlagAndRestoreParentLineage
      };
    }

    /// <summary>
    /// Strips the import flag from every field, then restores the parent lineage.
    /// </summary>
    private static void StripDeadImportFlagAndRestoreParentLineage(TransformDefinition transformDefinition,
                                                                   TransformRecordDefinition recordDefinition)
    {
      // Every field loses the import flag first, whether or not it has a parent match, so a field
      // not found in the parent header ends up without the flag.
      foreach (var field in recordDefinition)
      {
        field.DeleteAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
      }

      // This call must come after the strip. RestoreParentLineage sets the flag again on fields
      // matched in the parent header, and calling it first would let the loop above erase what it
      // set.
      RestoreParentLineage(transformDefinition, recordDefinition);
    }

    #endregion

    #region Readers (path variants)

    private static FieldMapSchema JsonReaderSchema()
    {
      // JSON adds datafield to the template after the six shared attributes; XML passes no extras.
      return PathReaderSchema(eInputReaderType.eJSONReader, "JSON Path",
                              "datafield");
    }

    private static FieldMapSchema XmlReaderSchema()
    {
      return PathReaderSchema(eInputReaderType.eXMLReader, "XPath");
    }

    /// <summary>
    /// Shared shape for the path-based readers (JSON/XML): editable name/type, relative
    /// flag with its existing default, a path column (JPath for JSON, XPath for XML).
    /// </summary>
    private static FieldMapSchema PathReaderSchema(eInputReaderType readerType,
                                                   string pathHeader,
                                                   params string[] extraTemplateAttributes)
    {
      // The base template includes the import flag, even though only name, type, relative and path
      // have columns.
      var templateAttributes = new List<string>
      {
        "hashcode",
        GlobalResources.XML_ATTR_FLD_NAME,
        GlobalResources.XML_GENERIC_TYPE_ATTR,
        GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD,
        GlobalResources.XML_ATTR_XML_READ_REL_PATH,
        GlobalResources.XML_ATTR_XML_READ_XPATH
      };

      // Extras go at the end, so for JSON the template is the six base attributes followed by
      // datafield.
      templateAttributes.AddRange(extraTemplateAttributes);

      // Unlike the CSV reader, these path readers allow adding and deleting fields and identify
      // fields by name only. Relative defaults to the string True. The path column takes the
      // header passed in, so the same attribute holds either a JSON path or an XPath.
      return new FieldMapSchema(TransformTypes.eRead, (int)readerType)
      {
        Capabilities = FieldMapCapabilities.Write,
        AllowAdd = true,
        AllowDelete = true,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = templateAttributes.ToArray(),
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_REL_PATH, FieldMapColumnKind.Boolean)
                        .WithHeader("Relative")
                        .WithDefault(bool.TrueString),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_XPATH, FieldMapColumnKind.Text)
                        .WithHeader(pathHeader)
        }
      };
    }

    private static FieldMapSchema FormUrlReaderSchema()
    {
      // Of the four by-name readers, only the database reader passes includeKeyColumn as true.
      return ByNameBoundReaderSchema(eInputReaderType.eFormURLEncodedReader, includeKeyColumn: false);
    }

    private static FieldMapSchema HttpRequestReaderSchema()
    {
      return ByNameBoundReaderSchema(eInputReaderType.eHttpRequestReader, includeKeyColumn: false);
    }

    private static FieldMapSchema DbReaderSchema()
    {
      return ByNameBoundReaderSchema(eInputReaderType.eDBReader, includeKeyColumn: true);
    }

    private static FieldMapSchema ParameterReaderSchema()
    {
      return ByNameBoundReaderSchema(eInputReaderType.eParameterReader, includeKeyColumn: false);
    }

    /// <summary>
    /// Schema for readers whose fields look up by name (form-url, http request, database,
    /// parameter): read-only name, editable type and, optionally, a key column.
    /// </summary>
    private static FieldMapSchema ByNameBoundReaderSchema(eInputReaderType readerType,
                                                          bool includeKeyColumn)
    {
      // Template and columns are built as lists so the key attributes can be appended
      // conditionally before conversion to arrays.
      var templateAttributes = new List<string>
      {
        "hashcode",
        GlobalResources.XML_ATTR_FLD_NAME,
        GlobalResources.XML_GENERIC_TYPE_ATTR
      };

      var columns = new List<FieldMapColumn>
      {
        FieldMapColumn.Hidden("hashcode"),
        FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                      .WithHeader("Field Name"),
        FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                      .WithHeader("Type")
      };

      // With the key enabled, two attributes join the template but only the key gets a column; the
      // on-change attribute has no column here. Key defaults to 0.
      if (includeKeyColumn)
      {
        templateAttributes.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
        templateAttributes.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
        columns.Add(FieldMapColumn.Editable(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, FieldMapColumnKind.PositiveInteger)
                                  .WithHeader("Key")
                                  .WithDefault("0"));
      }

      // Only RenamableFields is set and adding and deleting are off. RestoreParentLineage runs
      // after save, so fields matched in the parent header regain their import name and import
      // flag.
      return new FieldMapSchema(TransformTypes.eRead, (int)readerType)
      {
        Capabilities = FieldMapCapabilities.RenamableFields,
        AllowAdd = false,
        AllowDelete = false,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = templateAttributes.ToArray(),
        Columns = columns.ToArray(),
        PostSave = RestoreParentLineage
      };
    }

    /// <summary>
    /// Restores the parent-lineage import attributes: each field matched by hashcode in
    /// the parent header record gets the parent's name as import name when it has none,
    /// and the import flag is set.
    /// </summary>
    private static void RestoreParentLineage(TransformDefinition transformDefinition,
                                             TransformRecordDefinition recordDefinition)
    {
      // The null-conditional handles a transform with no parent. The check below then covers both
      // that case and a parent without a top record, and in either case nothing is changed.
      var parentHeader = transformDefinition.ParentTransform?.TopRecordDefinition;

      if (parentHeader == null)
      {
        return;
      }

      foreach (var field in recordDefinition)
      {
        // Fields are matched to the parent header by hashcode, not by name. Fields with no match
        // are skipped and keep their attributes as they are.
        var parentField = parentHeader.FieldByHash(field.HashCode);

        if (parentField == null)
        {
          continue;
        }

        // An existing import name is kept; only a null or empty one is filled from the parent
        // field's name. Example: a field with no import name whose parent match is named CustName
        // gets CustName, while a field already holding OldName keeps OldName.
        if (string.IsNullOrEmpty(field.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)))
        {
          field.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, parentField.Name);
        }

        // The flag is set on each matched field, whether or not the import name was just filled
        // in.
        field.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
      }
    }

    private static FieldMapSchema FixedWidthReaderSchema()
    {
      // Fixed-width reading allows adding and deleting fields. Position and length are editable
      // positive integers with no default or write condition, and the on-change attribute stays in
      // the template without a column.
      return new FieldMapSchema(TransformTypes.eRead, (int)eInputReaderType.eFixedLengthReader)
      {
        Capabilities = FieldMapCapabilities.Write,
        AllowAdd = true,
        AllowDelete = true,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_FIX_READ_TRAN_POS,
          GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH,
          GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE
        },
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_READ_TRAN_POS, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Position"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_READ_TRAN_LENGTH, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Length")
        }
      };
    }

    private static FieldMapSchema CustomReaderSchema()
    {
      // Like the by-name readers, this allows only renames and runs RestoreParentLineage after
      // save. It has no key option and takes default attributes from the table adapter, and its
      // field source, created in Register, holds the metadata client.
      return new FieldMapSchema(TransformTypes.eRead, (int)eInputReaderType.eCustomReader)
      {
        Capabilities = FieldMapCapabilities.RenamableFields,
        AllowAdd = false,
        AllowDelete = false,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        DynamicAttributes = (tfmDef, tableAdapter) => tableAdapter.GetDefaultAttributes(),
        Columns = new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.Editable(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type")
        },
        PostSave = RestoreParentLineage
      };
    }

    #endregion

    #region Writers

    /// <summary>
    /// Shared shape for writers: no add/delete, fields identified by name.
    /// </summary>
    private static FieldMapSchema WriterSchema(eOutputWriterType writerType,
                                               FieldMapCapabilities capabilities,
                                               string[] templateAttributes,
                                               FieldMapColumn[] columns)
    {
      // Each writer uses eWrite with the writer enum cast to int as subtype, disallows adding and
      // deleting, and identifies fields by name. Capabilities, template and columns are taken from
      // the caller as given.
      return new FieldMapSchema(TransformTypes.eWrite, (int)writerType)
      {
        Capabilities = capabilities,
        AllowAdd = false,
        AllowDelete = false,
        FieldIdentityAttributes = new[] { GlobalResources.XML_ATTR_FLD_NAME },
        TemplateAttributes = templateAttributes,
        Columns = columns
      };
    }

    private static FieldMapSchema CsvWriterSchema()
    {
      // The Field Heading column reads mapto and falls back to the field name, and its default is
      // also the field name, so a field without a heading shows its own name.
      return WriterSchema(eOutputWriterType.eCSVWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          "mapto"
        },
        WriterColumns(
          FieldMapColumn.Editable("mapto", FieldMapColumnKind.Text)
                        .WithHeader("Field Heading")
                        .WithRead(MapToOrFieldName)
                        .WithDefault(field => field.Name)));
    }

    private static string MapToOrFieldName(TransformRecordField field)
    {
      // The ?? fallback applies only when the attribute is null. A missing mapto gives the field
      // name, while an empty one is returned as empty.
      return field.AttributeByName("mapto") ?? field.Name;
    }

    private static FieldMapSchema ExcelWriterSchema()
    {
      // Excel writers get only the shared columns, because nothing is passed to WriterColumns:
      // hashcode, name, type and Export.
      return WriterSchema(eOutputWriterType.eXLWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        WriterColumns());
    }
    private static FieldMapSchema FixedWidthWriterSchema()
    {
      // Fixed-width output adds justification, truncation, position and length columns, plus the
      // same Field Heading column as CSV with its field-name fallback.
      return WriterSchema(eOutputWriterType.eFixedLengthWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST,
          GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE,
          GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS,
          GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH,
          "mapto"
        },
        WriterColumns(
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_WRITE_FLD_LEFT_JUST, FieldMapColumnKind.Boolean)
                        .WithHeader("Left Justify"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE, FieldMapColumnKind.Boolean)
                        .WithHeader("Allow Truncation"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_POS, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Position"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_FIX_WRITE_TRAN_LENGTH, FieldMapColumnKind.PositiveInteger)
                        .WithHeader("Length"),
          FieldMapColumn.Editable("mapto", FieldMapColumnKind.Text)
                        .WithHeader("Field Heading")
                        .WithRead(MapToOrFieldName)
                        .WithDefault(field => field.Name)));
    }

    private static FieldMapSchema RedirectWriterSchema()
    {
      // The redirect writer has no capabilities and hides the import name and type. Log Key is
      // read directly from its attribute and written only when the text parses as a decimal, so
      // "5" and "1.5" are kept while empty or non-numeric text is dropped.
      return WriterSchema(eOutputWriterType.eRedirectWriter, FieldMapCapabilities.None,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_IMPORT_FLD_NAME),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.Hidden(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, FieldMapColumnKind.Integer)
                        .WithHeader("Log Key")
                        .WithRead(field => field.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY))
                        .WithWriteWhen(IsDecimal)
        });
    }

    private static FieldMapSchema FormUrlWriterSchema()
    {
      // Response JPath is written only under sequential-text rewriting and only when non-empty.
      // The hidden form field type is written whenever the post type is multipart form data,
      // whatever its own value, and is dropped otherwise.
      return WriterSchema(eOutputWriterType.eFormURLWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_XML_READ_XPATH,
          "returnpath"
        },
        WriterColumns(
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_XPATH, FieldMapColumnKind.Text)
                        .WithHeader("Parameter"),
          FieldMapColumn.Editable("returnpath", FieldMapColumnKind.Text)
                        .WithHeader("Response JPath")
                        .WithWriteWhen(FormUrlResponseRewriteEnabled),
          FieldMapColumn.Hidden("formfldtype", FieldMapColumnKind.Integer)
                        .WithRead(field => field.AttributeByName("formfldtype"))
                        .WithWriteWhen(FormUrlIsMultipartPost)));
    }

    private static FieldMapSchema JsonWriterSchema()
    {
      // Response JPath is written only when rewriting is SequentialText or KeyedText, the IO
      // controller is HTTP and the value is non-empty. The hidden relative flag reads as True when
      // absent and is written only when False, so True is stored by leaving it out. The hidden
      // default value is written only when non-empty, and the rewrite key only when True.
      return WriterSchema(eOutputWriterType.eJSONWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_XML_READ_REL_PATH,
          GlobalResources.XML_ATTR_XML_READ_XPATH,
          "returnpath"
        },
        WriterColumns(
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_XPATH, FieldMapColumnKind.Text)
                        .WithHeader("JPath"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_REL_PATH, FieldMapColumnKind.Boolean)
                        .WithHeader("Relative"),
          FieldMapColumn.Editable("returnpath", FieldMapColumnKind.Text)
                        .WithHeader("Response JPath")
                        .WithWriteWhen(JsonResponseWriteEnabled),
          FieldMapColumn.Hidden("returnisrel", FieldMapColumnKind.Boolean)
                        .WithRead(ReturnPathIsRelativeOrTrue)
                        .WithWriteWhen(JsonReturnIsRelativeFalse),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, FieldMapColumnKind.Text)
                        .WithWriteWhen(value => !string.IsNullOrEmpty(value)),
          FieldMapColumn.Hidden("rewritekey", FieldMapColumnKind.Boolean)
                        .WithWriteWhen(IsTrueBoolean)));
    }

    private static FieldMapSchema XmlWriterSchema()
    {
      // The XML writer has the largest template, including namespace, CDATA, length limits, the
      // required flag and default-value attributes, mostly as hidden columns. Its hidden relative
      // flag uses the same check as Response XPath. Unlike JSON, any non-empty value, True or
      // False, is written whenever response writing is enabled.
      return WriterSchema(eOutputWriterType.eXMLWriter,
        FieldMapCapabilities.SortToSchema,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
          GlobalResources.XML_GENERIC_TYPE_ATTR,
          GlobalResources.XML_ATTR_XML_READ_REL_PATH,
          GlobalResources.XML_ATTR_XML_READ_XPATH,
          GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME,
          GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE,
          GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME,
          GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE,
          GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA,
          GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH,
          GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH,
          GlobalResources.XML_ATTR_XML_WRITE_REQUIRED,
          "returnpath"
        },
        WriterColumns(
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_XPATH, FieldMapColumnKind.Text)
                        .WithHeader("XPath"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_READ_REL_PATH, FieldMapColumnKind.Boolean)
                        .WithHeader("Relative"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Attribute"),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA, FieldMapColumnKind.Boolean),
          FieldMapColumn.Editable("returnpath", FieldMapColumnKind.Text)
                        .WithHeader("Response XPath")
                        .WithWriteWhen(XmlResponseWriteEnabled),
          FieldMapColumn.Hidden("returnisrel", FieldMapColumnKind.Boolean)
                        .WithRead(ReturnPathIsRelativeOrTrue)
                        .WithWriteWhen(XmlResponseWriteEnabled),
          FieldMapColumn.Hidden("rewritekey", FieldMapColumnKind.Boolean)
                        .WithWriteWhen(IsTrueBoolean),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH, FieldMapColumnKind.Integer)
                        .WithRead(field => field.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH)),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH, FieldMapColumnKind.Integer)
                        .WithRead(field => field.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH)),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_REQUIRED, FieldMapColumnKind.Boolean)
                        .WithRead(field => field.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_REQUIRED)),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE),
          FieldMapColumn.Hidden(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE)));
    }

    private static bool FormUrlResponseRewriteEnabled(TransformDefinition transformDefinition, string value)
    {
      // Only SequentialText rewriting qualifies here, unlike the JSON and XML checks, which also
      // accept KeyedText. The value must also be non-empty.
      return transformDefinition.Options.GetProperty<WriterRewriteType>("rewrite")
               == WriterRewriteType.SequentialText
          && !string.IsNullOrEmpty(value);
    }

    private static bool FormUrlIsMultipartPost(TransformDefinition transformDefinition, string value)
    {
      // The value argument is not used, so the result depends only on the transform's posttype
      // option.
      return transformDefinition.Options.GetProperty<PostURLType>("posttype")
               == PostURLType.MultipartFormData;
    }

    private static bool JsonResponseWriteEnabled(TransformDefinition transformDefinition, string value)
    {
      var rewriteType = transformDefinition.Options.GetProperty<WriterRewriteType>("rewrite");

      // All three conditions must hold: rewrite is SequentialText or KeyedText, the IO controller
      // is the HTTP controller, and the value is non-empty. Example: KeyedText with any non-HTTP
      // controller gives false whatever the value.
      return (rewriteType == WriterRewriteType.SequentialText
           || rewriteType == WriterRewriteType.KeyedText)
          && transformDefinition.IOController.Type == IOControllerType.eHttpController
          && !string.IsNullOrEmpty(value);
    }

    private static bool JsonReturnIsRelativeFalse(TransformDefinition transformDefinition, string value)
    {
      // The checks short-circuit in order: response writing must be enabled, the value must parse
      // as a boolean, and it must be false. Example: "False" under HTTP with KeyedText gives true;
      // "True" or "maybe" gives false, so the attribute is dropped.
      return JsonResponseWriteEnabled(transformDefinition, value)
          && bool.TryParse(value, out var isRelative)
          && !isRelative;
    }

    private static string ReturnPathIsRelativeOrTrue(TransformRecordField field)
    {
      var value = field.AttributeByName("returnisrel");

      // A missing or empty attribute reads as True, which matches the JSON writer's rule of
      // storing the flag only when it is False.
      if (string.IsNullOrEmpty(value))
      {
        return bool.TrueString;
      }

      // Any value that does not parse counts as False. Example: "true" gives True, while "False"
      // and "yes" both give False.
      return (bool.TryParse(value, out var isRelative) && isRelative).ToString();
    }

    private static bool XmlResponseWriteEnabled(TransformDefinition transformDefinition, string value)
    {
      var rewriteType = transformDefinition.Options.GetProperty<WriterRewriteType>("rewrite");

      // Uses the same three conditions as JsonResponseWriteEnabled: SequentialText or KeyedText
      // rewriting, an HTTP IO controller and a non-empty value.
      return (rewriteType == WriterRewriteType.SequentialText
           || rewriteType == WriterRewriteType.KeyedText)
          && transformDefinition.IOController.Type == IOControllerType.eHttpController
          && !string.IsNullOrEmpty(value);
    }

    private static FieldMapSchema DbWriterSchema()
    {
      // The database writer has no capabilities. Name and type are read-only, while the SQL
      // command and mapto column are editable with no default or write condition.
      return WriterSchema(eOutputWriterType.eDBWriter, FieldMapCapabilities.None,
        new[]
        {
          "hashcode",
          GlobalResources.XML_ATTR_FLD_NAME,
          GlobalResources.XML_GENERIC_TYPE_ATTR
        },
        new[]
        {
          FieldMapColumn.Hidden("hashcode"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_ATTR_FLD_NAME, FieldMapColumnKind.Text)
                        .WithHeader("Field Name"),
          FieldMapColumn.ReadOnly(GlobalResources.XML_GENERIC_TYPE_ATTR, FieldMapColumnKind.FieldType)
                        .WithHeader("Type"),
          FieldMapColumn.Editable(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP, FieldMapColumnKind.Text)
                        .WithHeader("SQL Command"),
          FieldMapColumn.Editable("mapto", FieldMapColumnKind.Text)
                        .WithHeader("Column")
        });
    }

    #endregion

    #region Value checks

    private static bool IsNonZeroInteger(string value)
    {
      // Parses with int.TryParse. "0" and unparseable text both give false, while negatives such
      // as "-1" pass.
      return int.TryParse(value, out var number) && number != 0;
    }

    private static bool IsTrueBoolean(string value)
    {
      // True only for text that parses as the boolean true, which bool.TryParse matches
      // case-insensitively. "False", empty and "1" all give false.
      return bool.TryParse(value, out var flag) && flag;
    }

    private static bool IsPositiveInteger(string value)
    {
      // Stricter than IsNonZeroInteger: "-1" and "0" fail, "3" passes.
      return int.TryParse(value, out var number) && number > 0;
    }

    private static bool IsDecimal(string value)
    {
      // Any text that parses as a decimal passes, including negatives and fractions. Parsing
      // follows the current culture's number format.
      return decimal.TryParse(value, out var number);
    }

    #endregion
  }
}
