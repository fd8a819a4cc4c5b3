using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// Numbering counter that can hold a separate running value per evaluated key, stored as
    /// CounterKey rows.
    /// </summary>
    public class Counter : CRUDDomainObject<Counter>
    {
        #region Constructor
        /// <summary>
        /// Backing store for the mapped key collection. The mapping reaches it through
        /// InternalCounterKeys.
        /// </summary>
        private IDictionary<string, CounterKey> _counterKeys;

        public Counter()
        {
            Initialise();
            InternalCounterKeys = new Dictionary<string, CounterKey>();
            SetProxiedDictionary();
        }

        /// <summary>
        /// This constructor creates an empty dictionary and builds CounterKeys. Both are replaced
        /// when InternalCounterKeys is assigned, for example by NHibernate on load.
        /// </summary>
        public Counter(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
            InternalCounterKeys = new Dictionary<string, CounterKey>();
        }
        #endregion

        #region Properties

        [Description("Unique Id of the counter")]
        public virtual string CounterId
        {
            get;
            set;
        }

        [Description("Counter description")]
        public virtual string Description
        {
            get;
            set;
        }
       
        [Description("Which should be appended to start of counter; none if empty string")]
        public virtual string Prefix
        {
            get;
            set;
        }
       
        [Description("Which should be appended to end of counter; none if empty string")]
        public virtual string Suffix
        {
            get;
            set;
        }
       
        [Description("Whether or not to evaluate the key and produce an incremental counter for each evaluation")]
        public virtual bool EvaluateKey
        {
            get;
            set;
        }
        
        [Description("Dynamic formula for resolving key")]
        public virtual string EvaluateFormula
        {
            get;
            set;
        }


        /// <summary>
        /// A byte, so the step is limited to 0–255.
        /// </summary>
        [Description("The value to increment the counter by")]
        public virtual Byte Step
        {
            get;
            set;
        }
       
        [Description("The starting value which should occur the first time the key is accessed")]
        public virtual int StartingValue
        {
            get;
            set;
        }

        /// <summary>
        /// A byte, so the pad width is limited to 0–255. For example, with length 4, value 7 and
        /// prefix "INV", the padded counter is 0007 before the prefix and suffix are added.
        /// </summary>
        [Description("Length of the actual counter, i.e. number of digits, does not include prefix/suffix; left pad w/0")]
        public virtual byte CounterLength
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

        #region Proxied Collections

         /// <summary>
        /// Property for Infrastructure to get/set internal collection of counter keys.
        /// **Do not use this in program code**
        /// <remarks>
        /// The exposed public collection does not have Hibernate persistence mapping. The "proxied"
        /// property takes its place providing an IDictionary way of accessing collection elements.
        /// The internal dictionary uses the key field as the dictionary key.
        /// Setting this property rebuilds the exposed public collection.
        /// </remarks>
        /// </summary>
        protected internal virtual IDictionary<string, CounterKey> InternalCounterKeys
        {
            get { return _counterKeys; }
            // Each assignment replaces CounterKeys with a new wrapper. References to the old
            // CounterKeys object no longer reflect the mapped collection.
            set 
            {
                _counterKeys = value;
                SetProxiedDictionary(); 
            }
        }

        /// <summary>
        /// Collection of counter keys
        /// </summary>
        public virtual ParentReferencingDictionary<string, CounterKey> CounterKeys
        {
            get;
            protected set;
        }

        #endregion
        /// <summary>
        /// Method to rebuild proxied dictionary. For NHibernate only.
        /// </summary>
        private void SetProxiedDictionary()
        {
            // The wrapper uses each CounterKey's Key property as the dictionary key and its
            // Counter property as the back-reference to this counter.
            CounterKeys = new ParentReferencingDictionary<string, CounterKey>(_counterKeys, this, "Key", "Counter");
        }
      
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
                {
                    GetType().GetProperty( "CounterId" )
                };
        }

        /// <summary>
        /// With the defaults, the first value is 1 and each later value adds 1, padded to at least
        /// one digit.
        /// </summary>
        private void Initialise()
        {
            Description = string.Empty;
            Prefix = String.Empty;
            Suffix = String.Empty;
            EvaluateKey = false;
            EvaluateFormula = String.Empty;
            Step = 1;
            StartingValue = 1;
            CounterLength = 1;
        }
    }
}
