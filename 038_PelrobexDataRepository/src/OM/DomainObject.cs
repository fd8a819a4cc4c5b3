/*
 * Base entity whose equality and hash code come from a per-type list of signature properties that
 * each subclass supplies. Equals requires the same runtime type and equal signature values. An
 * object with no signature properties counts as transient and falls back to reference identity.
 * Each thread caches the signature list per type in a thread-static dictionary. The hash code is
 * computed once and then kept, so later changes to signature values do not change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public abstract class DomainObject
    {
        /// <summary>
        /// Thread-static, so each thread starts with null and builds its own cache without locking.
        /// This is why GetSignatureProperties creates the dictionary lazily.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<Type, IEnumerable<PropertyInfo>> signaturePropertiesDictionary;

        /// <summary>
        /// Holds the first computed hash code for the lifetime of the instance.
        /// </summary>
        private int? _hashCode = null;

        private const int HASH_MULTIPLIER = 31;

        public virtual int TenantId { get; set; }

        public override bool Equals(object obj)
        {
            var otherEntity = obj as DomainObject;

            if (ReferenceEquals(this, otherEntity)) return true;
            if (otherEntity == null) return false;

            // This side uses GetType and the other side uses GetTypeUnproxied, which subclasses
            // can override so a wrapped object compares by its underlying type.
            return GetType().Equals(otherEntity.GetTypeUnproxied()) &&
                   HasSameObjectSignatureAs(otherEntity);
        }

        /// <summary>
        /// Hashcode is the multiple of the object signature properties hashcodes.
        /// Multiply by 31 to increase the spread of hash codes and still no overflow.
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
                        // Null values are skipped. For example, with signature values 5 and 7,
                        // whose int hash codes are 5 and 7, h becomes ((t*31)^5)*31^7, where t is
                        // the type's hash code.
                        hashCode = (hashCode * HASH_MULTIPLIER) ^ val.GetHashCode();
                    }
                }
                // A transient object takes the reference-based hash, which stays consistent with
                // the reference equality used for it in HasSameObjectSignatureAs.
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
                // A property that is null on both objects counts as equal and is skipped.
                if (valOne != null || valTwo != null)
                {
                    // The XOR is true only when both values are non-null: non-null vs null gives
                    // true^true=false. Null vs non-null gives false and short-circuits, so Equals
                    // is never called on null.
                    bool isSame = (valOne != null ^ valTwo == null) && (valOne.Equals(valTwo));
                    if (!isSame) return false;
                }
            }
            // With no signature properties the loop checks nothing, so equality falls back to
            // object reference equality.
            return IsTransient(signatureProperties) ? base.Equals(compareTo) : true;
        }

        public virtual IEnumerable<PropertyInfo> GetSignatureProperties()
        {
            if (signaturePropertiesDictionary == null)
                signaturePropertiesDictionary = new Dictionary<Type, IEnumerable<PropertyInfo>>();

            IEnumerable<PropertyInfo> signatureProperties;
            bool isSignaturePropertiesCached = signaturePropertiesDictionary.TryGetValue(
                this.GetType(),
                out signatureProperties);
            if (isSignaturePropertiesCached) return signatureProperties;

            // Stores the subclass's list for this type and returns it in one expression. Later
            // calls on the same thread hit the cache.
            return signaturePropertiesDictionary[this.GetType()] = GetTypeSpecificSignatureProperties();
        }

        protected virtual Type GetTypeUnproxied()
        {
            return GetType();
        }

        private bool IsTransient(IEnumerable<PropertyInfo> signatureProperties)
        {
            return signatureProperties.Count() == 0;
        }
    }

}
