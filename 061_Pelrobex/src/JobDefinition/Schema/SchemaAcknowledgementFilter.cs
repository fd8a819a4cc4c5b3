using System;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Pure prompt-set computation shared by every detection strategy: the differences minus the acknowledged ones.
    /// A revision whose fingerprint is in the set is suppressed from the prompt.
    /// </summary>
    public static class SchemaAcknowledgementFilter
    {
        /// <summary>
        /// Structural-difference-driven prompt selection: the structural differences between the definition and the
        /// current snapshot, minus the acknowledged ones.
        /// </summary>
        public static SchemaDifferenceResult PromptSet( SchemaSnapshot definition, SchemaSnapshot current, ISet<string> acknowledgedFingerprints )
        {
            // The acknowledged set is matched by fingerprint, so a revision stays suppressed only
            // while its type, match key and field name are unchanged.
            return Subtract( SchemaDifferenceDetector.StructuralDifferences( definition, current ), acknowledgedFingerprints );
        }

        /// <summary>
        /// Removes the acknowledged revisions from the differences, returning a new result.
        /// </summary>
        public static SchemaDifferenceResult Subtract( SchemaDifferenceResult current, ISet<string> acknowledgedFingerprints )
        {
            if ( current == null )
            {
                throw new ArgumentNullException( nameof( current ) );
            }

            SchemaDifferenceResult filtered = new SchemaDifferenceResult();
            foreach ( SchemaRevision revision in current.Revisions )
            {
                // A null set suppresses nothing, so every difference is prompted.
                if ( acknowledgedFingerprints == null || ! acknowledgedFingerprints.Contains( Fingerprint( revision ) ) )
                {
                    filtered.Revisions.Add( revision );
                }
            }

            return filtered;
        }

        /// <summary>
        /// The fingerprint set for a difference result, for bulk acknowledgement.
        /// </summary>
        public static HashSet<string> Fingerprints( SchemaDifferenceResult differences )
        {
            if ( differences == null )
            {
                throw new ArgumentNullException( nameof( differences ) );
            }

            // Ordinal comparison matches the set built by LoadAcknowledgedFingerprints, so saved
            // and loaded fingerprints compare the same way.
            HashSet<string> fingerprints = new HashSet<string>( StringComparer.Ordinal );
            foreach ( SchemaRevision revision in differences.Revisions )
            {
                fingerprints.Add( Fingerprint( revision ) );
            }

            return fingerprints;
        }

        /// <summary>
        /// The stable per-revision fingerprint: <c>TYPE|MatchKey|FieldName</c>.
        /// </summary>
        public static string Fingerprint( SchemaRevision revision )
        {
            // The parts are joined without escaping, so a "|" inside a match key or field name can
            // make two different revisions share a fingerprint.
            return revision.Type.ToString() + "|" + revision.MatchKey + "|" + revision.FieldName;
        }
    }
}
