using Pelrobex.Resources;
using Pelrobex.Data.Repository.OM;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;

    /// <summary>
    /// Aggregate root for a named list of lookup values. Equality rests on Id alone, so two unsaved
    /// instances with Id zero compare by that shared value.
    /// </summary>
    [Serializable]
    public class LookupMultiKey : DomainObject
    {
        private ISet<LookupMultiKeyValue> _internalValueSet;

        public LookupMultiKey()
        {
            Initialise();
        }

        public virtual int Id { get; protected internal set; }

        public virtual string Description { get; set; }

        public virtual ParentReferencingSet<LookupMultiKeyValue> Values { get; protected set; }

        public virtual byte[] Version { get; set; }

        protected override IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
            {
                GetType().GetProperty(nameof(Id))
            };
        }

        /// <summary>
        /// Hibernate works with ISet and HashedSet rather than ICollection and ParentReferencingSet respectively.
        /// These properties wrap the relevant sets for the lookup values, and provide easy access from the required Model type (ParentReferencingSet).
        /// </summary>
        protected internal virtual ISet<LookupMultiKeyValue> InternalValues
        {
            get => _internalValueSet;

            set
            {
                _internalValueSet = value;

                // Values is rebuilt whenever the backing set is replaced, so it always wraps the
                // set the mapping loads and saves rather than a stale one.
                Values = new ParentReferencingSet<LookupMultiKeyValue>(InternalValues, this, nameof(LookupMultiKey));
            }
        }

        private void Initialise()
        {
            // Starts with an empty set so Values is never null on a new instance.
            InternalValues = new HashSet<LookupMultiKeyValue>();
        }
    }
}
