/*
 * Detects schema for the custom reader type: a source counts as valid when the first
 * SYS_CONNECT_SYSID_OPT entry and the SYS_CONNECT_TRAN_TYPE_OPT option are both non-empty. The
 * reader is built from the record attribute list that the injected metadata provider returns for
 * the definition, and the sample is never read. Stamping copies each source attribute pair of a
 * snapshot record or field onto the matching definition record or field.
 */
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Custom .NET reader schema detection. Structure is obtained from the metadata provider's record attributes;
    /// stamping copies each source attribute onto the matching record or field.
    /// </summary>
    public class CustomReaderSchemaStrategy : ReaderSchemaStrategyBase
    {
        /// <summary>
        /// Called once per CreateReader with the definition being detected; its list goes straight
        /// into CustomSchemaReader.
        /// </summary>
        private readonly Func<TransformDefinition, List<RecordAttributes>> _metadataProvider;

        public CustomReaderSchemaStrategy( Func<TransformDefinition, List<RecordAttributes>> metadataProvider )
        {
            _metadataProvider = metadataProvider;
        }

        public override eInputReaderType ReaderType => eInputReaderType.eCustomReader;

        /// <summary>
        /// Custom detection does not require a valid controller configuration.
        /// </summary>
        public override bool RequiresValidController => false;

        public override bool IsValidSource( TransformDefinition tfmDef )
        {
            // Only the first value of the property list counts, so a list whose first entry is
            // empty fails even when later entries are set.
            return ! string.IsNullOrEmpty( tfmDef.Options.GetPropertyList( GlobalResources.SYS_CONNECT_SYSID_OPT ).FirstOrDefault() )
                && ! string.IsNullOrEmpty( tfmDef.Options.GetProperty( GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT ) );
        }

        public override ISchemaReader CreateReader( TransformDefinition tfmDef, SchemaSampleSource sample )
        {
            return new CustomSchemaReader( _metadataProvider( tfmDef ) );
        }

        public override void StampRecordAttributes( TransformRecordDefinition recDef, SchemaRecord snapshotRecord )
        {
            StampSourceAttributes( snapshotRecord.SourceAttributes, ( key, value ) => recDef.SetAttribute( key, value ) );
        }

        public override void StampFieldAttributes( TransformRecordField field, SchemaField snapshotField, SchemaRecord snapshotRecord )
        {
            StampSourceAttributes( snapshotField.SourceAttributes, ( key, value ) => field.SetAttribute( key, value ) );
        }

        /// <summary>
        /// Shared by both stamp hooks, with the target chosen by setAttribute; a null dictionary
        /// stamps nothing and leaves existing attributes as they were.
        /// </summary>
        private static void StampSourceAttributes( Dictionary<string, string> sourceAttributes, Action<string, string> setAttribute )
        {
            if ( sourceAttributes == null )
            {
                return;
            }

            foreach ( KeyValuePair<string, string> attribute in sourceAttributes )
            {
                setAttribute( attribute.Key, attribute.Value );
            }
        }
    }
}
