/*
 * Gives mapped entities value equality over the signature properties each subclass returns from
 * GetTypeSpecificSignatureProperties. Equals checks runtime types, then HasSameObjectSignatureAs
 * compares the property values, and GetHashCode mixes the same values. Both read the list through
 * GetSignatureProperties, which caches it per type and thread. An entity with no signature
 * properties is transient and uses reference equality and hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Base of the mapped entities. Equality is based on the signature properties each subclass
    /// declares; with none, the entity is transient and compares by reference.
    /// </summary>
    [Serializable]
    public abstract class DomainObject
    {
        /// <summary>
        /// Per thread, so no locking is needed; each thread builds its own copy.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<Type, IEnumerable<PropertyInfo>> signaturePropertiesDictionary;

        /// <summary>
        /// Set on the first GetHashCode call and never recomputed, so changing a signature property
        /// afterwards does not change the hash.
        /// </summary>
        private int? _hashCode = null;

        private const int HASH_MULTIPLIER = 31;

        public virtual int TenantId { get; set; }

        public override bool Equals(object obj)
        {
            var otherEntity = obj as DomainObject;

            if (ReferenceEquals(this, otherEntity)) return true;
            // Also covers an obj that is not a DomainObject, because the as cast gives null.
            if (otherEntity == null) return false;

            // The other entity goes through GetTypeUnproxied, so a subclass can report the mapped
            // type of a proxy.
            return GetType().Equals(otherEntity.GetTypeUnproxied()) &&
                   HasSameObjectSignatureAs(otherEntity);
        }

        /// <summary>
        /// Computed once from the signature properties and cached.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hashCode.HasValue)
            {
                IEnumerable<PropertyInfo> signatureProperties = GetSignatureProperties();
                int hashCode = this.GetType().GetHashCode();

                foreach (var signatureProperty in signatureProperties)
                {
                    var val = signatureProperty.GetValue(this, null);
                    if (val != null)
                    {
                        // Null values are skipped. Example: a type hash h and one value hashing to
                        // 5 give (h * 31) ^ 5.
                        hashCode = (hashCode * HASH_MULTIPLIER) ^ val.GetHashCode();
                    }
                }
                _hashCode = IsTransient(signatureProperties) ? base.GetHashCode() : hashCode;
            }
            return _hashCode.Value;
        }

        protected abstract IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties();

        public virtual bool HasSameObjectSignatureAs(DomainObject compareTo)
        {
            IEnumerable<PropertyInfo> signatureProperties = GetSignatureProperties();
            foreach (var signatureProperty in signatureProperties)
            {
                var valOne = signatureProperty.GetValue(this, null);
                var valTwo = signatureProperty.GetValue(compareTo, null);
                if (valOne != null || valTwo != null)
                {
                    // Because != and == bind tighter than ^, the left part is true only when both
                    // values are non-null. A single null gives false before Equals can be called
                    // on null.
                    bool isSame = (valOne != null ^ valTwo == null) && (valOne.Equals(valTwo));
                    if (!isSame) return false;
                }
            }
            return IsTransient(signatureProperties) ? base.Equals(compareTo) : true;
        }

        public virtual IEnumerable<PropertyInfo> GetSignatureProperties()
        {
            // Created lazily, because a ThreadStatic initializer would run on the first thread
            // only.
            if (signaturePropertiesDictionary == null)
                signaturePropertiesDictionary = new Dictionary<Type, IEnumerable<PropertyInfo>>();

            IEnumerable<PropertyInfo> signatureProperties;
            if (signaturePropertiesDictionary.TryGetValue(this.GetType(), out signatureProperties))
                return signatureProperties;

            // Stores the subclass's list under this runtime type, so later calls on this thread
            // reuse it.
            return signaturePropertiesDictionary[this.GetType()] = GetTypeSpecificSignatureProperties();
        }

        protected virtual Type GetTypeUnproxied()
        {
            return GetType();
        }

        private bool IsTransient(IEnumerable<PropertyInfo> signatureProperties)
        {
            return !signatureProperties.Any();
        }
    }
}
