/*
 * Holds one key's running value for a Counter. Each record links back to its parent Counter,
 * repeats the parent's CounterId as a plain column, and stores the next number to hand out for its
 * Key. Counter builds its CounterKeys dictionary by naming this type's "Key" and "Counter"
 * properties, so renaming either property breaks that wiring.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class CounterKey : CRUDDomainObject<CounterKey>
    {

        #region Constructor

        public CounterKey()
        {
            Initialise();
        }

        public CounterKey(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Properties

        [Description( "Auto-generated Id" )]
        public virtual int Id
        {
            get;
            // Protected setter: Id can only be assigned from this class or a subclass, never by
            // callers.
            protected set;
        }

        [Description( "FK to parent counter" )]
        public virtual Counter Counter
        {
            get;
            set;
        }

        [Description("Counter Id, stored for usability in the DB for grouping, etc")]
        public virtual string CounterId
        {
            get;
            set;
        }
       
        [Description("Key; null or empty string is allowed")]
        public virtual string Key
        {
            get;
            set;
        }

        [Description("The next value to be retrieved for the specified key")]
        public virtual int NextValue
        {
            get;
            set;
        }

        [Description("Version Number")]
        public virtual byte[] Version
        {
            get;
            set;
        }

        #endregion

        protected override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
                   {
                       GetType().GetProperty( "Id" )
                   };
        }

        private void Initialise()
        {
            // A new key starts at zero, and Initialise does not apply the parent's StartingValue
            // or Step.
            NextValue = 0;
        }

    }
}
