using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Acknowledged-revision state stored in the reader definition's transformDef options: the snapshot the user
    /// acknowledged, and the fingerprints of the individual revisions they acknowledged, both as JSON.
    /// </summary>
    public static class SchemaAcknowledgementStore
    {
        public const string ACKNOWLEDGED_SNAPSHOT_OPTION = "schemaacksnapshot";
        public const string ACKNOWLEDGED_FINGERPRINTS_OPTION = "schemaackfingerprints";

        /// <summary>
        /// Null and default values are left out, so on load a missing property takes the type's
        /// default value.
        /// </summary>
        private static readonly JsonSerializerSettings SETTINGS = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
            ContractResolver = new WritablePropertiesResolver()
        };

        /// <summary>
        /// Saves the acknowledged snapshot and the acknowledged fingerprints as options on the definition.
        /// </summary>
        public static void Save( TransformDefinition tfmDef, SchemaSnapshot snapshot, IEnumerable<string> acknowledgedFingerprints )
        {
            tfmDef.Options.SetProperty( ACKNOWLEDGED_SNAPSHOT_OPTION, JsonConvert.SerializeObject( snapshot, SETTINGS ), false );
            // The fingerprints are cleaned of empty entries, de-duplicated and sorted before
            // storing, so the same set always gives the same JSON.
            tfmDef.Options.SetProperty( ACKNOWLEDGED_FINGERPRINTS_OPTION, JsonConvert.SerializeObject( Ordered( acknowledgedFingerprints ) ), false );
        }

        /// <summary>
        /// Acknowledges every revision between the definition and the current snapshot at once.
        /// </summary>
        public static void AcknowledgeAll( TransformDefinition tfmDef, SchemaSnapshot snapshot )
        {
            // The acknowledged differences are worked out against the definition as it is now; the
            // snapshot passed in is stored as the acknowledged one.
            SchemaDifferenceResult structural = SchemaDifferenceDetector.StructuralDifferences( TransformDefinitionToSnapshot.ToSnapshot( tfmDef ), snapshot );
            Save( tfmDef, snapshot, SchemaAcknowledgementFilter.Fingerprints( structural ) );
        }

        /// <summary>
        /// The stored acknowledged snapshot, or null when none has been stored or it does not deserialize.
        /// </summary>
        public static SchemaSnapshot Load( TransformDefinition tfmDef )
        {
            if ( ! tfmDef.Options.HasProperty( ACKNOWLEDGED_SNAPSHOT_OPTION ) )
            {
                return null;
            }

            string json = tfmDef.Options.GetProperty( ACKNOWLEDGED_SNAPSHOT_OPTION );
            if ( string.IsNullOrWhiteSpace( json ) )
            {
                return null;
            }

            try
            {
                // A stored value that no longer deserializes is treated as no acknowledgement
                // rather than raising an error.
                return JsonConvert.DeserializeObject<SchemaSnapshot>( json, SETTINGS );
            }
            catch ( JsonException )
            {
                return null;
            }
        }

        /// <summary>
        /// The stored acknowledged fingerprints, or an empty set when none has been stored or the store does not
        /// deserialize.
        /// </summary>
        public static HashSet<string> LoadAcknowledgedFingerprints( TransformDefinition tfmDef )
        {
            HashSet<string> fingerprints = new HashSet<string>( StringComparer.Ordinal );
            if ( ! tfmDef.Options.HasProperty( ACKNOWLEDGED_FINGERPRINTS_OPTION ) )
            {
                return fingerprints;
            }

            string json = tfmDef.Options.GetProperty( ACKNOWLEDGED_FINGERPRINTS_OPTION );
            if ( string.IsNullOrWhiteSpace( json ) )
            {
                return fingerprints;
            }

            try
            {
                List<string> stored = JsonConvert.DeserializeObject<List<string>>( json );
                if ( stored != null )
                {
                    // Empty entries are dropped so they can never match a fingerprint.
                    fingerprints.UnionWith( stored.Where( fingerprint => ! string.IsNullOrEmpty( fingerprint ) ) );
                }
            }
            catch ( JsonException )
            {
                // an unreadable store is treated as empty
            }

            return fingerprints;
        }

        /// <summary>
        /// Removes both stores, returning the definition to a fresh state.
        /// </summary>
        public static void Clear( TransformDefinition tfmDef )
        {
            tfmDef.Options.DeleteProperty( ACKNOWLEDGED_SNAPSHOT_OPTION );
            tfmDef.Options.DeleteProperty( ACKNOWLEDGED_FINGERPRINTS_OPTION );
        }

        private static List<string> Ordered( IEnumerable<string> fingerprints )
        {
            // ordinal ordering keeps the stored value stable
            List<string> ordered = ( fingerprints ?? Enumerable.Empty<string>() ).Where( fingerprint => ! string.IsNullOrEmpty( fingerprint ) ).Distinct( StringComparer.Ordinal ).ToList();
            ordered.Sort( StringComparer.Ordinal );
            return ordered;
        }

        /// <summary>
        /// Serialises only writable properties, so read-only computed members stay out of the stored snapshot.
        /// </summary>
        private sealed class WritablePropertiesResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties( Type type, MemberSerialization memberSerialization )
            {
                // A property without a setter would not be restored on load, so it is also kept
                // out of the stored JSON.
                return base.CreateProperties( type, memberSerialization ).Where( p => p.Writable ).ToList();
            }
        }
    }
}
