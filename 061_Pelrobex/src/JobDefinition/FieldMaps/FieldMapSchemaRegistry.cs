using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// Schema registry that knows the FieldMapSchema instances for each transform.
    /// </summary>
    public class FieldMapSchemaRegistry
    {
        /// <summary>
        /// Keyed by transform type plus subtype. A subtype of -1 acts as the wildcard entry that
        /// TryGet falls back to.
        /// </summary>
        readonly Dictionary<RegistrationKey, FieldMapProfile> 	_profiles = new Dictionary<RegistrationKey, FieldMapProfile>();

        /// <summary>
        /// Registers a field map schema. Supply a fieldSourceFactory if the transform exposes fields
        /// whose values live somewhere other than the record definition (e.g. flatten's parent-side fields).
        /// </summary>
        public void Register(FieldMapSchema schema, Func<TransformDefinition, IFieldSource> fieldSourceFactory = null)
        {
            // Dictionary.Add throws on a duplicate key, so registering the same type and subtype
            // twice fails instead of replacing the first schema.
            _profiles.Add(new RegistrationKey(schema.TransformType, schema.TransformSubType), new FieldMapProfile(schema, fieldSourceFactory));
        }

        /// <summary>
        /// Looks up a profile, falling back to a schema registered against any subtype.
        /// </summary>
        public bool TryGet(TransformDefinition transformDefinition, out FieldMapProfile profile)
        {
            if (_profiles.TryGetValue(new RegistrationKey(transformDefinition.TransformType, transformDefinition.TransformSubType), out profile)) return true;
            // This is the fallback for schemas registered with subtype -1. An exact subtype match
            // always wins over it.
            return _profiles.TryGetValue(new RegistrationKey(transformDefinition.TransformType, -1), out profile);
        }

        /// <summary>
        /// All registered profiles.
        /// </summary>
        public IReadOnlyCollection<FieldMapProfile> Profiles => _profiles.Values;

        readonly struct RegistrationKey : IEquatable<RegistrationKey>
        {
            readonly TransformTypes _transformType;
            readonly int _transformSubType;

            public RegistrationKey(TransformTypes transformType, int transformSubType)
            {
                _transformType = transformType;
                _transformSubType = transformSubType;
            }

            public bool Equals(RegistrationKey other)
            {
                return _transformType == other._transformType && _transformSubType == other._transformSubType;
            }

            public override bool Equals(object obj)
            {
                return obj is RegistrationKey other && Equals(other);
            }

            public override int GetHashCode()
            {
                // This is the usual multiply-and-xor combine. For example, type 2 and subtype -1
                // gives (2*397) ^ -1 = 794 ^ -1 = -795.
                return (((int) _transformType) * 397) ^ _transformSubType;
            }
        }
    }
}
