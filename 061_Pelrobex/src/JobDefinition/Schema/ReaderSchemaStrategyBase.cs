/*
 * Gives the reader schema strategies shared defaults: subclasses must supply ReaderType and
 * CreateReader, and may override the rest. By default every source is valid and the controller is
 * required and judged by the adapter. There is no intrinsic schema or root option, and no
 * controller fields or attributes are added. The sample helpers turn a missing sample into a
 * JobDefinitionException carrying NO_SAMPLE_MESSAGE, so a CreateReader that calls them fails
 * before building any reader.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Shared shape of the schema detection strategies: sample loading helpers, permissive source validation,
    /// adapter-based controller validation and writes-only-what-is-detected defaults for the optional hooks.
    /// </summary>
    public abstract class ReaderSchemaStrategyBase : IReaderSchemaStrategy
    {
        public abstract eInputReaderType ReaderType
        {
            get;
        }

        public abstract ISchemaReader CreateReader( TransformDefinition tfmDef, SchemaSampleSource sample );

        /// <summary>
        /// True unless overridden; CustomReaderSchemaStrategy overrides it with false.
        /// </summary>
        public virtual bool RequiresValidController => true;

        public const string NO_SAMPLE_MESSAGE = "No sample available to read from the configured source.";

        /// <summary>
        /// Whitespace-only text counts as missing, so a sample of just spaces and newlines throws.
        /// </summary>
        protected static string RequireTextSample( SchemaSampleSource sample )
        {
            string text = sample.Text();
            if ( string.IsNullOrWhiteSpace( text ) )
            {
                throw new JobDefinitionException( NO_SAMPLE_MESSAGE );
            }

            return text;
        }

        /// <summary>
        /// Both a null array and a zero-length array throw.
        /// </summary>
        protected static byte[] RequireBinarySample( SchemaSampleSource sample )
        {
            byte[] bytes = sample.Binary();
            if ( bytes == null || bytes.Length == 0 )
            {
                throw new JobDefinitionException( NO_SAMPLE_MESSAGE );
            }

            return bytes;
        }

        public virtual bool IsValidSource( TransformDefinition tfmDef )
        {
            return true;
        }

        /// <summary>
        /// Defers entirely to the adapter; DbReaderSchemaStrategy widens this to accept
        /// parameterised connections.
        /// </summary>
        public virtual bool ValidateController( TransformDefinition tfmDef, IOControllerAdapter ioAdapter )
        {
            return ioAdapter.IsValidController();
        }

        /// <summary>
        /// Null means the strategy has no intrinsic schema.
        /// </summary>
        public virtual SchemaSnapshot IntrinsicSchema( TransformDefinition tfmDef )
        {
            return null;
        }

        public virtual void AppendControllerFields( SchemaSnapshot snapshot, IOControllerAdapter ioAdapter )
        {
        }

        public virtual void StampRecordAttributes( TransformRecordDefinition recDef, SchemaRecord snapshotRecord )
        {
        }

        public virtual void StampFieldAttributes( TransformRecordField field, SchemaField snapshotField, SchemaRecord snapshotRecord )
        {
        }

        public virtual string ResolvedRootOption( SchemaRecord topRecord )
        {
            return null;
        }
    }
}
