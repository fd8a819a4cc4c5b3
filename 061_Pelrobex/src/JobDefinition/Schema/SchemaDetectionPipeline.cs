using System;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Schema
{
    // The shared detect -> project composition used by every schema entry point, so a definition
    // shows the same groups everywhere.
    public static class SchemaDetectionPipeline
    {
        // Projected snapshot only, for callers that compare it against what is already stored.
        public static SchemaSnapshot DetectProjected(ISchemaReaderFactory factory, TransformDefinition tfmDef)
        {
            return Detect(factory, tfmDef, null).Projected;
        }

        public static SchemaDetectionResult Detect(ISchemaReaderFactory factory, TransformDefinition tfmDef, IReadOnlyList<SchemaShapeSetting> shapeOverrides)
        {
            return Project(factory.Detect(tfmDef), tfmDef, shapeOverrides);
        }

        // The shape is derived from the stored definition, then the overrides are applied.
        public static SchemaDetectionResult Project(SchemaSnapshot natural, TransformDefinition tfmDef, IReadOnlyList<SchemaShapeSetting> shapeOverrides)
        {
            // The prior shape is read from the stored definition so pivots the user already chose
            // carry over to a new detection.
            var prior = SchemaProjection.Derive(TransformDefinitionToSnapshot.ToSnapshot(tfmDef));
            // Pivots survive only while their group is still present in the natural snapshot.
            prior.Pivots.RemoveAll(p => natural.Records.Find(r => string.Equals(SchemaSourcePath.NormaliseGroupKey(r.MatchKey), SchemaSourcePath.NormaliseGroupKey(p.RecordMatchKey), StringComparison.Ordinal)) == null);
            ApplyShapeOverrides(prior, shapeOverrides);
            return new SchemaDetectionResult { Natural = natural, Shape = prior, Projected = SchemaProjection.Apply(natural, prior) };
        }

        // Each override replaces any pivot for its group; a count below one only removes it.
        private static void ApplyShapeOverrides(SchemaShapeSettings shape, IReadOnlyList<SchemaShapeSetting> shapeOverrides)
        {
            if (shapeOverrides == null)
                return;
            foreach (SchemaShapeSetting entry in shapeOverrides)
            {
                string key = SchemaSourcePath.NormaliseGroupKey(entry.RecordMatchKey);
                // Existing pivots for the group are dropped first, so repeated overrides leave at
                // most one pivot per group.
                shape.Pivots.RemoveAll(p => string.Equals(SchemaSourcePath.NormaliseGroupKey(p.RecordMatchKey), key, StringComparison.Ordinal));
                // A count of zero or less removes the pivot without adding one.
                if (entry.PivotCount >= 1)
                    shape.Pivots.Add(new SchemaShapeSetting { RecordMatchKey = entry.RecordMatchKey, PivotCount = entry.PivotCount });
            }
        }

        // Current definition diffed against a (projected) snapshot.
        public static SchemaDifferenceResult Diff(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            return SchemaDifferenceDetector.StructuralDifferences(
                TransformDefinitionToSnapshot.ToSnapshot(tfmDef), projected);
        }

        // The same diff, minus the changes already acknowledged for this transform definition.
        public static SchemaDifferenceResult PromptSet(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            var stored = TransformDefinitionToSnapshot.ToSnapshot(tfmDef);
            var acknowledged = SchemaAcknowledgementStore.LoadAcknowledgedFingerprints(tfmDef);
            return SchemaAcknowledgementFilter.PromptSet(stored, projected, acknowledged);
        }
    }
}
