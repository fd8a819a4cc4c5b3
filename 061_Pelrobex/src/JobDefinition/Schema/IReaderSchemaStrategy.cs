/*
 * Reader-type strategy for schema detection. It says whether a transform is a valid source and
 * whether an IO controller must be validated, creates a schema reader from a sample, and supplies
 * an intrinsic schema. It also appends controller fields to a snapshot, copies snapshot details
 * onto record and field definitions, and resolves a root option from the top record.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
   public interface IReaderSchemaStrategy
   {
      eInputReaderType                     ReaderType { get; }
      bool                                 RequiresValidController { get; }

      bool                                 IsValidSource(TransformDefinition tfmDef);
      bool                                 ValidateController(TransformDefinition tfmDef, IOControllerAdapter ioAdapter);
      ISchemaReader                        CreateReader(TransformDefinition tfmDef, SchemaSampleSource sample);
      SchemaSnapshot                       IntrinsicSchema(TransformDefinition tfmDef);
      void                                 AppendControllerFields(SchemaSnapshot snapshot, IOControllerAdapter ioAdapter);
      void                                 StampRecordAttributes(TransformRecordDefinition recDef, SchemaRecord snapshotRecord);
      void                                 StampFieldAttributes(TransformRecordField field, SchemaField snapshotField, SchemaRecord snapshotRecord);
      string                               ResolvedRootOption(SchemaRecord topRecord);
   }
}
