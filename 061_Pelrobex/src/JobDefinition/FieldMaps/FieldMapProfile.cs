using Pelrobex.Connectors;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// Per-data-type field map profile: the record type's schema and the
    /// factory of its parent-side field source.
    /// </summary>
    public class FieldMapProfile
    {
        public FieldMapProfile(FieldMapSchema schema,
                System.Func<TransformDefinition, IFieldSource>
                        fieldSourceFactory)
        {
            Schema = schema;
            // May be null; CreateFieldSource then returns null.
            FieldSourceFactory = fieldSourceFactory;
        }

        /// <summary>
        /// The document shape for the data type.
        /// </summary>
        public FieldMapSchema Schema
        {
            get;
        }

        /// <summary>
        /// Resolves the parent-side field source for a transform
        /// (<see cref="IFieldSource"/>); may be null.
        /// </summary>
        public System.Func<TransformDefinition, IFieldSource> FieldSourceFactory
        {
            get;
        }

        /// <summary>
        /// The field source for the transform, built through
        /// <see cref="FieldSourceFactory"/>, or null when there is no
        /// factory.
        /// </summary>
        public IFieldSource CreateFieldSource(
                TransformDefinition transformDefinition) =>
                FieldSourceFactory?.Invoke(transformDefinition);
    }
}
